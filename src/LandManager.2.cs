/*
 * Unity UI view controllers for a farm game. They cover giving land, skins and items to a friend,
 * guardian and land speech bubbles, an activity award button, floating land reward effects and
 * land shop entries. Each controller registers its TMessage and button listeners in OnEnable and
 * removes them in OnDisable, so it reacts to notifications only while its object is active. Land
 * giving runs in two steps: GiveLandInfoView shows a popup beside a tile, and its confirm sends
 * ShowGiveLandInfoDetailViewMsg, which opens GiveLandInfoDetailView; that view's confirm sends
 * reqGiveLand. Shared state lives in UICache (currSelectFriend, showingGiveLandInfoView,
 * isGuardianBubble), ToastManager._dicLand and the PlayerPrefs keys "UUID" and "ISREAD".
 */
using System;
using System.Collections;
using System.Collections.Generic;

using CoreFramework;

using DG.Tweening;

using UnityEngine;

/// <summary>
/// Final confirmation panel for giving one land to UICache.currSelectFriend. It is opened by a
/// ShowGiveLandInfoDetailViewMsg and sends the give request on confirm.
/// </summary>
public class GiveLandInfoDetailView : UIViewController
{
    /// <summary>
    /// Set by Show and read by OnConfirmClick, so Show must run before the confirm button can send
    /// a valid index.
    /// </summary>
    [NonSerialized]
    private LandModel landmodel;
    public UnityEngine.UI.Text nickName;
    public UnityEngine.UI.Text remainsText;
    public UnityEngine.UI.Image landImg;
    public UnityEngine.UI.Button confirmBtn;
    public UnityEngine.UI.Button cancelBtn;

    public void Show(ShowGiveLandInfoDetailViewMsg msg)
    {
        landmodel = msg._landInfo;
        remainsText.text = string.Format("(可使用{0}次)", landmodel.Remainnumber);
        nickName.text = UICache.currSelectFriend.nickname;
        string spritename = string.Empty;
        // landType 101 to 104 each pick a field icon. Any other value leaves spritename as
        // string.Empty when it reaches SetSprite.
        switch (landmodel.landType)
        {
            case 101:
                spritename = "icon_field_yellow";
                break;

            case 102:
                spritename = "icon_field_red";
                break;

            case 103:
                spritename = "icon_field_silk";
                break;

            case 104:
                spritename = "icon_field_gold";
                break;
        }
        SetSprite(landImg, spritename);
        base.Show();
    }

    private void OnConfirmClick()
    {
        // The request carries landIndex plus one, so a land at landIndex 2 goes out as 3. The
        // friend's DBId is narrowed to uint.
        KBEngine.Account.baseCall.Land.reqGiveLand((uint)UICache.currSelectFriend.DBId, (uint)(landmodel.landIndex + 1));
        // Confirm and cancel both hide the land selection and clear showingGiveLandInfoView, so
        // the rest of the UI sees no give panel as open.
        MonoSingleton<LandManager>.Instance.HideSelectLand();
        base.Hide();
        UICache.showingGiveLandInfoView = false;
    }

    private void OnCancelClick()
    {
        base.Hide();
        UICache.showingGiveLandInfoView = false;
        MonoSingleton<LandManager>.Instance.HideSelectLand();
    }

    /// <summary>
    /// Registering Show here means a ShowGiveLandInfoDetailViewMsg only opens this panel while it
    /// is enabled.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowGiveLandInfoDetailViewMsg>(Show);
        AddButtonListener(confirmBtn, OnConfirmClick);
        AddButtonListener(cancelBtn, OnCancelClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowGiveLandInfoDetailViewMsg>(Show);
        RemoveButtonAllListeners(confirmBtn);
        RemoveButtonAllListeners(cancelBtn);
    }
}

