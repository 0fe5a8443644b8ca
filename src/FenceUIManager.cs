/*
 * Manages the farm's per-pet 2D UI widgets. It owns the pool they come from, hides countdown
 * widgets when a tap lands elsewhere, and ticks every pet's countdown once per simulated server
 * second. A press counts as a dismiss when it lands on UI other than harvestButton, or on a spot
 * with no fence3dpet collider under it. Pets already in showHarvest are never changed by this. On
 * each SimServerTimePerSecMsg, GameTool.GetRemainTimeAndProgress gives each pet's progress. A pet
 * whose progress reaches 1 moves to showHarvest, and pets showing a countdown get their text and
 * progress updated.
 */
using System;
using UnityEngine;
using CoreFramework;
using static Utils;

// 牧场的 2DUI管理器,管理每个小UI挂件
public class FenceUIManager : MonoSingleton<FenceUIManager>
{
    public Utils.ObjPool<FencePetUIController> petUIControllerPools;
    /// <summary>
    /// 宠物小UI的prefab
    /// </summary>
    public GameObject FencePetUIViewPrefab;
    public Transform content;

    void Awake()
    {
        // The pool and the per-second listener are set up in Awake, so FenceManager can take
        // widgets from the pool as soon as pets are created.
        petUIControllerPools = new Utils.ObjPool<FencePetUIController>(FencePetUIViewPrefab, content);
        TMessage.AddListener<SimServerTimePerSecMsg>(OnServerTimeResp);
    }
    private void Update()
    {
        // Tap handling is skipped while the pool's list is empty.
        if (petUIControllerPools == null || petUIControllerPools.pool.Count == 0)
            return;
        if (ARView.isShowing)
        {
            return;
        }
        // A left mouse press or the start of the first touch both count as a tap.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            bool hit2DUI = true;
            string objName = string.Empty;
            if (GameTool.IsClickOnUI(ref objName))
            {
                // 点击的UI全部为空，除了宠物         
                if (objName == "harvestButton")
                {             
                    //如果点击的是喂食按钮,则不关闭点击事件
                    hit2DUI = false;                 
                }
                // 点击的UI全部为空，除了宠物
            }else if (Utils.Get3DColliderByScreenTouch("fence3dpet"))
            {
                hit2DUI = false;   
            }
            if (hit2DUI)
            {
                // Only pets not waiting for harvest are switched to hideCountdown and told to
                // hide.
                PetModel.All.ForEach(delegate (PetModel petModel)
                {
                    // harvest状态不收回
                    if (petModel.uiState != FencePetUIState.showHarvest)
                    {
                        petModel.uiState = FencePetUIState.hideCountdown;
                        petModel.NotifyChange(NotifyViewType.hide);
                    }
                });
            }
        }      
    }

    private void OnServerTimeResp(SimServerTimePerSecMsg msg)
    {
        PetModel.All.ForEach(delegate (PetModel petModel)
        {
            // 看护天保不刷新，狂欢自己处理
            if (petModel.isKYTB)
            {
                return;
            }
            if (petModel.uiState == FencePetUIState.showHarvest)
            {
                return;
            }
            int curServerUtc = msg.iValue;
            string remainTimeStr = string.Empty;
            // Progress starts at 0. If the call throws, the pet is only logged and counts as not
            // ready, and a countdown pet then gets an empty time string and 0 progress.
            float harvestProgress = 0;
            try
            {
                GameTool.GetRemainTimeAndProgress(curServerUtc, petModel.endTime, petModel.petDetail.time, out remainTimeStr, out harvestProgress);
            }
            catch(Exception)
            {
                Debuger.Log(petModel.ToString());
            }
            // Progress of 1 or more, e.g. 1.0, switches the pet to showHarvest. Below that, only
            // pets already in showCountdown get new values.
            if (harvestProgress >= 1)
            {
                petModel.uiState = FencePetUIState.showHarvest;
                petModel.NotifyChange(NotifyViewType.update);
            }
            else if (petModel.uiState == FencePetUIState.showCountdown)
            {
                petModel.remainTimeStr = remainTimeStr;
                petModel.harvestProgress = harvestProgress;
                petModel.NotifyChange(NotifyViewType.update);
            }
        });
    }
}
