/*
 * Makes an invisible UI graphic whose clickable area follows a PolygonCollider2D on the same
 * object. OnPopulateMesh emits no vertices, so nothing is drawn, while IsRaycastLocationValid
 * accepts a pointer only when its world point lies inside the collider.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// require collider2D to match up shape
/// </summary>
[RequireComponent(typeof(PolygonCollider2D))]
public class CustomBtnArea : Image
{
    PolygonCollider2D _polygonCollider2D;
    PolygonCollider2D polygonCollider2D
    {
        get
        {
            if (!_polygonCollider2D)
            {
                _polygonCollider2D = GetComponent<PolygonCollider2D>();
            }

            return _polygonCollider2D;
        }
    }

    protected CustomBtnArea()
    {
        useLegacyMeshGeneration = true;
    }

    //give up drawing graphics
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }

    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        Vector3 point;
        // The screen point is first projected onto the rect's plane; if that projection fails, the
        // && short-circuits and the collider is never queried.
        return RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPoint, eventCamera, out point)
            && polygonCollider2D.OverlapPoint(point);

    }
}
