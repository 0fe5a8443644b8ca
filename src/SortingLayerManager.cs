/*
 * Assigns consecutive sorting orders to a list of objects. UpdateOrders walks elements in list
 * order, gives each Renderer the layer and the running order, and advances the order by step. It
 * hands the counter to any nested manager so that subtrees stay contiguous. The return value is
 * the next free order, which lets callers chain managers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 管理器 SortingLayer：一个管理器管理多个SortingLayerHelper还有其他
/// </summary>
public class SortingLayerManager : MonoBehaviour
{
    public bool autoUpdate;     // UpdateOrders是否自动调用
    public string layer;        // 这个管理器就把这些精灵设置到该层，一般是"Default"
    public int order;           //　以该顺序为起始，该文件中逐步升级插入。
    public List<GameObject> elements = new List<GameObject>();  // elements：将要处理的精灵
    public int step = 1;    // 每一步的跨度 精灵从该文件中取出来的时候order 变化的幅度

    // 开始：更新order如果能够自动更新的话
    void Start()
    {
        if (autoUpdate)
        {
            UpdateOrders(layer, order);
        }
    }

    /// <summary>
    /// 按顺序设置元素的层和排序
    /// </summary>
    /// <param name="layer">这个管理器就把这些精灵设置到该层，一般是"Default"</param>
    /// <param name="order">取出来的元素的Order初始值</param>
    public int UpdateOrders(string layer, int order)
    {
        if (string.IsNullOrEmpty(layer)) layer = "Default";
        foreach (GameObject element in elements)
        {
            // A nested manager uses the passed layer and counter with its own step; its own layer,
            // order and autoUpdate fields are ignored. Example: start 10, step 1, elements A,
            // nested (B, C) with step 1, D gives A 10, B 11, C 12, D 13 and returns 14.
            SortingLayerManager inManager = element.GetComponent<SortingLayerManager>();
            // A manager listing its own object is treated as a plain element, because recursing
            // into itself would never end.
            if (inManager != null && element != gameObject)
            {
                order = inManager.UpdateOrders(layer, order);
                continue;
            }

            // Elements with neither a nested manager nor a Renderer are skipped without consuming
            // an order.
            Renderer elementRenderer = element.GetComponent<Renderer>();

            // 如果有renderer
            if (elementRenderer != null)
            {
                // 更新后builder 属于layer 排列order
                elementRenderer.sortingLayerName = layer;
                elementRenderer.sortingOrder = order;
                order = order + step;
            }
        }

        return order;
    }

    /// <summary>
    /// 添加元素 贴图
    /// </summary>
    public void AddElements(params GameObject[] objects)
    {
        foreach (GameObject obj in objects)
        {
            AddElement(obj);
        }
    }

    /// <summary>
    /// 添加元素
    /// </summary>
    public void AddElement(GameObject element)
    {
        elements.Add(element);
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        elements.Clear();
    }
}