/// <summary>
/// Small popup placed beside a land tile, showing the land's type name and remaining uses. Its
/// confirm hands off to GiveLandInfoDetailView, and a press outside any UI closes it.
/// </summary>
public class GiveLandInfoView : UIViewController
{
    public UnityEngine.UI.Text landTypeText;
    public UnityEngine.UI.Text remainsText;
    public UnityEngine.UI.Button confirmBtn;

    /// <summary>
    /// Only the index is kept. OnConfirmClick reloads the model through LandModel.GetByLandIndex,
    /// so the detail view receives the land as stored at that moment rather than the object from
    /// the show message.
    /// </summary>
    private int landIndex;

    public void Show(ShowGiveLandInfoViewMsg msg)
    {
        if (msg == null)
        {
            return;
        }
        LandModel info = msg._landInfo;
        landIndex = info.landIndex;
        Debuger.Log("landinfo.landType=" + info.landType);
        // The land type is used as a key into GameService.instance.landTypeNameMap to get the
        // label text.
        landTypeText.text = GameService.instance.landTypeNameMap[info.landType];
        remainsText.text = string.Format("可使用{0}次", info.Remainnumber);
        // The popup is anchored at the canvas position LandManager computes for this land index,
        // with the offset (-180, 80) passed in.
        Vector2 canvasPos = MonoSingleton<LandManager>.Instance.GetCanvasPosByLandIndex(info.landIndex, new Vector2(-180f, 80f));
        (content.transform as RectTransform).anchoredPosition = canvasPos;
        base.Show();
    }

    private void OnConfirmClick()
    {
        // The detail view receives a fresh LandModel lookup. The friend view mask and main view
        // buttons are then notified with null payloads before this popup hides.
        // showingGiveLandInfoView is left set here and is cleared later by the detail view's
        // confirm or cancel.
        TMessage.Notify(new ShowGiveLandInfoDetailViewMsg
        {
            _landInfo = LandModel.GetByLandIndex(landIndex)
        });
        TMessage.Notify<ShowFriendViewMaskMsg>(null);
        TMessage.Notify<ActiveMainViewBtnsMsg>(null);
        base.Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowGiveLandInfoViewMsg>(Show);
        AddListener<HideGiveLandInfoViewMsg>(Hide);
        AddButtonListener(confirmBtn, OnConfirmClick);
    }

    /// <summary>
    /// Hiding through HideGiveLandInfoViewMsg also clears showingGiveLandInfoView.
    /// </summary>
    private void Hide(HideGiveLandInfoViewMsg msg)
    {
        UICache.showingGiveLandInfoView = false;
        base.Hide();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowGiveLandInfoViewMsg>(Show);
        RemoveListener<HideGiveLandInfoViewMsg>(Hide);
        RemoveButtonAllListeners(confirmBtn);
    }

    /// <summary>
    /// Closes the popup on a press outside the UI. Nothing happens while ARView.isShowing. On a
    /// mouse-button-0 press or a first touch that just began, GameTool.IsClickOnUI writes into
    /// obj2. If obj2 is still empty afterwards, the press did not hit UI and the popup hides.
    /// </summary>
    private void Update()
    {

        if (ARView.isShowing)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            bool flag2 = false;
            string obj2 = string.Empty;
            GameTool.IsClickOnUI(ref obj2);
            if (obj2 == string.Empty)
            {
                flag2 = true;
            }
            if (flag2)
            {
                base.Hide();
                flag2 = false;
            }
        }
    }
}

/// <summary>
/// List entry for one skin item that can be given to the selected friend. It shows its name and
/// icon, marks the skin the player currently wears, and opens a give prompt.
/// </summary>
public class GiveSkinItem : UIViewController
{
    public UnityEngine.UI.Button bgBtn;
    public UnityEngine.UI.Button GiveBtn;
    public UnityEngine.UI.Image Img_gou;
    public UnityEngine.UI.Text Name;
    public UnityEngine.UI.Text tiite;
    protected ItemModel itemModel;

