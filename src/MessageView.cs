/*
 * Defines the message classes passed over CoreFramework's TMessage bus, and the MessageView panel
 * that listens for several of them. Five base classes carry no payload, a bool, a success or
 * failure result, a string or an int. Each base offers a static Send<T> that creates a fresh T and
 * notifies it with the payload filled in. The other message classes derive from these bases and
 * add at most fields or read-only properties. MessageView subscribes while enabled and builds one
 * list item per PushMessage into three tab roots. It also shows per-tab unread counts from UICache
 * and tells the server which tab was read when the user switches tabs.
 */
using CoreFramework;
using System.Collections.Generic;

//简单消息
public class Simple_Msg : TMessage
{
	public Simple_Msg()
	{
	}

	/// <summary>
	/// The cast throws InvalidCastException unless this instance is a T. Send&lt;T&gt; always
	/// passes a freshly created T, so it meets that condition.
	/// </summary>
	public virtual void SendMsg<T>() where T : Simple_Msg
	{
		Notify((T)this,true);
	}

	public static void Send<T>() where T : Simple_Msg
	{
		// A new T is created through its parameterless constructor on each call, so no instance is
		// reused between sends.
		System.Activator.CreateInstance<T>().SendMsg<T>();
	}
}
//bool
public class Bool_Base_Msg : TMessage
{
	public bool _b;
	public Bool_Base_Msg()
	{
	}

	/// <summary>
	/// The payload is stored on the message before Notify, so listeners read it from _b; the string
	/// and int bases below follow the same pattern.
	/// </summary>
	public virtual void SendMsg<T>(bool b) where T : Bool_Base_Msg
	{
		_b = b;
		Notify((T)this,true);
	}

	public static void Send<T>(bool b) where T : Bool_Base_Msg
	{
		System.Activator.CreateInstance<T>().SendMsg<T>(b);
	}
}
//状态
public class State_Base_Msg : TMessage
{
	public enum ESET_Result
	{
		ESR_Success,    //成功
        ESR_Failed,     //失败
	}
	/// <summary>
	/// Defaults to ESR_Failed, so an instance notified without going through SendMsg reports
	/// failure.
	/// </summary>
	public ESET_Result _Result = ESET_Result.ESR_Failed;
	public State_Base_Msg()
	{
	}

	public virtual void SendMsg<T>(ESET_Result r) where T : State_Base_Msg
	{
		_Result = r;
		Notify((T)this,true);
	}

	public static void Send<T>(ESET_Result r) where T : State_Base_Msg
	{
		System.Activator.CreateInstance<T>().SendMsg<T>(r);
	}
}
//字符串
public class String_Base_Msg : TMessage
{
	public string str;
	public String_Base_Msg()
	{
	}

	public virtual void SendMsg<T>(string s) where T : String_Base_Msg
	{
		str = s;
		Notify((T)this,true);
	}

	public static void Send<T>(string s) where T : String_Base_Msg
	{
		System.Activator.CreateInstance<T>().SendMsg<T>(s);
	}
}
//值
public class Int_Base_Msg : TMessage
{
	public int iValue;
	public Int_Base_Msg()
	{
	}

	public virtual void SendMsg<T>(int i) where T : Int_Base_Msg
	{
		iValue = i;
		Notify((T)this,true);
	}

	public static void Send<T>(int i) where T : Int_Base_Msg
	{
		System.Activator.CreateInstance<T>().SendMsg<T>(i);
	}
}
//版本更新消息
public class GetVersionMsg : Simple_Msg {
  /// <summary>
  /// Simple_Msg.Send&lt;GetVersionMsg&gt;() would notify with both fields null, so a sender that
  /// needs them must create and fill an instance itself; the same applies to every payload class
  /// built on Simple_Msg.
  /// </summary>
  public string versionStr;
  public string downloadURL;
}
//获取版本更新提示消息
public class GetVersionTipMsg : Simple_Msg {
  public string tipStr;
  public string author;
  public string date;
}
//加载场景
public class LoadScene : String_Base_Msg
{
}
//显示认证界面
public class ShowWebviewAuthMsg : Simple_Msg
{
}

//隐藏认证界面
public class HideWebviewAuthMsg : Simple_Msg
{
}

public class OnAuthCompleted : Simple_Msg
{
}

public class OnLandTypeRespMsg : Simple_Msg {
}

//显示登录界面
public class ShowLoginViewMsg : Simple_Msg
{
}

