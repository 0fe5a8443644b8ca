/*
 * Culls rank rows in a scroll list. On enable it collects the children that carry RankManItem and
 * calls SetActive(false) on those past index 30. Every 0.3 seconds it then calls SetActive(true)
 * on each row whose world y lies strictly between 10 and -10.5, and SetActive(false) on all
 * others.
 */
using System.Collections.Generic;
using UnityEngine;
//  ScrollView item 的更新

public class ScrollItemCor : MonoBehaviour
{

    private List<Transform> _items;

    public List<Transform> Items
    {
        get
        {
            if (_items == null)
            {
                _items = new List<Transform>();
            }
            return _items;
        }
    }


    public void InitItems()
    {
        Items.Clear();
        foreach (Transform item in transform)
        {
            if (item.GetComponent<RankManItem>() != null)
                Items.Add(item);
        }

        for (int i = 0; i < Items.Count; i++)
        {
            // Indices 0 to 30 are left untouched, so the first 31 rows keep their current state.
            if (i > 30)
            {
                Items[i].SetActive(false);
            }
        }
        Debuger.Log("items.count=" + Items.Count);
    }

    void OnEnable()
    {
        InitItems();
    }

    float startNum;
    float endNum;

    float stratTime;
    float jiange = 0.3f;
    // Use this for initialization
    void Start()
    {
        stratTime = Time.time;
        startNum = 10;
        endNum = -10.5f;
    }

    void ChangeItem()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // Both bounds are exclusive and in world space, so moving the list's canvas changes
            // which rows count as visible.
            if (Items[i].position.y < startNum && Items[i].position.y > endNum)
            {
                Items[i].SetActive(true);
            }
            else
                Items[i].SetActive(false);
        }

    }

    void Update()
    {
        if (Time.time - stratTime > jiange)
        {
            ChangeItem();
            stratTime = Time.time;
        }
    }
}
