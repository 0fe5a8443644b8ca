/*
 * Turns this camera every physics step to follow the device's attitude, read as four static floats
 * through Utils.currentActivity, then applies a yaw offset. It holds still while the AR camera is
 * off, while capture is paused or phoenix-capturing, and in the macOS editor.
 */
using UnityEngine;

public class ARTrackCamera : MonoBehaviour
{
    float appliedGyroYAngle ;//陀螺仪已经转动的数值
    float calibrationYAngle ;//校准的值

    private float initialYAngle = 180f;
    private float range = 0.01f;
    private Vector3 euler;
    private Vector3 lastEuler = Vector3.zero;
    

    private void ApplyGyroRotation() //只应用陀螺仪的数值
    {
        transform.localRotation = CameraRotation();
    }

    private void ApplyCalibration()//陀螺仪上加减calibrationYAngle
    {
        transform.Rotate(0f, -calibrationYAngle, 0f, Space.Self); //校准
    }

    Quaternion CameraRotation()
    {
        Quaternion q = Input.gyro.attitude;

        var x = Utils.currentActivity.GetStatic<float>("gyroAngleX");
        var y = Utils.currentActivity.GetStatic<float>("gyroAngleY");
        var z = Utils.currentActivity.GetStatic<float>("gyroAngleZ");
        var w = Utils.currentActivity.GetStatic<float>("gyroAngleW");
        // Negating x, y and w gives the same rotation as (x, y, -z, w), so the only net change is
        // the sign of z before the 90° turn about X.
        q = Quaternion.Euler(90f, 0f, 0f) * new Quaternion(-x, -y, z, -w);
        return q;
    }

  
    private void FixedUpdate()
    {
        if (!ARView.isCamWorking || Utils.CheckInBitEnums(AR_UI_View.aR_STATE_static, AR_STATE.capturePause | AR_STATE.phoenixCapturing))
            return;
        if(Application.platform == RuntimePlatform.OSXEditor)
        {
            return;
        }
        ApplyGyroRotation();
        ApplyCalibration();
    }
}