//发送登录信息
public class ShowLoginMsg : Simple_Msg
{
	public string passwd;
	public string account;
}
//返回登陆
public class BackLoginMsg : Simple_Msg
{
}
//显示注册界面
public class ShowRegisiterViewMsg : Simple_Msg
{
}
//显示密码找回界面
public class ShowForgetViewMsg : Simple_Msg
{
}
//主界面
public class ShowMainViewMsg : Simple_Msg
{
}
//好友偷取同步猴币
public class UpdeteFriendCoins :Simple_Msg
{
    public long CoinNum;
}


//界面跳转消息block

//显示买蛋界面
public class ShowBuyEggViewMsg : Simple_Msg
{
}
//显示饲料仓库
public class ShowFeedPetViewMsg : Simple_Msg
{
}

//显示喂宠物界面
public class ShowFeetAnimMsg : Simple_Msg
{
}
//需要引导指出喂食在哪里
public class GreatFeedPlaceMsg : Simple_Msg
{
}
public class ShowFeedPetWarehouseViewMsg : Simple_Msg
{
    public int index = 0;
}
public class HideFeedPetWarehouseViewMsg : Simple_Msg
{
}
public class FeedPetWarehouseViewCloseMsg : Simple_Msg {
}

//显示喂宠物好友列表
public class ShowFeedPetFriendListViewMsg : Simple_Msg
{
}
//隐藏喂宠物好友列表
public class HideFeedPetFriendListViewMsg : Simple_Msg
{
}
//前往好友喂食宠物
public class GotoFriendFeetMsg : Simple_Msg {

}
//显示喂宠物商城
public class ShowFeedPetShopViewMsg : Simple_Msg
{
    /// <summary>
    /// Stays feetShopTab.None unless the sender picks a tab.
    /// </summary>
    public feetShopTab _feetShopTob = feetShopTab.None;
}
//显示宠物
public class ShowFeedMyPetViewMsg : Simple_Msg
{
    public int feetIndex;
}
//显示更新的充值界面
public class UpdateBuyViewMsg : Simple_Msg
{
}
//显示支付界面
public class ShowPayPanelMsg : Simple_Msg
{
	public BuyEggModel model;
}
//关闭支付界面
public class HidePayPanelMsg : Simple_Msg
{
}
//返回订单信息
public class GetOrderInfo : Simple_Msg
{
	public string str;
}
//界面跳转消息block

//显示好友界面
public class ShowFriendViewMsg : Simple_Msg
{
    public bool onlyShowFriendList = false;
    public bool IsGive;
}
//隐藏好友界面
public class HideFriendViewMsg : Simple_Msg
{
}
//显示好友农场界面
public class ShowFriendFarmMsg : Simple_Msg
{
}
//隐藏好友列表界面
public class HideFriendListViewMsg : Simple_Msg
{
}
//显示所有土地
public class ShowLandsMsg : Simple_Msg
{

}


public class CreateLandModelMsg : Simple_Msg {
	public LandModel model;
}


public class DeleteLandMsg : Simple_Msg {
	public LandController controller;
}

///好友item管理
//删除好友
public class DeleteFriendMsg : Simple_Msg
{
	public UnityEngine.GameObject go;
}
//添加好友
public class AddFriendMsg : Simple_Msg
{
	public FriendModel model;
}

///通知好友item管理
public class AddFriendMessageItemMsg : Simple_Msg
{
	public FriendMessageModel model;
}
public class AddFriendPromoteItemMsg : Simple_Msg
{
	public FriendPromoteModel model;
}
//删除item
public class DeleteFriendMessageItemMsg : Simple_Msg
{
	public UnityEngine.GameObject go;
}
public class DeleteFriendPromoteItemMsg : Simple_Msg
{
	public UnityEngine.GameObject go;
}
//未读信息数量
public class UnReadFriendMsgCountMsg : Simple_Msg
{
	public int count;
}
//申请好友返回
public class RequestFriendRespMsg : Simple_Msg
{
	public string retStr;
	public KBEngine.FRIEND_INFO info;
}

//好友列表排序
public class FriendSortMsg : Simple_Msg
{

}

//通知列表排序
public class FriendMessageSortMsg : Simple_Msg
{

}
public class FriendPromoteSortMsg : Simple_Msg
{
	public List<KBEngine.FRIEND_INFO2> infos;
	public long refreshTimeStamp;
}

