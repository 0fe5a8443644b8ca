/*
 * Snaps a horizontal ScrollRect to pages. Init splits itemList into pageCount pages and records
 * each page's normalized scroll position in pageProgressMap, spread evenly from 0 to 1. When a
 * drag ends or a button step is requested, a target is chosen and FixedUpdate lerps
 * horizontalNormalizedPosition toward it while pageMoveProgress rises from 0 past 1. DeInit saves
 * the current position so that a later Init(true) can restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class PageScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public List<GameObject> itemList;
    public int itemsInAPage;
    public float moveSpeed = 5.0f;


    private bool isDrag;
    public List<float> pageProgressMap;
    private float targetPos;
    public int currPage = 0;
    public int pageCount = 0;
    private ScrollRect _srect;

    public ScrollRect srect
    {
        get
        {
            if (!_srect)
            {
                _srect = GetComponent<ScrollRect>();
            }

            return _srect;
        }
    }

    public void Init(bool Ischangepos = false)
    {
        // This is ceiling division: 7 items at 3 per page gives 2 with remainder 1, so pageCount
        // becomes 3. itemsInAPage must be non-zero.
        pageCount = itemList.Count / itemsInAPage;
        if (itemList.Count % itemsInAPage != 0)
            pageCount += 1;
        pageProgressMap.Clear();
        if (itemList != null && itemList.Count != 0)
        {
            pageProgressMap.Add(0.0f);
            // With pageCount 3 the map becomes 0, 0.5, 1. With a single page it holds only 0, and
            // the loop, with its division by pageCount - 1, never runs.
            for (float i = 1; i < pageCount; i++)
            {
                pageProgressMap.Add(i / (pageCount - 1));
            }
        }

        if (Ischangepos)
        {
            srect.horizontalNormalizedPosition = tmpProgress;
        }
    }

    public bool CheckReachLeft()
    {
        // Positions within 0.01 of an end count as reached, so near-edge values left by a drag
        // still hide the button.
        return Math.Abs(srect.horizontalNormalizedPosition) < 0.01f;
    }

    public bool CheckReachRight()
    {
        return Math.Abs(srect.horizontalNormalizedPosition - 1.0f) < 0.01f;
    }

    public void DeInit()
    {
        // The position is saved before the map and items are cleared, so Init(true) can put the
        // view back after the list is rebuilt.
        tmpProgress = srect.horizontalNormalizedPosition;
        pageProgressMap = new List<float>();
        itemList.Clear();
    }

    private void FixedUpdate()
    {
        if (!isDrag)
        {
            // A drag end or button sets progress to 0. Once a previous frame has pushed it above
            // 1, the view stops being moved until a new move resets it.
            if (pageMoveProgress < 0 || pageMoveProgress > 1)
            {
                return;
            }

            // Progress is elapsed seconds times moveSpeed. With the default 5, t reaches 1 after
            // 0.2 seconds, where Lerp returns the target exactly.
            pageMoveProgress = (Time.time - pageMoveStartTime) * moveSpeed;
            srect.horizontalNormalizedPosition = Mathf.Lerp(srect.horizontalNormalizedPosition, targetPos,
                pageMoveProgress);
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        // isDrag is cleared first, so FixedUpdate resumes even when there are no pages to snap to.
        if (pageCount == 0)
            return;
        float tempPos = srect.horizontalNormalizedPosition;
        int idx = 0;
        // This is a nearest-page search. With a map of 0, 0.5, 1 and a release at 0.7, the offsets
        // are 0.7, 0.2 and 0.3, so page 1 (target 0.5) wins. Ties keep the lower index because
        // only a strictly smaller offset replaces it.
        float offest = Mathf.Abs(pageProgressMap[idx] - tempPos);
        Debuger.Log("tempPos=" + tempPos + "offest=" + offest + "pageProgressMap.Count=" + pageProgressMap.Count);
        for (int i = 1; i < pageProgressMap.Count; ++i)
        {
            float vOffset = Mathf.Abs(tempPos - pageProgressMap[i]);
            if (vOffset < offest)
            {
                idx = i;
                offest = vOffset;
            }
        }

        targetPos = pageProgressMap[idx];
        currPage = idx;
        pageMoveStartTime = Time.time;
        pageMoveProgress = 0.0f;
        Debuger.LogFormat("endDrag, targetPos:{0} page:{1}", targetPos, currPage);
    }

    private float tmpProgress;
    private float pageMoveProgress;
    private float pageMoveStartTime;

    public void BtnLeftGo()
    {
        pageMoveStartTime = Time.time;
        pageMoveProgress = 0.0f;
        currPage = Mathf.Clamp(currPage - 1, 0, pageCount);
        targetPos = pageProgressMap[currPage];
        Debuger.LogFormat("LBtn currPage:{0} targetPos:{1} pagecount:{2} itemcount:{3} itemsInPage:{4}", currPage,
            targetPos, pageCount, itemList.Count, itemsInAPage);
    }

    public void BtnRightGo()
    {
        Debug.Log("rightbtn");
        pageMoveStartTime = Time.time;
        pageMoveProgress = 0.0f;
        // On the last page the clamp keeps currPage there, so another right click restarts the
        // move toward the same target.
        currPage = Mathf.Clamp(currPage + 1, 0, pageCount - 1);
        targetPos = pageProgressMap[currPage];
        Debuger.LogFormat("RBtn currPage:{0} targetPos:{1} pagecount:{2} itemCount:{3} itemsInPage:{4}", currPage,
            targetPos, pageCount, itemList.Count, itemsInAPage);
    }
}
