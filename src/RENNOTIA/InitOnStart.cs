/*
 * Sizes the attached LoopScrollRect to the number of ranking models for the selected category and
 * type whose rankMyWeek is zero, then refills its cells from index 0. Runs on every enable, and
 * again whenever an UpdateRankModel message names both of this list's tabs; the listener is
 * removed on disable.
 */
using RENNOTIA;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    [RequireComponent(typeof(LoopScrollRect))]
    [DisallowMultipleComponent]
    public class InitOnStart : MonoBehaviour
    {
        public RankDefaultTab rankDefaultTab;
        public RankTypeTab rankTypeTab;
        int count = 0;

        private void OnEnable()
        {
            TMessage.AddListener<UpdateRankModel>(UpdateModel);
            Init();
        }
        private void OnDisable()
        {
            TMessage.RemoveListener<UpdateRankModel>(UpdateModel);
        }

        void UpdateModel(UpdateRankModel msg)
        {
            // Messages for any other category and type pair are ignored, and Init is run through
            // Invoke rather than called directly inside the handler.
            if(msg.rankDefault==rankDefaultTab&&msg.rankType==rankTypeTab)
            Invoke("Init",0);
        }
        private void Update()
        {

        }
        public void Init()
        {
            LoopScrollRect loopScrollRect = GetComponent<LoopScrollRect>();
            loopScrollRect.totalCount = GetModelCount();
            loopScrollRect.RefillCells(0);
        }


        /// <summary>
        /// For example, models with rankMyWeek values 0, 2 and 0 give a count of 2.
        /// </summary>
        int GetModelCount()
        {
            switch(rankDefaultTab)
            {
                case RankDefaultTab.dim:
                    return RankModel.All<RankDimModel>(rankTypeTab).FindAll((model) => { if (model.rankMyWeek == 0) return true; return false; }).Count;
                case RankDefaultTab.pet:
                    return RankModel.All<RankPetModel>(rankTypeTab).FindAll((model) => { if (model.rankMyWeek == 0) return true; return false; }).Count;
                case RankDefaultTab.coin:
                    return RankModel.All<RankCoinModel>(rankTypeTab).FindAll((model) => { if (model.rankMyWeek == 0) return true; return false; }).Count;
                case RankDefaultTab.ecoin:
                    return RankModel.All<RankEcoinModel>(rankTypeTab).FindAll((model) => { if (model.rankMyWeek == 0) return true; return false; }).Count;
            }
            return 0;
        }
    }
}