//显示摇一摇倒计时
public class ShowShakeCountdownMsg : Simple_Msg
{
}
//显示好友界面面具
public class ShowFriendViewMaskMsg : Simple_Msg
{

}
//隐藏好友界面面具
public class HideFriendViewMaskMsg : Simple_Msg
{

}
//隐藏摇一摇倒计时
public class HideShakeCountdownMsg : Simple_Msg
{
}
//land点击
public class EnlargeLandClickMsg : Int_Base_Msg
{
}
//拖动放大土地
public class EnlargeBeginDragMsg : Int_Base_Msg
{
}
//拖动锯子
public class SawDragMsg : Int_Base_Msg
{
	public int itemId;
}
//显示最小的可以被赠送的土地
public class ShowSmallestGiveLandMsg : Simple_Msg
{
}
public class ShowRegisterView : Simple_Msg
{
}
//初始化消息界面
public class InitMessgaeViewMsg : Simple_Msg
{
}
//更新消息条目
public class UpdateMessageViewMsg : Simple_Msg
{
	public PushMessage model;
}

public class GoHomeMsg : Simple_Msg
{
}

//显示祝福树界面
public class ShowWishTreeViewMsg : Simple_Msg
{

}
//更新祝福树信息
public class UpdateWishImageMsg : Simple_Msg
{
}

public class GetTaskAwardInfoMsg : Simple_Msg
{

}
//spin任务推送
public class SetAwardNumInfoMsg : Simple_Msg
{

}
//播放猴币真棒的粒子特效
public class StartCointMsg : Simple_Msg
{

}

//打开关闭设置界面
public class ShowSettingsViewMsg : Simple_Msg
{
}
//留言窗口
public class ShowMessageViewMsg : Simple_Msg
{
}

//打开关闭活动界面
public class ShowActivityViewMsg : Simple_Msg
{
}

public class InitActivityItemViewMsg :Simple_Msg
{
    /// <summary>
    /// Stays NotifyViewType.None unless the sender sets it.
    /// </summary>
    public NotifyViewType notifyView = NotifyViewType.None;
}

public class ReDownloadResourceMsg : Simple_Msg
{
}

public class ShareActivityViewMsg : Simple_Msg
{
    public int ShareNum = 0;
}

public class ShowShareNum : Simple_Msg
{
}

public class HideShareMask : Simple_Msg
{
}

public class ShowAwardViewMsg : Simple_Msg
{
    public int ActivictType = 0;
    public int ShareNum = 0;
    public int ItemId = 0;
    /// <summary>
    /// Left null unless the sender supplies a map of item entries.
    /// </summary>
    public Dictionary<int, int> itemMap = null;
}
public class HideAwardViewMsg : Simple_Msg
{
}

public class ShowRankAwardViewMsg : Simple_Msg
{
}
public class HideSettingViewMsg:Simple_Msg
{
}
public class ShowECoinsAwardViewMsg:Simple_Msg
{
    public double count=0;
}
public class HideECoinsAwardViewMsg :Simple_Msg
{
}
//显示商店界面
public class ShowShopViewMsg :Simple_Msg
{
    public ShopDefaultTab shopDefaultTab;
}
public class ShowShopEggViewMsg : Simple_Msg
{
}
public class UpdataShopEggViewMsg : Simple_Msg
{
}
public class UpdateGetAtmViewMsg : Simple_Msg
{
}
public class ShowGetAtmViewMsg : Simple_Msg { }

public class ShowShopSkinSpriteMsg : Simple_Msg
{
    public string spriteName;
}
public class ShowRankSkinSpriteMsg : Simple_Msg
{
    public string spriteName;
}
public class ShowFriendSkinSpriteMsg : Simple_Msg
{
    public string spriteName;
}



public class ShowTMPNoteViewMsg : Simple_Msg
{
    public string noticeStr;
    public System.Action onDone = null;
}
public class ShowNoticeViewMsg : Simple_Msg
{
}
public class OpenNoticeItemMsg : Simple_Msg {
    public NoticeModel model;
}

public class ShowOfflineMsg : Simple_Msg {
	public bool jumpToLogin;
	public bool reloginFailed;
}

public class ReloginBaseSuccessMsg : Simple_Msg {

}

