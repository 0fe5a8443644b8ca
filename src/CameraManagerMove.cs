using UnityEngine;
using HedgehogTeam.EasyTouch;

public partial class CameraManager
{
    /// <summary>
    /// 单指拖动移动相机: pans the camera against the swipe, staying inside the background's bounds.
    /// </summary>
    void MoveCam(Gesture g)
    {
        IsMoveCamera = true;
        Vector2 delta = g.deltaPosition * (-othographicSize * 2f / SCREEN_HEIGHT);
        if (CheckCamInCanvase(delta))
        {
            currPos = new Vector3(currPos.x + delta.x, currPos.y + delta.y, currPos.z);
        }
    }
}