    /// <summary>
    /// The notify type picks the work. showing fills name, icon and worn state. update refreshes
    /// after a count change. sort moves this entry to the first sibling so it appears at the top of
    /// its layout.
    /// </summary>
    public override void UpdateView(CoreFramework.Model pInfo, NotifyViewType type)
    {
        itemModel = (ItemModel)pInfo;
        if (type == NotifyViewType.showing)
        {
            ShowModel();
        }
        else if (type == NotifyViewType.update)
        {
            UpdateModel();
        }
        else if (type == NotifyViewType.sort)
        {
            this.transform.SetAsFirstSibling();
        }
    }

    private void ShowModel()
    {
        SetSKin();
        // The displayed name drops the last two characters of ItemName, so a six-character name
        // shows its first four. ItemName must be at least two characters long, or Substring throws
        // ArgumentOutOfRangeException.
        Name.text = itemModel.itemDesc.ItemName.Substring(0, itemModel.itemDesc.ItemName.Length - 2);
        SetSprite(bgBtn.image, itemModel.itemDesc.ItemIconRes);
    }

    private void SetSKin()
    {
        // When the item's uuid equals the worn skin (UserInfo.instance.skin), the check mark and
        // title show and the give button hides. The skin being worn therefore cannot be given from
        // this entry.
        if (itemModel.uuid == UserInfo.instance.skin)
        {
            Img_gou.gameObject.SetActive(true);
            GiveBtn.gameObject.SetActive(false);
            tiite.gameObject.SetActive(true);
        }
        else
        {
            Img_gou.gameObject.SetActive(false);
            GiveBtn.gameObject.SetActive(true);
            tiite.gameObject.SetActive(false);
        }
    }

    private void UpdateModel()
    {
        Debuger.Log("GiveSkinItemUpdate num=" + itemModel.num);
        // At a count of zero, SetModel() is called with no argument on the GiveSkinController on
        // the same object, which is logged as an unbind. SetSKin still runs afterwards.
        if (itemModel.num == 0)
        {
            Debuger.Log("GiveSkinItemUpdate UnBindModel");
            this.gameObject.GetComponent<GiveSkinController>().SetModel();
        }
        SetSKin();
    }

    private void bgBtnClick()
    {
        // The preview uses the first entry of SkinBgRes, so that array must not be empty.
        TMessage.Notify(new ShowFriendSkinSpriteMsg { spriteName = itemModel.itemDesc.SkinBgRes[0] });
    }