public class HideWarehouseViewMsg : Simple_Msg { }
//改变场景背景
public class ChangedSceneBgMsg : Simple_Msg { public ItemDesc itemInfo = null;
    /// <summary>
    /// Each property reads itemInfo on every access, so itemInfo must be set before a listener
    /// reads them. The properties expose the item's skin background, position, button-position and
    /// button-animation arrays.
    /// </summary>
    public string[] spriteName { get { return itemInfo.SkinBgRes; } }
    public string[] tranPos { get { return itemInfo.SkinPosRes; } }
    public string[] tranBtnPos { get { return itemInfo.SkinBtnPosRes; } }
    public string[] spriteBtnAni { get { return itemInfo.SkinBtnAniSprites; } }}

public class ShowWarehouseViewMsg : Simple_Msg { }

public class ShowFruitViewMsg : Simple_Msg { public ItemModel item; }

public class ShowGiveViewMsg : Simple_Msg { public ItemModel item;public FriendModel friend; }

public class UpdateScrollItemNum : Simple_Msg { public bool active;public UnityEngine.GameObject obj;    }

public class HideMessageView : Simple_Msg {}

public class EnlargeEndDragMsg : Int_Base_Msg {
    /// <summary>
    /// 1==buy  0  == give
    /// </summary>
	public int landType;
}

public class ShowSawViewMsg : Simple_Msg {
	public int LandIndex;
}

public class ShowEnlargeViewMsg : Simple_Msg {
	public int LandIndex;
	public UnityEngine.Vector2 OffPos;
}

public class LandClickMsg : Simple_Msg {
	public LandModel _landModel; 
}

public class GetServerTimeMsg : Int_Base_Msg { }

public class SimServerTimePerSecMsg : Int_Base_Msg { }

public class SimServerTimePreciselyMsg : Int_Base_Msg { }

/// <summary>
/// 消息界面: the message centre opened from the HUD. Three tabs: common messages (logs, shake and steal
/// invites), consume logs and mail rewards; each tab's unread count comes from the server.
/// </summary>
public class MessageView : UIViewControllerWithCloseBtn
{
    /// <summary>
    /// There is one toggle, one count text and one content root per tab, in the order common,
    /// consume and gift.
    /// </summary>
    public UnityEngine.UI.Toggle commonTgl, consumeTgl, giftTgl;
    public UnityEngine.UI.Text commonNumText, consumeNumText, giftNumText;
    public UnityEngine.Transform commonRoot, consumeRoot, giftRoot;
    /// <summary>
    /// The prefab is chosen per push: activeMsgItemPref for shake and stole pushes,
    /// awardBoxItemPref for gift pushes and commonMsgItemPref for the rest.
    /// </summary>
    public UnityEngine.GameObject commonMsgItemPref, activeMsgItemPref, awardBoxItemPref;
    /// <summary>
    /// Shown only while no gift-type PushMessage exists; UpdateBoxItem refreshes it.
    /// </summary>
    public UnityEngine.GameObject noGiftTip;

    /// <summary>
    /// Builds items for each PushMessage already held and asks the server for the system messages
    /// of each of the three tab types. It then refreshes the counts and the empty-gift tip from
    /// current state.
    /// </summary>
    public override void InitUi()
    {
        PushMessage.All.ForEach(AddItem);
        // These are the same three type strings that TabChanged sends with reqReadMessage.
        foreach (var type in new[] { "普通消息", "消费记录", "邮箱奖励" })
            KBEngine.Account.baseCall.Friends.reqAllSysMessage(type);
        ShowNum(null);
        UpdateBoxItem(null);
    }

    public void Show(ShowMessageViewMsg msg)
    {
        base.Show();
        // Setting isOn to its current value does not raise onValueChanged, so TabChanged is called
        // directly when commonTgl is already on. Otherwise, turning it on raises the event, which
        // runs TabChanged.
        if (commonTgl.isOn) TabChanged(true);
        else commonTgl.isOn = true;
    }

    void Hide(HideMessageView msg)
    {
        base.Hide();
    }

