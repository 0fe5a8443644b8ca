/*
 * Drives a ranking screen with four categories (the dim, pet, coin and Ecoin boards) and three
 * tabs per category (week, total and award). A category toggle sets rankDefaultTab and then
 * replays the current tab's handler. That handler restyles the tab headers, shows the matching
 * panel and refreshes the player's own row from RankModel. The chosen tab is stored in
 * RankModel.ToggleStatRankTab, so it outlasts the view. InitUi must run first, because it creates
 * the award pools that InitDecs fills, while Show starts two coroutines: one counts down to the
 * next rank refresh and requests new data when the time passes, the other watches the weekly
 * settlement time, shows a prompt and closes the view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
public class RankView : UIViewControllerWithCloseBtn
{

    /// <summary>
    /// Category toggles (tog_dim, tog_pet, tog_coin, tog_Ecoin) and tab toggles (tog_week,
    /// tog_total, tog_award); each one is wired to its own handler in OnEnable.
    /// </summary>
    public Toggle tog_dim, tog_pet, tog_coin,tog_Ecoin, tog_week, tog_total, tog_award;
    /// <summary>
    /// Shows the refresh countdown written by UpdateCountdown.
    /// </summary>
    public Text txt_RankTime;
    /// <summary>
    /// Shows the weekly settlement countdown; UpdateWeekCountdown switches its parent object on and
    /// off.
    /// </summary>
    public Text txt_WeekTime;
    /// <summary>
    /// 灵钻周排行的父节点
    /// </summary>
    public Transform dimWeekParent;
    /// <summary>
    /// 灵钻总排行的父节点
    /// </summary>
    public Transform dimTotalParent;
    /// <summary>
    /// 灵兽周排行的父节点
    /// </summary>
    public Transform petWeekParent;
    /// <summary>
    /// 灵兽总排行的父节点
    /// </summary>
    public Transform petTotalParent;
    /// <summary>
    /// 金币周排行的父节点
    /// </summary>
    public Transform coinWeekParent;
    /// <summary>
    /// 金币总排行的父节点
    /// </summary>
    public Transform coinTotalParent;
    /// <summary>
    /// 体力币周排行的父节点
    /// </summary>
    public Transform EcoinWeekParent;
    /// <summary>
    /// 体力币总排行的父节点
    /// </summary>
    public Transform EcoinTotalParent;
    /// <summary>
    /// 灵钻排行奖励的父节点
    /// </summary>
    public Transform dimAwardParent;
    /// <summary>
    /// 灵兽排行奖励的父节点
    /// </summary>
    public Transform petAwardParent;
    /// <summary>
    /// 金币排行奖励的父节点
    /// </summary>
    public Transform coinAwardParent;
    /// <summary>
    /// 体力币排行奖励的父节点
    /// </summary>
    public Transform EcoinAwardParent;
    public GameObject RankPrefab;
    public GameObject RankAwardPrefab;
    public RankRecordView RankRecordView;
    /// <summary>
    /// Indexed by category: 0 dim, 1 pet, 2 coin, 3 Ecoin, which is the order the four category
    /// handlers pass.
    /// </summary>
    public ToggleStuff[] toggleStuffs;
    /// <summary>
    /// Indexed by tab: 0 week, 1 total, 2 award. Each entry's UIRoot array holds one panel per
    /// category index (0 to 3), and GetToggleActive switches between them.
    /// </summary>
    public ToggleRank[] toggleRank;
    public RankNumMan[] rankNumMen;
    /// <summary>
    /// One entry per category, in the same order as toggleStuffs; SetManSprit picks the entry for
    /// the current category.
    /// </summary>
    public MyRankView[] myRankViews;
    public GameObject RankManObj;
    public Button btnSkin;
    public Image SkinImag;
    Utils.ObjPool<RankController> DimWeek_objPool;
    Utils.ObjPool<RankController> DimTotal_objPool;
    Utils.ObjPool<RankController> PetWeek_objPool;
    Utils.ObjPool<RankController> PetTotal_objPool;
    Utils.ObjPool<RankController> CoinWeek_objPool;
    Utils.ObjPool<RankController> CoinTotal_objPool;
    Utils.ObjPool<RankController> EcoinWeek_objPool;
    Utils.ObjPool<RankController> EcoinTotal_objPool;
    Utils.ObjPool<RankManAwardView> DimAward_objPool;
    Utils.ObjPool<RankManAwardView> PetAward_objPool;
    Utils.ObjPool<RankManAwardView> CoinAward_objPool;
    Utils.ObjPool<RankManAwardView> EcoinAward_objPool;
    /// <summary>
    /// Divisor that turns 0–255 channel values into Unity's 0–1 colour range, e.g. 73 / 255 ≈
    /// 0.286.
    /// </summary>
    float sumColor =255;
    /// <summary>
    /// The selected category. SetUITogglePos reads it before a handler overwrites it, so during
    /// that call it still names the previous category.
    /// </summary>
    public RankDefaultTab rankDefaultTab = RankDefaultTab.dim;
    /// <summary>
    /// Backed by the static RankModel.ToggleStatRankTab, so other code reading it sees the same
    /// tab, and the choice is kept between openings of the view.
    /// </summary>
    public RankTypeTab rankTab {
        set {
            RankModel.ToggleStatRankTab = value;
        }
        get {
            return RankModel.ToggleStatRankTab;
        }
    }
    /// <summary>
    /// Creates one pool of reward rows per category, all from RankAwardPrefab but parented under
    /// that category's award node; InitDecs takes its rows from these pools.
    /// </summary>
    public void Init_objPool()
    {
        DimAward_objPool = new Utils.ObjPool<RankManAwardView>(RankAwardPrefab, dimAwardParent);
        PetAward_objPool = new Utils.ObjPool<RankManAwardView>(RankAwardPrefab, petAwardParent);
        CoinAward_objPool = new Utils.ObjPool<RankManAwardView>(RankAwardPrefab, coinAwardParent);
        EcoinAward_objPool = new Utils.ObjPool<RankManAwardView>(RankAwardPrefab, EcoinAwardParent);
    }
    /// <summary>
    /// Overridden with an empty body, so the base class's Awake does not run for this view.
    /// </summary>
    protected override void Awake()
    {
    }
    private DateTime _deadRankTimeLine;
    /// <summary>
    /// Rebuilt from UICache.RankUpdateTime on every read, so a new timestamp in the cache moves the
    /// countdown without restarting the coroutine.
    /// </summary>
    private DateTime deadRankTimeLine
    {
        get
        {
            _deadRankTimeLine = Utils.TimestampToDateTime(UICache.RankUpdateTime);
            return _deadRankTimeLine;
        }
    }
    /// <summary>
    /// Order matters: the pools are created first because InitDecs takes elements from them. The
    /// defaults select the dim category and the week tab.
    /// </summary>
    public override void InitUi()
    {
        Init_objPool();
        rankDefaultTab = RankDefaultTab.dim;
        rankTab = RankTypeTab.week;
        InitDecs();
    }
    void InitModel()
    {
        //周
        RankModel.All<RankDimModel>(RankTypeTab.week).ForEach(model =>
        {
            if (model.rankMyWeek != default(RankMyWeek))
                return;
            var item = DimWeek_objPool.GetElement(false);
            item.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
        });
        //总
        RankModel.All<RankDimModel>(RankTypeTab.total).ForEach(model =>
        {
            if (model.rankMyWeek != default(RankMyWeek))
                return;
            var item = DimTotal_objPool.GetElement(false);
            item.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
        });
        //周
        RankModel.All<RankPetModel>(RankTypeTab.week).ForEach(model =>
        {
            if (model.rankMyWeek != default(RankMyWeek))
                return;
            var item = PetWeek_objPool.GetElement(false);
            item.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
        });
        //总
        RankModel.All<RankPetModel>(RankTypeTab.total).ForEach(model =>
        {
            if (model.rankMyWeek != default(RankMyWeek))
                return;
            var item = PetTotal_objPool.GetElement(false);
            item.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
        });
        //周
        RankModel.All<RankEcoinModel>(RankTypeTab.week).ForEach(model =>
        {
            if (model.rankMyWeek != default(RankMyWeek))
                return;
            var item = EcoinWeek_objPool.GetElement(false);
            item.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
        });
        //总
        RankModel.All<RankEcoinModel>(RankTypeTab.total).ForEach(model =>
        {
            if (model.rankMyWeek != default(RankMyWeek))
                return;
            var item = EcoinTotal_objPool.GetElement(false);
            item.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
        });
        //周
        RankModel.All<RankCoinModel>(RankTypeTab.week).ForEach(model =>
        {
            if (model.rankMyWeek != default(RankMyWeek))
                return;
            var item = CoinWeek_objPool.GetElement(false);
            item.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
        });
        //总
        RankModel.All<RankCoinModel>(RankTypeTab.total).ForEach(model =>
        {
            if (model.rankMyWeek != default(RankMyWeek))
                return;
            var item = CoinTotal_objPool.GetElement(false);
            item.BindModel(model);
            model.NotifyChange(NotifyViewType.show);
        });
    }
    /// <summary>
    /// While the record popup is shown, any new press (left mouse button, or the first touch
    /// beginning) closes it unless the UI object hit is tagged "RecoadRoot". A press that hits no
    /// UI also closes it, and only the hit object's own tag is checked.
    /// </summary>
    void Update()
    {
        if (RankRecordView.isShow)
        {
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 &&
            Input.GetTouch(0).phase == TouchPhase.Began))
            {
                bool IsMask = true;
                Transform hit;
                if (GameTool.IsClickOnUI(out hit))
                {
                    if (hit.tag == "RecoadRoot")
                    {
                        IsMask = false;
                    }
                }
                if (IsMask)
                {
                    RankRecordView.Hide();
                }
            }
        }
    }

    /// <summary>
    /// Adds one reward row per description in each category's list from GameService.data. Each row
    /// gets its category and RankModel.isDoubleWeek so it can render itself.
    /// </summary>
    private void InitDecs()
    {
        GameService.data.rankDimDescsList.ForEach(info =>
        {
            var item = DimAward_objPool.GetElement(false);
            item.UpdateInfo(info, RankDefaultTab.dim, RankModel.isDoubleWeek);
        });
        GameService.data.rankPetDescsList.ForEach(info =>
        {
            var item = PetAward_objPool.GetElement(false);
            item.UpdateInfo(info, RankDefaultTab.pet, RankModel.isDoubleWeek);
        });
        GameService.data.rankCoinDescsList.ForEach(info =>
        {
            var item = CoinAward_objPool.GetElement(false);
            item.UpdateInfo(info, RankDefaultTab.coin, RankModel.isDoubleWeek);
        });
        GameService.data.rankEcoinDescsList.ForEach(info =>
        {
            var item = EcoinAward_objPool.GetElement(false);
            item.UpdateInfo(info, RankDefaultTab.ecoin, RankModel.isDoubleWeek);
        });
    }
    /// <summary>
    /// Resets to the dim category before showing, which replays the stored tab through
    /// ChangedRankKind, then starts both countdown coroutines.
    /// </summary>
    public void Show(ShowRankViewMsg msg)
    {
        TogDimChanged(true);
        base.Show();
        SetToggleRankActive(toggleRank[0], true);
        StartCoroutine(UpdateCountdown());
        StartCoroutine(UpdateWeekCountdown());
    }

    /// <summary>
    /// Turning these toggles on fires their onValueChanged if they were off, so the dim category
    /// and the week tab are selected for the next opening.
    /// </summary>
    public override void Hide()
    {
        tog_dim.isOn = true;
        tog_week.isOn = true;
        base.Hide();
    }
    /// <summary>
    /// Active: darker title, font 36, a raised title position and the category's content root
    /// shown. Inactive: lighter title at font 34 and the root hidden.
    /// </summary>
    void SetToggleStuffsActive(ToggleStuff toggleStuff, bool isActive)
    {
        toggleStuff.title.color = isActive ? new Color(73 / sumColor, 24 / sumColor, 0 / sumColor, 255 / sumColor) : new Color(111 / sumColor, 59 / sumColor, 34 / sumColor, 255 / sumColor);
        toggleStuff.UIRoot.SetActive(isActive);
        toggleStuff.title.fontSize = isActive ? 36 : 34;
        toggleStuff.title.rectTransform.localPosition = isActive ? new Vector2(2.19f, -4.5f) : new Vector2(1.5f, -10.5f);
    }

    void SetToggleRankActive(ToggleRank togglerank, bool isActive)
    {
        // Active titles turn white with a (3, -3) outline offset; inactive ones use the dark brown
        // with no outline.
        togglerank.title.color = isActive ? Color.white : new Color(73 / sumColor, 24 / sumColor, 0 / sumColor, 255 / sumColor);
        togglerank.title.GetComponent<Outline>().effectDistance = isActive ? new Vector2(3, -3) : new Vector2(0, 0);
        // The award tab (index 2) uses smaller sizes, 43 active and 40 inactive, against 50 and 46
        // for week and total.
        togglerank.title.fontSize = isActive ? (togglerank != toggleRank[2] ? 50 : 43) : (togglerank != toggleRank[2] ? 46 : 40);
        if (isActive)
        {
            // The week icon plays a frame animation, with its frame duration set to 0.15 s after
            // play is called; the total and award icons use tween open and close effects instead.
            if (togglerank == toggleRank[0])
            {     
                togglerank.icon.GetComponent<SpriteAnimation>().play();
                togglerank.icon.GetComponent<SpriteAnimation>().durationPerFrame = 0.15f;
            }          
            else if (togglerank == toggleRank[1])
            {
                togglerank.icon.GetComponent<uieffectController>().OpenTween();
            }          
            else if(togglerank == toggleRank[2])
            {
                togglerank.icon.GetComponent<uieffectController>().OpenTween();
            }
        }
        else
        {
            if (togglerank == toggleRank[0])
            {
                togglerank.icon.GetComponent<SpriteAnimation>().Stop();
            }
            else if (togglerank == toggleRank[1])
            {
                togglerank.icon.GetComponent<uieffectController>().CloseTween();
            }
            else if (togglerank == toggleRank[2])
            {
                togglerank.icon.GetComponent<uieffectController>().CloseTween();
            }
        }
    }

    /// <summary>
    /// Maps the current category to its index in each ToggleRank.UIRoot array (dim 0, pet 1, coin
    /// 2, Ecoin 3) and opens the given tab's panel at that index.
    /// </summary>
    void SetOpenTiggle(ToggleRank togglerank)
    {
        switch (rankDefaultTab)
        {
            case RankDefaultTab.dim:
                GetToggleActive(togglerank, 0);
                break;
            case RankDefaultTab.pet:
                GetToggleActive(togglerank, 1);
                break;
            case RankDefaultTab.coin:
                GetToggleActive(togglerank, 2);
                break;
            case RankDefaultTab.ecoin:
                GetToggleActive(togglerank, 3);
                break;
        }
    }

    /// <summary>
    /// Shows the chosen tab's panel for one category and hides the other two tabs' panels at the
    /// same index. The shown panel's first child ScrollRect goes back to the top, since a
    /// normalized vertical position of 1 is the top. Panels at other category indexes are not
    /// touched.
    /// </summary>
    void GetToggleActive(ToggleRank togglerank,int index)
    {
        if (togglerank == toggleRank[0])
        {
            toggleRank[0].UIRoot[index].SetActive(true);
            toggleRank[0].UIRoot[index].transform.GetChild(0).GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
            toggleRank[1].UIRoot[index].SetActive(false);
            toggleRank[2].UIRoot[index].SetActive(false);
        }
        else if (togglerank == toggleRank[1])
        {
            toggleRank[0].UIRoot[index].SetActive(false);
            toggleRank[1].UIRoot[index].SetActive(true);
            toggleRank[1].UIRoot[index].transform.GetChild(0).GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
            toggleRank[2].UIRoot[index].SetActive(false);
        }
        else if (togglerank == toggleRank[2])
        {
            toggleRank[0].UIRoot[index].SetActive(false);
            toggleRank[1].UIRoot[index].SetActive(false);
            toggleRank[2].UIRoot[index].SetActive(true);
            toggleRank[2].UIRoot[index].transform.GetChild(0).GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

        }
    }
    void UpdateRankManInfo()
    {
        if (!RankManObj.activeSelf)
        {
            RankManObj.SetActive(true);
        }
    }

    /// <summary>
    /// Moves the newly chosen toggle last in its parent, so it draws on top, and disables its
    /// image. The previous category's toggle, still named by rankDefaultTab, moves first and gets
    /// its image back. E.g. pet to coin: tog_pet goes first with its image on, tog_coin last with
    /// its image off. With an unchanged category the toggle ends last with its image off.
    /// </summary>
    void SetUITogglePos(Toggle toggle)
    {
        switch (rankDefaultTab)
        {
            case RankDefaultTab.dim:
                tog_dim.transform.SetAsFirstSibling();
                tog_dim.targetGraphic.transform.GetComponent<Image>().enabled = true;
                break;
            case RankDefaultTab.pet:
                tog_pet.transform.SetAsFirstSibling();
                tog_pet.targetGraphic.transform.GetComponent<Image>().enabled = true;
                break;
            case RankDefaultTab.coin:
                tog_coin.transform.SetAsFirstSibling();
                tog_coin.targetGraphic.transform.GetComponent<Image>().enabled = true;
                break;
            case RankDefaultTab.ecoin:
                tog_Ecoin.transform.SetAsFirstSibling();
                tog_Ecoin.targetGraphic.transform.GetComponent<Image>().enabled = true;
                break;
        }
        toggle.transform.SetAsLastSibling();
        toggle.targetGraphic.transform.GetComponent<Image>().enabled = false;
    }
    /// <summary>
    /// All four category handlers follow one pattern: restyle the headers while rankDefaultTab
    /// still holds the old category, store the new one, then replay the current tab so its panel
    /// and player row switch over. None of them checks ison.
    /// </summary>
    void TogDimChanged(bool ison)
    {
        SetUITogglePos(tog_dim);
        SetToggleStuffsActive(toggleStuffs[0], true);
        SetToggleStuffsActive(toggleStuffs[1], false);
        SetToggleStuffsActive(toggleStuffs[2], false);
        SetToggleStuffsActive(toggleStuffs[3], false);
        rankDefaultTab = RankDefaultTab.dim;
        ChangedRankKind();
    }
    void TogPetChanged(bool ison)
    {
        SetUITogglePos(tog_pet);
        SetToggleStuffsActive(toggleStuffs[0], false);
        SetToggleStuffsActive(toggleStuffs[1], true);
        SetToggleStuffsActive(toggleStuffs[2], false);
        SetToggleStuffsActive(toggleStuffs[3], false);
        rankDefaultTab = RankDefaultTab.pet;
        ChangedRankKind();
    }
    void TogCoinChanged(bool ison)
    {
        SetUITogglePos(tog_coin);
        SetToggleStuffsActive(toggleStuffs[0], false);
        SetToggleStuffsActive(toggleStuffs[1], false);
        SetToggleStuffsActive(toggleStuffs[2], true);
        SetToggleStuffsActive(toggleStuffs[3], false);
        rankDefaultTab = RankDefaultTab.coin;
        ChangedRankKind();
    }
    void TogEcoinChanged(bool ison)
    {
        SetUITogglePos(tog_Ecoin);
        SetToggleStuffsActive(toggleStuffs[0], false);
        SetToggleStuffsActive(toggleStuffs[1], false);
        SetToggleStuffsActive(toggleStuffs[2], false);
        SetToggleStuffsActive(toggleStuffs[3], true);
        rankDefaultTab = RankDefaultTab.ecoin;
        ChangedRankKind();
    }
    /// <summary>
    /// Each tab handler restyles the three headers, opens the panel for the current category and
    /// stores the tab. Week and total refresh the player's row only when turned on; award always
    /// refreshes it.
    /// </summary>
    void TogWeekChanged(bool ison)
    {
        SetToggleRankActive(toggleRank[0], true);
        SetToggleRankActive(toggleRank[1], false);
        SetToggleRankActive(toggleRank[2], false);
        SetOpenTiggle(toggleRank[0]);
        rankTab = RankTypeTab.week;
        if (ison) SetManSprit(rankTab);
    }

    void TogTotalChanged(bool ison)
    {
        SetToggleRankActive(toggleRank[0], false);
        SetToggleRankActive(toggleRank[1], true);
        SetToggleRankActive(toggleRank[2], false);      
        SetOpenTiggle(toggleRank[1]);
        rankTab = RankTypeTab.total;
        if (ison) SetManSprit(rankTab);
    }

    void TogAwarkChanged(bool ison)
    {
        SetToggleRankActive(toggleRank[0], false);
        SetToggleRankActive(toggleRank[1], false);
        SetToggleRankActive(toggleRank[2], true);
        SetOpenTiggle(toggleRank[2]);
        rankTab = RankTypeTab.award;
        SetManSprit(rankTab);
    }

    /// <summary>
    /// Re-runs the stored tab's handler with true; the category handlers call this after changing
    /// rankDefaultTab.
    /// </summary>
    void ChangedRankKind()
    {
        switch (rankTab)
        {
            case RankTypeTab.week:
                TogWeekChanged(true);
                break;
            case RankTypeTab.total:
                TogTotalChanged(true);
                break;
            case RankTypeTab.award:
                TogAwarkChanged(true);
                break;
        }
    }
    /// <summary>
    /// Polls every 0.8 s and never ends on its own. Before the deadline it shows the minutes and
    /// seconds remaining, e.g. 4 min 7 s left gives "00:04:07". Once simulated server time reaches
    /// the deadline, it requests fresh ranks with GameTool.ReqRank(true) and shows zeros, repeating
    /// on each tick until deadRankTimeLine moves forward.
    /// </summary>
    IEnumerator UpdateCountdown()
    {
        while (true)
        {
            var span = deadRankTimeLine - MonoSingleton<GameTimeManager>.Instance.simServerTime;
            if (MonoSingleton<GameTimeManager>.Instance.simServerTime >= deadRankTimeLine)
            {
                GameTool.ReqRank(true);
                txt_RankTime.text = "00:00:00";
            }
            else
            {
                txt_RankTime.text = string.Format("00:{0:D2}:{1:D2}", span.Minutes, span.Seconds);
            }
            yield return Utils.Yield.GetYieldForSeconds(0.8f);
        }
    }

    private DateTime _detaRankWeekTime;
    /// <summary>
    /// Converted from Utils.getSundayTimeSape() on every read.
    /// </summary>
    private DateTime detaRankWeekTime
    {
        get
        {
            _detaRankWeekTime = Utils.TimestampToDateTime(Utils.getSundayTimeSape());
            return _detaRankWeekTime;
        }
    }
    /// <summary>
    /// Polls once a second and takes one of three paths, depending on where simulated server time
    /// stands against the weekly deadline.
    /// </summary>
    IEnumerator UpdateWeekCountdown()
    {
        bool StartDetection = true;
        while (StartDetection)
        {
            var span = detaRankWeekTime - MonoSingleton<GameTimeManager>.Instance.simServerTime;
            // First path: less than two hours left (Days 0 and Hours below 2). It shows the timer
            // and switches to a 0.8 s inner loop that never returns to the outer loop.
            if (MonoSingleton<GameTimeManager>.Instance.simServerTime < detaRankWeekTime && span.Days == 0 && span.Hours < 2)
            {
                StartDetection = false;
                txt_WeekTime.transform.parent.SetActive(true);
                while (true)
                {
                    span = detaRankWeekTime - MonoSingleton<GameTimeManager>.Instance.simServerTime;
                    // The leading "0" is literal, so 1 h 2 min 3 s prints "01:02:03"; with under
                    // two hours left, Hours is always 0 or 1.
                    txt_WeekTime.text = string.Format("0{0}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
                    if (MonoSingleton<GameTimeManager>.Instance.simServerTime >= detaRankWeekTime)
                    {
                        // At the deadline, the prompt's confirm callback closes the view and the
                        // coroutine ends.
                        MonoSingleton<PromptManager>.Instance.Show(ConverSion(),
                            () =>
                            {
                                this.Hide();
                            },
                            null, -1, PROMPT_TYPE.landscape, 60, TextAnchor.MiddleCenter);
                        yield break;
                    }
                    else
                    {
                        yield return Utils.Yield.GetYieldForSeconds(0.8f);
                    }
                }
            }else if (MonoSingleton<GameTimeManager>.Instance.simServerTime >= detaRankWeekTime && -span.Days * 24+ -span.Hours < 1) {
                if (txt_WeekTime.transform.gameObject.activeSelf)
                {
                    txt_WeekTime.transform.parent.SetActive(false);
                }
                // Here the prompt's callback is empty and the view is closed right away.
                MonoSingleton<PromptManager>.Instance.Show(ConverSion(),
                    () =>
                    {
                    },
                    null, -1, PROMPT_TYPE.landscape, 60, TextAnchor.MiddleCenter);
                this.Hide();
                yield break;
            }
            else
            {
                // Last path: more than two hours before the deadline, or at least an hour after
                // it. The timer is hidden and polling continues.
                if (txt_WeekTime.transform.gameObject.activeSelf)
                {
                    txt_WeekTime.transform.parent.SetActive(false);
                }
            }
            yield return Utils.Yield.GetYieldForSeconds(1f);
        }
    }

    /// <summary>
    /// Fixed prompt text announcing the settlement phase; both settlement prompts use it.
    /// </summary>
    public string ConverSion() {
        return "排行榜进入结算阶段\r\n结算时间为：21:00-22:00";
    }
    /// <summary>
    /// For the current category, finds the entry whose rankMyWeek is now in the given tab's list
    /// and shows it in that category's player row. The award tab reads the week list and leaves the
    /// record button visible; the total tab hides the button.
    /// </summary>
    void SetManSprit(RankTypeTab typeTab) {
        switch (rankDefaultTab)
        {
            case RankDefaultTab.dim:
                if (typeTab != RankTypeTab.award)
                    GetUserInfo(0, RankModel.All<RankDimModel>(typeTab).Find(x => x.rankMyWeek == RankMyWeek.now), RankModel.DimIcon, typeTab == RankTypeTab.total);
                else
                    GetUserInfo(0, RankModel.All<RankDimModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.now), RankModel.DimIcon);
                break;
            case RankDefaultTab.pet:
                if (typeTab != RankTypeTab.award)
                    GetUserInfo(1, RankModel.All<RankPetModel>(typeTab).Find(x => x.rankMyWeek == RankMyWeek.now), RankModel.PetIcon, typeTab == RankTypeTab.total);
                else
                    GetUserInfo(1, RankModel.All<RankPetModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.now), RankModel.PetIcon);
                break;
            case RankDefaultTab.coin:
                if (typeTab != RankTypeTab.award)
                    GetUserInfo(2, RankModel.All<RankCoinModel>(typeTab).Find(x => x.rankMyWeek == RankMyWeek.now), RankModel.CoinIcon, typeTab == RankTypeTab.total);
                else
                    GetUserInfo(2, RankModel.All<RankCoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.now), RankModel.CoinIcon);
                break;
            case RankDefaultTab.ecoin:
                if (typeTab != RankTypeTab.award)
                    GetUserInfo(3, RankModel.All<RankEcoinModel>(typeTab).Find(x => x.rankMyWeek == RankMyWeek.now), RankModel.EcoinIcon, typeTab == RankTypeTab.total);
                else
                    GetUserInfo(3, RankModel.All<RankEcoinModel>(RankTypeTab.week).Find(x => x.rankMyWeek == RankMyWeek.now), RankModel.EcoinIcon);
                break;
            default:

                break;
        }
    }

    void GetManInfo(int index, RankModel model,string imageName)
    {
        SetSprite(rankNumMen[index].icon, imageName);
        if (model == null)
        {
            rankNumMen[index].name.text = "- -";
            rankNumMen[index].num.text = "- -";
            return;
        }
        rankNumMen[index].name.text = model.playerName;
        rankNumMen[index].num.text = model.score + "";
    }
    /// <summary>
    /// Sets the icon, records its name and toggles the record button. It then binds the model on
    /// first use to the controller for its tab (RankMySelfController for week, RankTotalController
    /// for total) and asks it to update. A null model stops after the icon and button are set.
    /// </summary>
    void GetUserInfo(int index, RankModel model, string imageName,bool isActiveBtn=false)
    {
        SetSprite(myRankViews[index].icon, imageName);
        myRankViews[index].SpriteName = imageName;
        if (isActiveBtn)
        {
            myRankViews[index].btn_record.gameObject.SetActive(false);
        }
        else
        {
            myRankViews[index].btn_record.gameObject.SetActive(true);
        }
        if (model == null) return;
        // hasBind keeps a model from being bound twice. A model whose tab is neither week nor
        // total is not bound, but it is still notified.
        if (!model.hasBind)
            if (model.rankTypeTab == RankTypeTab.week)
                myRankViews[index].GetComponent<RankMySelfController>().BindModel(model);
            else if (model.rankTypeTab == RankTypeTab.total)
                myRankViews[index].GetComponent<RankTotalController>().BindModel(model);
        Debuger.Log("userRankModel.rankTypeTab" + model.rankTypeTab);
        model.NotifyChange(NotifyViewType.update);
    }
    void UpdateModel(UpdateRankModel msg)
    {

    }
    /// <summary>
    /// Handles ShowRankSkinSpriteMsg by showing the skin button with the background sprite named in
    /// the message; SkinOnclick hides the button again.
    /// </summary>
    void OpenSprite(ShowRankSkinSpriteMsg msg)
    {
        UnityEngine.Debug.Log("OpenSprite");
        btnSkin.gameObject.SetActive(true);
        SkinImag.sprite = MonoSingleton<ResMgr>.Instance.GetBGSprite(msg.spriteName);
    }
    void SkinOnclick()
    {
        btnSkin.gameObject.SetActive(false);
    }
    /// <summary>
    /// Registers the message listeners and the toggle and button handlers. OnDisable removes the
    /// same set, so re-enabling the view does not register them twice.
    /// </summary>
    protected override void OnEnable()
    {
        this.AddListener<ShowRankViewMsg>(Show);
        this.AddListener<UpdateRankModel>(UpdateModel);
        tog_dim.onValueChanged.AddListener(TogDimChanged);
        tog_pet.onValueChanged.AddListener(TogPetChanged);
        tog_coin.onValueChanged.AddListener(TogCoinChanged);
        tog_Ecoin.onValueChanged.AddListener(TogEcoinChanged);
        tog_week.onValueChanged.AddListener(TogWeekChanged);
        tog_total.onValueChanged.AddListener(TogTotalChanged);
        tog_award.onValueChanged.AddListener(TogAwarkChanged);
        this.AddListener<ShowRankSkinSpriteMsg>(OpenSprite);
        btnSkin.onClick.AddListener(SkinOnclick);
        base.OnEnable();
    }


    protected override void OnDisable()
    {
        this.RemoveListener<ShowRankViewMsg>(Show);
        this.RemoveListener<UpdateRankModel>(UpdateModel);
        tog_dim.onValueChanged.RemoveListener(TogDimChanged);
        tog_pet.onValueChanged.RemoveListener(TogPetChanged);
        tog_coin.onValueChanged.RemoveListener(TogCoinChanged);
        tog_Ecoin.onValueChanged.RemoveListener(TogEcoinChanged);
        tog_week.onValueChanged.RemoveListener(TogWeekChanged);
        tog_total.onValueChanged.RemoveListener(TogTotalChanged);
        tog_award.onValueChanged.RemoveListener(TogAwarkChanged);
        this.RemoveListener<ShowRankSkinSpriteMsg>(OpenSprite);
        btnSkin.onClick.RemoveListener(SkinOnclick);
        base.OnDisable();
    }



}
