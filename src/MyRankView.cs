/*
 * Shows the player's own entry in a ranking panel and opens a record view with weekly history.
 * UpdateView renders whatever RankModel arrives but keeps only weekly-tab models in Rankmodel, so
 * the record button works from the last weekly entry. The record button shows RankRecordView and
 * feeds it that entry, then the next-week and this-week entries of the same ranking subtype. The
 * button listener is bound in OnEnable and unbound in OnDisable.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;
public class MyRankView : UIViewController {
    public Image icon;
    public Image rankLogo;
    public Image rankGrade;
    public Text txt_myNum;
    public Text txt_RankNum;
    public Button btn_record;
    public RankModel Rankmodel;
    public string SpriteName;

    public RankRecordView rankRecordView;

    public override void UpdateView(Model model , NotifyViewType type) {

        Debuger.Log("MyRankView.rankTypeTab" + ((RankModel) model).rankTypeTab);
        // Models from other tabs are still displayed below but leave Rankmodel pointing at the
        // last weekly one.
        if(((RankModel) model).rankTypeTab == RankTypeTab.week) {
            this.Rankmodel = (RankModel) model;
        }

        Show(((RankModel) model));
    }

    public void Show(RankModel model) {

        // A score of 0 is treated as unranked: rank and score both show a dash placeholder,
        // whatever rank holds.
        if(model.score == 0) {
            this.txt_RankNum.text = "- -";
            this.txt_myNum.text = "- -";
        }
        else {
            Debug.Log(model.ToString());
            this.txt_RankNum.text = model.rank.ToString();
            this.txt_myNum.text = model.score.ToString();
        }

        // The title is looked up by player name; with no title the empty frame is used and the
        // grade badge hidden, otherwise both sprites come from the title info.
        if(null == RankModel.GetTitleInfo(model.playerName)) {
            SetSprite(rankLogo , "PHB_Frame_wu");
            this.rankGrade.gameObject.SetActive(false);
        }
        else {

            this.rankGrade.gameObject.SetActive(true);
            SpriteTitleName sTitleName = RankModel.GetTitleInfo(model.playerName);
            SetSprite(rankLogo , sTitleName.SpriteLoginName);
            SetSprite(rankGrade , sTitleName.SpriteGradeName);

        }
    }

    /// <summary>
    /// UpdateDate is called three times in a row: with the stored weekly model, then with next
    /// week's and this week's entries from GetModle; the record view ends with what the last call
    /// set.
    /// </summary>
    private void BtnOnClick() {
        rankRecordView.Show();
        rankRecordView.UpdateDate(Rankmodel , SpriteName);
        GetModle(Rankmodel);

    }

    public void HideRankRecordView() {
        rankRecordView.Hide();
    }

    /// <summary>
    /// Chooses the entry list by the runtime subtype of model and pulls the weekly entries tagged
    /// next and nice. Find gives null when no entry carries a tag, and that null is passed on as
    /// is. A model of none of the four subtypes adds no calls.
    /// </summary>
    private void GetModle(RankModel model) {
        if(model is RankDimModel) {
            //下周排名
            RankDimModel dimModel_down = RankModel.All<RankDimModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.next);
            rankRecordView.UpdateDate(dimModel_down , SpriteName);
            //这周排名
            RankDimModel dimModel_this = RankModel.All<RankDimModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.nice);
            rankRecordView.UpdateDate(dimModel_this , SpriteName);
        }
        else if(model is RankPetModel) {
            //下周排名
            RankPetModel petModel_down = RankModel.All<RankPetModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.next);
            rankRecordView.UpdateDate(petModel_down , SpriteName);
            //这周排名
            RankPetModel petModel_this = RankModel.All<RankPetModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.nice);
            rankRecordView.UpdateDate(petModel_this , SpriteName);
        }
        else if(model is RankCoinModel) {
            //下周排名
            RankCoinModel coinNextWeek = RankModel.All<RankCoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.next);
            rankRecordView.UpdateDate(coinNextWeek , SpriteName);
            //这周排名
            RankCoinModel coinThisWeek = RankModel.All<RankCoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.nice);
            rankRecordView.UpdateDate(coinThisWeek , SpriteName);
        }
        else if(model is RankEcoinModel) {
            //下周排名
            RankEcoinModel ecoinModel_Next = RankModel.All<RankEcoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.next);
            rankRecordView.UpdateDate(ecoinModel_Next , SpriteName);

            //这周排名
            RankEcoinModel ecoinModel_This = RankModel.All<RankEcoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.nice);
            rankRecordView.UpdateDate(ecoinModel_This , SpriteName);
        }

    }

    #region override
    /// <summary>
    /// Base handling runs first, then the record button is bound; OnDisable undoes both in the same
    /// order.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();
        AddButtonListener(btn_record , BtnOnClick);



    }
    protected override void OnDisable() {
        base.OnDisable();
        RemoveButtonListener(btn_record , BtnOnClick);
    }

    #endregion
}
