/*
 * Sets one object's Renderer sorting layer and order, either from its fields or from arguments.
 * When autoUpdate is on it does so once in Start, which also runs in edit mode.
 */
using UnityEngine;

/// <summary>
/// 管理器backup（控制单个物体）
/// </summary>
[ExecuteInEditMode]
public class SortingLayerHelper : MonoBehaviour
{
    public string layer;
    public int order;
    public bool autoUpdate;

    private string lastLayer = null;
    private int lastOrder = 0;

    void Start()
    {
        if (autoUpdate)
        {
            UpdateLayer(layer, order);
        }
    }

    /// <summary>
    /// 更新layer
    /// </summary>
    public void UpdateLayer(string layerName, int orderNum)
    {
        // 字段赋值       
        layer = layerName;
        order = orderNum;
        // lastLayer and lastOrder are recorded before an empty name is replaced with "Default", so
        // they keep the name as given.
        lastLayer = layer;
        lastOrder = order;

        // 判断
        if (string.IsNullOrEmpty(layerName)) layerName = "Default";

        // 获取对象 赋值
        if (GetComponent<Renderer>() != null)
        {
            // Objects without a Renderer are left untouched, but the fields above are still
            // updated.
            GetComponent<Renderer>().sortingLayerName = layerName;
            GetComponent<Renderer>().sortingOrder = orderNum;
            return;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// 调用无参更新
    /// </summary>
    public void UpdateLayer()
    {
        UpdateLayer(layer, order);
    }
}