    private void GiveBtnClick()
    {
        // The prompt strips "皮肤" from the item name for display. The confirm delegate requests
        // giving exactly one unit of this uuid to the friend's DBId as a ulong. The cancel
        // delegate does nothing.
        MonoSingleton<PromptManager>.Instance.Show(string.Format("确定赠送<color=#FF4B14>{0}</color>皮肤\r\n给好友<color=#458d5d>{1}</color>吗?", itemModel.itemDesc.ItemName.Replace("皮肤", string.Empty), UICache.currSelectFriend.nickname), delegate
        {
            KBEngine.Account.baseCall.bags.reqGivingItem((ulong)UICache.currSelectFriend.DBId, itemModel.uuid, 1);
        }, delegate
        {
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(bgBtn, new UnityEngine.Events.UnityAction(bgBtnClick));
        AddButtonListener(GiveBtn, new UnityEngine.Events.UnityAction(GiveBtnClick));
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(bgBtn, new UnityEngine.Events.UnityAction(bgBtnClick));
        RemoveButtonListener(GiveBtn, new UnityEngine.Events.UnityAction(GiveBtnClick));
    }
}

/// <summary>
/// Dialog for giving a chosen quantity of an item to a friend. InitView must run before the buttons
/// are used, because both click handlers read itemModel and friendModel.
/// </summary>
public class GiveView : UIViewController
{
    public UnityEngine.UI.Button btnYes;
    public UnityEngine.UI.Button btnNo;
    public UnityEngine.UI.InputField iptField;

    public UnityEngine.UI.Text friendName;
    public UnityEngine.UI.Text fruitNum;

    public ItemModel itemModel;
    public FriendModel friendModel;

    public void InitView(ItemModel model, FriendModel friend)
    {
        itemModel = model;
        friendModel = friend;
        friendName.text = friendModel.nickname;
        fruitNum.text = itemModel.num.ToString() + "个";
        // The quantity field is cleared on each init, so an amount from a previous friend or item
        // does not carry over.
        iptField.text = string.Empty;
    }

    private void btnYesClick()
    {
        // An empty field only raises a toast. Otherwise a prompt confirms the amount, and both of
        // its answers hide the dialog. int.Parse throws on non-numeric text; iptEndChanged
        // rewrites invalid input to a number when editing ends.
        if (string.IsNullOrEmpty(iptField.text))
        {
            UIViewSingleton<ToastManager>.Instance.Show("输入框不能为空", TOAST_TYPE.landscape);
            return;
        }

        MonoSingleton<PromptManager>.Instance.Show(string.Format("您确定将 <color=#FF4B14>{0} </color>个{1}赠送给\r\n<color=#458d5d>{2}</color>吗？", iptField.text, itemModel.itemDesc.ItemName,friendModel.nickname), delegate
        {
            KBEngine.Account.baseCall.bags.reqGivingItem((ulong)friendModel.DBId, itemModel.uuid, int.Parse(iptField.text));
            Hide();
        }, delegate
        {
            Hide();
        });
    }

    private void btnNoClick()
    {
        iptField.text = string.Empty;
        base.Hide();

    }

    /// <summary>
    /// Clamps the typed amount when editing ends. Empty, non-numeric, zero or negative input
    /// becomes "1". A value above the owned count becomes that count, so owning 5 and typing 8
    /// leaves "5". Only one branch sets str, so at most one toast appears.
    /// </summary>
    private void iptEndChanged(string num)
    {
        string str = string.Empty;
        int value;
        if (string.IsNullOrEmpty(num))
        {
            str = "输入框不能为空";
            iptField.text = "1";
        }
        else if (!int.TryParse(num, out value) || value <= 0)
        {
            str = "不可为0";
            iptField.text = "1";
        }
        else if (value > itemModel.num)
        {
            str = "输入值不可大于拥有值";
            iptField.text = itemModel.num.ToString();
        }

        if (!string.IsNullOrEmpty(str))
        {
            UIViewSingleton<ToastManager>.Instance.Show(str, TOAST_TYPE.landscape);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(btnYes, new UnityEngine.Events.UnityAction(btnYesClick));
        AddButtonListener(btnNo, new UnityEngine.Events.UnityAction(btnNoClick));
        iptField.onEndEdit.AddListener(iptEndChanged);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(btnYes, new UnityEngine.Events.UnityAction(btnYesClick));
        RemoveButtonListener(btnNo, new UnityEngine.Events.UnityAction(btnNoClick));
        iptField.onEndEdit.RemoveListener(iptEndChanged);
    }
}

/// <summary>
/// Speech bubble that follows the guardian character, plus a prompt for guardian harvest messages.
/// The latest message UUID and a read flag are stored in PlayerPrefs.
/// </summary>
public class GuardianBubbleView : UIViewController
{
    public UnityEngine.UI.Text mTitle;
    public UnityEngine.UI.Image bgImg;
    public Transform guardian;
    public UnityEngine.UI.Button bgBtn;
    private RectTransform _rt;
    /// <summary>
    /// UUID of the last guardian message. It is written to PlayerPrefs "UUID" with "ISREAD" set to
    /// 0 when a bubble appears unread, and set to 1 when a harvest prompt shows or the bubble is
    /// clicked.
    /// </summary>
    private string UUID = string.Empty;

    /// <summary>
    /// Lazily caches content's RectTransform. The Unity object truth test re-fetches it if the
    /// cached object was destroyed.
    /// </summary>
    private RectTransform rt
    {
        get
        {
            if (!_rt)
            {
                _rt = content.transform as RectTransform;
            }
            return _rt;
        }
    }

    private void OnShowGuardianBubbleMsg(ShowGuardianBubbleMsg msg)
    {
        Debuger.Log("管家弹气泡框:" + msg.UUID);
        UUID = msg.UUID;
        PlayerPrefs.SetString("UUID", UUID);
        PlayerPrefs.SetInt("ISREAD", 0);
        mTitle.text = string.Format("主人,我刚刚{0}", msg.paystr);
        // Text longer than 12 characters is passed to GameTool.InsertFormat with 12 and a newline,
        // keeping the bubble narrow.
        if (mTitle.text.Length > 12)
        {
            mTitle.text = GameTool.InsertFormat(mTitle.text, 12, "\n");
        }
        // The bubble starts at the canvas origin. UpdatePos only moves it after its first
        // 0.1-second wait.
        rt.anchoredPosition = Vector2.zero;
        base.Show();
        UICache.isGuardianBubble = true;
        StartCoroutine(SetBGImage());
        StartCoroutine(UpdatePos());
    }

    /// <summary>
    /// A UUID of "0" shows paystr as is. Any other UUID prefixes it with the guardian's greeting.
    /// Both prompts have empty confirm actions.
    /// </summary>
    private void OnGardianHarvestMsg(GuardianHarvestMsg msg)
    {
        Debuger.Log("管家弹框");
        UUID = msg.UUID;
        PlayerPrefs.SetString("UUID", UUID);
        PlayerPrefs.SetInt("ISREAD", 1);
        if (UUID == "0")
        {
            MonoSingleton<PromptManager>.Instance.Show(msg.paystr, delegate { });
        }
        else
        {
            MonoSingleton<PromptManager>.Instance.Show(string.Format("主人,我刚刚{0}", msg.paystr), delegate { });
        }
    }

    /// <summary>
    /// Waits one frame so the ContentSizeFitter has sized mTitle. The background is then placed 12
    /// units below the text and made the text size plus (50, 79), so a 200×40 text gives a 250×119
    /// background. The fitter is then disabled to freeze the size; Hide turns it back on so the
    /// next text can resize.
    /// </summary>
    private IEnumerator SetBGImage()
    {
        yield return null;
        var textPos = mTitle.rectTransform.anchoredPosition;
        bgImg.rectTransform.anchoredPosition = new Vector2(textPos.x, textPos.y - 12.0f);
        bgImg.rectTransform.sizeDelta = mTitle.rectTransform.sizeDelta + new Vector2(50.0f, 79.0f);
        mTitle.GetComponent<UnityEngine.UI.ContentSizeFitter>().enabled = false;
    }

    private IEnumerator UpdatePos()
    {
        Debuger.Log("guardian bubble UpdatePos");
        // Runs while the view is showing, re-positioning every 0.1 seconds. The bubble follows the
        // guardian's world position, with offset (210, 120), only at the Home farm state and when
        // the guardian is bought; otherwise it stays where it last was.
        while (isShow)
        {
            yield return Utils.Yield.GetYieldForSeconds(0.1f);
            if (GameService.state.farmState == EFarmState.Home && GuardianManager.selfModel.hasBought)
            {
                rt.anchoredPosition = Utils.GetCanvasPosByWorld(GuardianManager.selfModel.worldPos, MonoSingleton<CanvasManager>.Instance.canvas, new Vector2(210, 120));
            }
        }
    }

    /// <summary>
    /// A click marks the stored UUID as read and clears UICache.isGuardianBubble before hiding.
    /// </summary>
    private void BgBtnClick()
    {
        PlayerPrefs.SetString("UUID", UUID);
        PlayerPrefs.SetInt("ISREAD", 1);
        UICache.isGuardianBubble = false;
        mTitle.GetComponent<UnityEngine.UI.ContentSizeFitter>().enabled = true;
        Hide();
    }

    public override void Hide()
    {
        mTitle.GetComponent<UnityEngine.UI.ContentSizeFitter>().enabled = true;
        base.Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        TMessage.AddListener<GuardianHarvestMsg>(OnGardianHarvestMsg);
        this.AddListener<ShowGuardianBubbleMsg>(OnShowGuardianBubbleMsg);
        // These two handlers are anonymous delegates that cannot be removed one by one. OnDisable
        // therefore removes all listeners for ShowGuardianBubble and HideGuardianBubble.
        this.AddListener<ShowGuardianBubble>(delegate
        {
            Show();
            StartCoroutine(SetBGImage());
            StartCoroutine(UpdatePos());
        });
        this.AddListener<HideGuardianBubble>(delegate
        {
            Hide();
            Debuger.Log("HideGuardianBubble");
        });
        AddButtonListener(bgBtn, BgBtnClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        TMessage.RemoveListener<GuardianHarvestMsg>(OnGardianHarvestMsg);
        this.RemoveListener<ShowGuardianBubbleMsg>(OnShowGuardianBubbleMsg);
        this.RemoveAllListeners<ShowGuardianBubble>();
        this.RemoveAllListeners<HideGuardianBubble>();
        RemoveButtonListener(bgBtn, BgBtnClick);
    }
}

/// <summary>
/// Award button for the activity whose ActivityType is "GzhActivity". It greys out once the award
/// has been taken.
/// </summary>
public class GzhView : UIViewController
{
    public UnityEngine.UI.Button GetAwardBtn;
    public UnityEngine.UI.Text ButText1;
    public UnityEngine.UI.Text ButText2;
    public ActivityModel info;
    private string btn_hui = "Button_hui";
    private string btn_green = "Button_mid_green";

    /// <summary>
    /// Returns early when no such activity exists. Otherwise it binds the activity to the
    /// ActivityItemController on this object. A nonzero CanAward disables the button, swaps in the
    /// grey sprite and shows ButText2 instead of ButText1.
    /// </summary>
    public void Init()
    {
        if (ActivityModel.All.Find(x => x.ActivityType == "GzhActivity") == null)
        {
            return;
        }
        info = ActivityModel.All.Find(x => x.ActivityType == "GzhActivity");
        ActivityItemController GzhItemController = this.gameObject.GetComponent<ActivityItemController>();
        GzhItemController.BindModel(info);
        if (info.CanAward != 0)
        {
            GetAwardBtn.interactable = false;
            SetSprite(GetAwardBtn.gameObject.GetComponent<UnityEngine.UI.Image>(), btn_hui);
            ButText2.gameObject.SetActive(true);
            ButText1.gameObject.SetActive(false);
        }
    }

    public override void UpdateView(CoreFramework.Model pInfo, NotifyViewType type)
    {
    }

    private void UptateView()
    {
    }

    private void GetAwardClick()
    {
        // Requests task award with type 2. UpdateBtn reacts only to ShowAwardViewMsg with
        // ActivictType 2, and then greys the button exactly as Init does.
        KBEngine.Account.baseCall.Task.reqTaskAward(2, 0);
    }

    private void UpdateBtn(ShowAwardViewMsg msg)
    {
        if (msg.ActivictType != 2)
            return;
        GetAwardBtn.interactable = false;
        SetSprite(GetAwardBtn.gameObject.GetComponent<UnityEngine.UI.Image>(), btn_hui);
        ButText2.gameObject.SetActive(true);
        ButText1.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(GetAwardBtn, new UnityEngine.Events.UnityAction(GetAwardClick));
        this.AddListener<ShowAwardViewMsg>(UpdateBtn);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(GetAwardBtn, new UnityEngine.Events.UnityAction(GetAwardClick));
        this.RemoveListener<ShowAwardViewMsg>(UpdateBtn);
    }
}

/// <summary>
/// Speech bubble placed beside one land tile. Its entry in ToastManager._dicLand, keyed by land
/// index, is removed when the bubble is clicked.
/// </summary>
public class LandBubbleView : UIViewController
{
    public UnityEngine.UI.Text mTitle;
    public UnityEngine.UI.Image bgImg;
    public UnityEngine.UI.Button bgBtn;
    private string BubbIndex;
    private int LandIndex;
    private RectTransform _rt;

    private RectTransform rt
    {
        get
        {
            if (!_rt)
            {
                _rt = content.transform as RectTransform;
            }
            return _rt;
        }
    }

    /// <summary>
    /// BubbIndex joins the player's dbid and the land index as text, so dbid 42 with land 3 gives
    /// "423". The bubble sits at the tile's canvas position with offset (80, -50).
    /// </summary>
    public void Init(int landIndex)
    {
        LandIndex = landIndex;
        BubbIndex = UserInfo.instance.dbid.ToString() + landIndex.ToString();
        rt.anchoredPosition = MonoSingleton<LandManager>.Instance.GetCanvasPosByLandIndex(landIndex, new Vector2(80, -50));
        Show();
        StartCoroutine(SetBGImage());
    }

    /// <summary>
    /// The ContentSizeFitter is re-enabled before hiding, so the next text can resize. The click
    /// also removes only this land's _dicLand entry and deactivates the object.
    /// </summary>
    private void BgBtnClick()
    {
        mTitle.GetComponent<UnityEngine.UI.ContentSizeFitter>().enabled = true;
        UIViewSingleton<ToastManager>.Instance._dicLand.Remove(LandIndex);
        Hide();
        base.transform.SetActive(false);
        Debuger.Log("LandIndex=" + LandIndex);
        int landindex = LandIndex + 1;
        Debuger.Log("LandIndex=" + landindex);

    }

    /// <summary>
    /// After one frame for the fitter to size the text, the background is shifted by (-5, +5) and
    /// made the text size plus (50, 30). A 120×30 text gives a 170×60 background. The fitter is
    /// then frozen.
    /// </summary>
    private IEnumerator SetBGImage()
    {
        yield return null;
        var textPos = mTitle.rectTransform.anchoredPosition;
        bgImg.rectTransform.anchoredPosition = new Vector2(textPos.x - 5f, textPos.y + 5f);
        bgImg.rectTransform.sizeDelta = mTitle.rectTransform.sizeDelta + new Vector2(50f, 30f);
        mTitle.GetComponent<UnityEngine.UI.ContentSizeFitter>().enabled = false;
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(bgBtn, BgBtnClick);
        // HideLandBubble hides this bubble and clears the whole _dicLand dictionary, not just this
        // land's entry.
        this.AddListener<HideLandBubble>(delegate
        {
            Hide();
            base.transform.SetActive(false);
            UIViewSingleton<ToastManager>.Instance._dicLand.Clear();
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        this.RemoveAllListeners<HideLandBubble>();
        RemoveButtonListener(bgBtn, BgBtnClick);
    }
}

/// <summary>
/// Floating reward marker: an icon with a count that rises to endY and fades out over duration
/// seconds, then calls onDone.
/// </summary>
public class LandEffectView : UIView
{
    public UnityEngine.UI.Image image;
    public UnityEngine.UI.Text text;
    private const float duration = 1.5f;

    /// <summary>
    /// Uses this view's own transform, not content, so the tween moves the whole marker.
    /// </summary>
    private RectTransform rt
    {
        get
        {
            return transform as RectTransform;
        }
    }

    public void Init(Vector2 defaultPos, float endY, LandEffectType type, object count, Action onDone)
    {
        // Colours are reset to opaque white so that an instance faded out by an earlier run starts
        // visible again.
        image.color = Color.white;
        text.color = Color.white;
        rt.anchoredPosition = defaultPos;
        // Each handled effect type picks an icon sprite. Types not listed keep whatever sprite the
        // image already had.
        if (type == LandEffectType.fer_grow)
        {
            SetSprite(image, "Frame_icon_fertilizer_grow");
        }
        else if (type == LandEffectType.fer_mature)
        {
            SetSprite(image, "Frame_icon_fertilizer_mature");
        }
        else if (type == LandEffectType.coin)
        {
            SetSprite(image, "icon_coin");
        }
        else if (type == LandEffectType.eSeed
            || type == LandEffectType.smSeed
            || type == LandEffectType.liulSeed)
        {
            SetSprite(image, "icon_seed");
        }
        else if (type == LandEffectType.ecoin)
        {
            SetSprite(image, "icon_e_coin");
        }
        else if (type == LandEffectType.Fruit_liulian)
        {
            SetSprite(image, "CK_Frame_Fruit");
        }

        text.text = string.Format("count:{0}", count);

        // count is unboxed by type. ecoin needs a boxed double, for example 2.5, and every other
        // type needs a boxed int, for example 3. Passing another boxed type throws
        // InvalidCastException.
        if (type == LandEffectType.ecoin)
        {
            text.text = ((double)count).ToString();
        }
        else
        {
            text.text = ((int)count).ToString();
        }
        // All three tweens share the 1.5-second duration. onDone is attached only to the text
        // fade's completion and is skipped when null.
        rt.DOLocalMoveY(endY, duration);
        image.DOFade(0, duration);
        text.DOFade(0, duration).OnComplete(() =>
        {
            if (onDone != null)
            {
                onDone();
            }
        });
    }
}

/// <summary>
/// Shop entry for one land type. The price turns red when the player's coins are below the land's
/// Value, and selecting the entry sends it to the enlarge panel.
/// </summary>
public class LandItemView : UIViewController
{
    public LandTypeModel mLandType;

    public UnityEngine.UI.Image LandIcon;

    public UnityEngine.UI.Image piceImg;

    public UnityEngine.UI.Image lightImg;

    public UnityEngine.UI.Text mPriceText;
    public UnityEngine.UI.Text landName;
    public UnityEngine.UI.Button seletBtn;

    /// <summary>
    /// Any notify type other than showing only refreshes the price colour.
    /// </summary>
    public override void UpdateView(CoreFramework.Model pInfo, NotifyViewType type)
    {
        mLandType = (LandTypeModel)pInfo;
        if (type == NotifyViewType.showing)
        {
            showItem();
        }
        else
        {
            UpdateItem();
        }
    }

    private void showItem()
    {
        Init(mLandType);
    }

    /// <summary>
    /// The comparison is strictly less-than. Coins 500 against Value 800 show red, and coins equal
    /// to Value show white.
    /// </summary>
    private void UpdateItem()
    {
        bool flag = true;
        if (UserInfo.instance.coins < mLandType.Value)
        {
            flag = false;
        }
        if (flag)
        {
            mPriceText.color = new Color(1f, 1f, 1f);
        }
        else
        {
            mPriceText.color = new Color(1f, 0f, 0f);
        }
    }

    /// <summary>
    /// Lights this entry and sends its model and transform in SendToEnlargePanel. lightImg is not
    /// turned off here.
    /// </summary>
    private void seletBtnClick()
    {
        lightImg.gameObject.SetActive(true);
        TMessage.Notify(new SendToEnlargePanel
        {
            model = mLandType,
            seleTransform = this.transform
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddButtonListener(seletBtn, seletBtnClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(seletBtn, seletBtnClick);
    }

    public void Init(LandTypeModel info)
    {
        string spritename = string.Empty;
        // IDs 102 to 104 map to the "02" field icons. ID 101 and any other value leave spritename
        // empty.
        switch (info.ID)
        {
            case 102:
                spritename = "icon_field_red02";
                break;
            case 103:
                spritename = "icon_field_silk02";
                break;
            case 104:
                spritename = "icon_field_gold02";
                break;
        }
        SetSprite(LandIcon, spritename);
        SetLabel(landName, info.LandType);
        bool flag = true;
        if (UserInfo.instance.coins < info.Value)
        {
            flag = false;
        }
        if (flag)
        {
            mPriceText.color = new Color(1f, 1f, 1f);
        }
        else
        {
            mPriceText.color = new Color(1f, 0f, 0f);
        }
        mPriceText.text = info.Value.ToString();
    }
}
