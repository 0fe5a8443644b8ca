/*
 * Shows a floating panel over one land plot, either with the fertilizer icon, count and growth
 * countdown, or with a withered variant. UpdateView stores the LandModel in landinfo, places the
 * panel under the plot and picks which content to show. OnServerTimeResp reads that same landinfo
 * on each server time tick to refresh the remaining-time text and progress bars. UseFertilizer,
 * bound to useBtn, checks the player's stock and either schedules a jump to the shop or sends a
 * fertilization request. Both handlers are attached in OnEnable and detached in OnDisable.
 */
using CoreFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TreeStatePanel : UIViewController
{
    public Image ferImage;

    public Text timeRemainText;
    public Text witherTimeRemainText;
    public Text fertilizerCountText;

    public Slider progressBar;
    public Slider witherProgressBar;
    public Button useBtn;
    public GameObject witherContent;
    /// <summary>
    /// Set to ShopDefaultTab.fer in UseFertilizer before GoToShop is scheduled, so the shop opens
    /// on that tab.
    /// </summary>
    ShopDefaultTab wareHoussIsEmptyType;
    [NonSerialized]
    LandModel landinfo;

    /// <summary>
    /// Dereferences landinfo, so reading it before UpdateView has bound a model throws a
    /// NullReferenceException.
    /// </summary>
    public int landIndex {
        get { return landinfo.landIndex; }
    }
    /// <summary>
    /// Compared against the server timestamp in OnServerTimeResp; a value of 0 is treated as having
    /// no countdown.
    /// </summary>
    int deadLineTimeStamp { get { return landinfo.endTime; } }
    public bool isShowing {
        get {
            return content.activeInHierarchy || witherContent.activeInHierarchy;
        }
    }
    /// <summary>
    /// Lets the detailed timestamp log be written only once per instance, on the first tick that
    /// reaches it.
    /// </summary>
    bool isdebug = true;
    public override void UpdateView(Model model, NotifyViewType type)
    {
        // Other notification types are ignored, so the panel keeps its current state.
        if (type == NotifyViewType.update)
        {
            //播种、收获面板正在弹出时化肥面板不弹出了
            if (UICache.showingGiveLandInfoView) {
                Debuger.Log("不能使用化肥"); return;
            }
            // A model that is not a LandModel leaves landinfo null and the panel unchanged.
            landinfo = model as LandModel;
            if (landinfo == null) {
                Debuger.Log("土地模型为空");
                return;
            }

            //是否显示 摇树树上的化肥面板
            if (landinfo.isEmpty || landinfo.notBought || landinfo.treeState == TreeState.摇树)
            {
                if (this.isShowing) {
                    this.Hide();
                }
                return;
            }

            //剩余有效生长期，总有效生长期=生长期总时长
            //注意显示的是摇树所用的化肥的期数
            Vector2 uipos = MonoSingleton<LandManager>.Instance.GetCanvasPosByLandIndex(landIndex,new Vector2(0,-20));//ui要往下移动一点
            if (landinfo.treeState == TreeState.枯树)
            {
                // Bars are reset to 0 so a previous plot's progress is not shown until the next
                // time tick fills them.
                witherProgressBar.value = 0;
                (witherContent.transform as RectTransform).anchoredPosition = uipos;

                content.SetActive(false);
                witherContent.SetActive(true);
            }
            else
            {
                // Item ID 2001 picks the "02" icon and any other ID picks "01".
                var spriteName = landinfo.ferItemDesc.ID == 2001 ? "icon_chemical_fertilizer02" : "icon_chemical_fertilizer01";
                SetSprite(ferImage, spriteName);
                fertilizerCountText.text = landinfo.useFertilizerCount.ToString();
                
                progressBar.value = 0;
                (content.transform as RectTransform).anchoredPosition = uipos;

                content.SetActive(true);

                witherContent.SetActive(false);
            }
            // isShow is the flag ViewManager.CheckAnyFunctionPanelOpen reads to decide whether a
            // view counts as open.
            isShow = true;
        }
    }

    void OnServerTimeResp(SimServerTimePreciselyMsg msg) {
        // Skips all work while both contents are hidden, which also keeps a never-bound landinfo
        // from being read.
        if (!content.activeInHierarchy && !witherContent.activeInHierarchy) return;
        //摇树，枯树
        if (deadLineTimeStamp == 0)
        {
            timeRemainText.text = "0";
            witherTimeRemainText.text = "0";
            return;
        }
            

        int serverTime = msg.iValue;

        if (isdebug) {
            Debuger.Log("landinfo.index=" + landIndex + "serverTime=" + Utils.TimestampToDateTime(serverTime).ToString("MM/dd" +
                " HH:mm:ss") + "服务器时间戳=" + serverTime +
                            "landinfo.endTime=" + Utils.TimestampToDateTime(deadLineTimeStamp).ToString("MM/dd HH:mm:ss") + "结束时间厝=" + deadLineTimeStamp);
            isdebug = false;
        }
        // GetRemainTimeAndProgress turns server time, deadline and total stage length into the
        // display string and a fraction.
        int totalProgress = landinfo.stageDuration;
        string timeRemainStr;
        float progress;
        GameTool.GetRemainTimeAndProgress(serverTime, deadLineTimeStamp, totalProgress, out timeRemainStr, out progress);
        if (landinfo.treeState == TreeState.枯树) {
            witherTimeRemainText.text = timeRemainStr;
            witherProgressBar.value = progress;
        }
        else {
            timeRemainText.text = timeRemainStr;
            progressBar.value = progress;
            // The fill sprite changes once progress reaches 1, so a finished stage looks different
            // from one still loading.
            if (progress < 1)
            {
                this.SetSprite(progressBar.fillRect.GetComponent<Image>(), "item_loading00");
            }
            else
            {
                this.SetSprite(progressBar.fillRect.GetComponent<Image>(), "item_loading01");
            }
        }
    }

    void GoToShop()
    {
        CoreFramework.TMessage.Notify(new ShowShopViewMsg() { shopDefaultTab = wareHoussIsEmptyType }, true);
        // Calls the base-class Hide rather than this class's override.
        base.Hide();
    }
    void UseFertilizer()
    {
        // The click sound plays unless the soundOn preference is 0 or less; it defaults to 1 when
        // unset.
        if (PlayerPrefs.GetFloat("soundOn", 1) > 0)
        {
            Audio.PlayClickOk();
        }

        uint itemId = (uint)landinfo.ferItemDesc.ID;
        //判断有没有这个道具
        if (ItemModel.All.Find(x => x.itemId == itemId) != null)
        {
            //最高级别道具的数量为0时
            if (ItemModel.All.Find(x => x.itemId == itemId).num == 0)
            {
                wareHoussIsEmptyType = ShopDefaultTab.fer;
                if (itemId == 2001)
                {
                    ToastManager.Instance.Show("营养化肥不足,请及时购买", TOAST_TYPE.landscape);
                }
                else {
                    ToastManager.Instance.Show("成熟化肥不足,请及时购买",TOAST_TYPE.landscape);
                }
                
                Invoke("GoToShop", 1.5f);
                return;
            }
            //最高级别道具的数量为 1 并且该土地肥料是高级肥料时
            else if (ItemModel.All.Find(x => x.itemId == itemId).num == 1)
            {
                wareHoussIsEmptyType = ShopDefaultTab.fer;
                if (itemId == 2002)
                {
                    ToastManager.Instance.Show("成熟化肥不足,请及时购买",TOAST_TYPE.landscape);
                    Invoke("GoToShop", 1f);
                    return;
                }
            }
        }
            // Sends landIndex + 1, so plot 0 goes to the server as 1.
            KBEngine.Account.baseCall.Land.reqfertilization((uint)(landinfo.landIndex + 1), itemId, (uint)landinfo.useFertilizerCount);
        //户外天气使用化肥时使用
        UICache.useFertilizerCount = landinfo.useFertilizerCount;
        Debuger.LogFormat("UseFertilizer() itemId:{0} useCount:{1} {2}", itemId, landinfo.useFertilizerCount, landinfo.ToString());
    }

    /// <summary>
    /// Hides both variants, unlike the base Hide called from GoToShop.
    /// </summary>
    public override void Hide()
    {
        content.SetActive(false);
        witherContent.SetActive(false);
        isShow = false;
    }
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled panel from getting ticks or
    /// clicks and keeps repeated enables from adding duplicate handlers.
    /// </summary>
    protected override void OnEnable()
    {
        TMessage.AddListener<SimServerTimePreciselyMsg>(OnServerTimeResp);
        useBtn.onClick.AddListener(UseFertilizer);
    }

    protected override void OnDisable()
    {
        TMessage.RemoveListener<SimServerTimePreciselyMsg>(OnServerTimeResp);
        useBtn.onClick.RemoveListener(UseFertilizer);
    }
}