    //新消息: 按类型放入对应标签页
    void AddItem(PushMessage model)
    {
        // Consume pushes go to consumeRoot, gift pushes to giftRoot, and every other type to
        // commonRoot.
        UnityEngine.Transform root = model.pushType == PushType.consume ? consumeRoot : model.pushType == PushType.gift ? giftRoot : commonRoot;
        // Guardian pushes get no item and no change notification in this view.
        if (model.pushType == PushType.guardian) return;
        bool isActive = model.pushType == PushType.shake || model.pushType == PushType.stole;
        var item = Instantiate(isActive ? activeMsgItemPref : model.pushType == PushType.gift ? awardBoxItemPref : commonMsgItemPref, root);
        // Each new item goes to the top of its tab. During InitUi, PushMessage.All is walked in
        // stored order, so its last entry ends up first.
        item.transform.SetAsFirstSibling();
        // The controller type matches the prefab chosen above, and each one is bound to the model
        // through the Controller base.
        Controller controller = isActive ? item.GetComponent<ActiveMsgItemController>() : model.pushType == PushType.gift ? (Controller)item.GetComponent<AwardBoxController>() : item.GetComponent<CommonMsgItemController>();
        controller.BindModel(model);
        // Active and gift items are told to show, and the rest get afterInit. For example, a stole
        // push gets activeMsgItemPref under commonRoot with NotifyChange(show) and no sort, while
        // a gift push gets show followed by sort.
        model.NotifyChange(isActive || model.pushType == PushType.gift ? NotifyViewType.show : NotifyViewType.afterInit);
        if (model.pushType == PushType.gift) model.NotifyChange(NotifyViewType.sort);
        // A gift item may just have been added, so the empty-gift tip is refreshed.
        UpdateBoxItem(null);
    }

    /// <summary>
    /// Each UpdateMessageViewMsg adds a new item and never replaces an existing one, so sending the
    /// same model twice yields two items.
    /// </summary>
    void UpdateItem(UpdateMessageViewMsg msg)
    {
        AddItem(msg.model);
    }

    //切换标签页, 通知服务器该类消息已读
    void TabChanged(bool isOn)
    {
        // Calls with isOn false are ignored, so only a toggle being turned on switches the visible
        // root.
        if (!isOn) return;
        // This is captured before the roots change, so the check below can tell whether the gift
        // tab is just becoming visible.
        bool giftShown = giftRoot.gameObject.activeSelf;
        commonRoot.gameObject.SetActive(commonTgl.isOn);
        consumeRoot.gameObject.SetActive(consumeTgl.isOn);
        giftRoot.gameObject.SetActive(giftTgl.isOn);
        //邮件页刚显示: 启动各邮件的过期倒计时 (隐藏时已停止)
        if (giftTgl.isOn && !giftShown) PushMessage.AllType(PushType.gift).ForEach(m => m.NotifyChange(NotifyViewType.update));
        // Reports the visible tab as read. Common is checked first, then consume, and the mail
        // reward type is used when neither is on.
        KBEngine.Account.baseCall.Friends.reqReadMessage(commonTgl.isOn ? "普通消息" : consumeTgl.isOn ? "消费记录" : "邮箱奖励");
    }

    /// <summary>
    /// A count of zero or less shows empty text, which hides that tab's badge. The msg argument is
    /// not used, which lets InitUi call this with null.
    /// </summary>
    void ShowNum(InitMsgNum msg)
    {
        commonNumText.text = UICache.msgComonCount > 0 ? UICache.msgComonCount.ToString() : string.Empty;
        consumeNumText.text = UICache.msgConSCount > 0 ? UICache.msgConSCount.ToString() : string.Empty;
        giftNumText.text = UICache.msgGiftCount > 0 ? UICache.msgGiftCount.ToString() : string.Empty;
    }

    void UpdateBoxItem(UpdateBoxItemView msg)
    {
        noGiftTip.SetActive(PushMessage.AllType(PushType.gift).Count == 0);
    }

    /// <summary>
    /// Bus and toggle listeners are added here and removed in OnDisable with the same delegates, so
    /// the view reacts only while enabled. All three toggles feed TabChanged.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowMessageViewMsg>(Show);
        AddListener<HideMessageView>(Hide);
        AddListener<UpdateMessageViewMsg>(UpdateItem);
        AddListener<InitMsgNum>(ShowNum);
        AddListener<UpdateBoxItemView>(UpdateBoxItem);
        commonTgl.onValueChanged.AddListener(TabChanged);
        consumeTgl.onValueChanged.AddListener(TabChanged);
        giftTgl.onValueChanged.AddListener(TabChanged);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowMessageViewMsg>(Show);
        RemoveListener<HideMessageView>(Hide);
        RemoveListener<UpdateMessageViewMsg>(UpdateItem);
        RemoveListener<InitMsgNum>(ShowNum);
        RemoveListener<UpdateBoxItemView>(UpdateBoxItem);
        commonTgl.onValueChanged.RemoveListener(TabChanged);
        consumeTgl.onValueChanged.RemoveListener(TabChanged);
        giftTgl.onValueChanged.RemoveListener(TabChanged);
    }
}
