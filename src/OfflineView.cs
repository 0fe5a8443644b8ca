/*
 * Shows a connection-lost dialog in response to ShowOfflineMsg. It clears the communication
 * spinner and any enlarge drag in progress, then binds the confirm button to either a reconnect or
 * a return-to-login action. Reconnecting fires a KBEngine event, and a later ReloginBaseSuccessMsg
 * hides the spinner and the view.
 */
using UnityEngine;
using IxteVik;
using UnityEngine.UI;
using CoreFramework;

public class OfflineView : UIViewController
{
    public Button confirmBtn;
    public Text detailText;

    public void Show(ShowOfflineMsg msg)
    {
        Debuger.Log("showOfflineView");
        TMessage.Notify<HideComunicationSpinMsg>(null, true);
        if (SpriteClickListener.isDrag)
        {
            TMessage.Notify<EnlargeEndDragMsg>(null, true);
        }
        // Clears earlier handlers so that repeated messages leave exactly one action bound to the
        // button.
        RemoveButtonAllListeners(confirmBtn);
        if (msg.jumpToLogin)
        {
            AddButtonListener(confirmBtn, OnJumpToLoginClick);
        }
        else
        {
            AddButtonListener(confirmBtn, OnReconnectClick);
        }
        // Sets the text to "auto reconnect failed, please reconnect" on a failed relogin, or to
        // "network error, please reconnect" otherwise.
        if (msg.reloginFailed)
        {
            detailText.text = "自动重连失败，请重新连接";
        }
        else
        {
            detailText.text = "网络异常，请重新连接！";
        }

        Show();
    }

    private void OnReconnectClick()
    {
        // Asks KBEngine to relogin to the base app; the result arrives later as
        // ReloginBaseSuccessMsg.
        KBEngine.Event.fireIn("reloginBaseapp");
        Hide();
    }
    
    private void OnReloginBaseSuccessMsg(ReloginBaseSuccessMsg msg)
    {
        Debug.Log(1234);
        TMessage.Notify<HideComunicationSpinMsg>(null, true);
        Hide();
    }

    private void OnJumpToLoginClick()
    {
        Hide();
        // Resets the offline counter before the game state is reset and the login view opens.
        GameService.instance.offlineCount = 0;
        GameTool.GameQuitInitDateToLoginView();
    }

    protected override void OnEnable()
    {
        Debuger.Log("addOfflineMsg");
        this.AddListener<ShowOfflineMsg>(Show);
        this.AddListener<ReloginBaseSuccessMsg>(OnReloginBaseSuccessMsg);
    }

    protected override void OnDisable()
    {
        Debuger.Log("removeOfflineMsg");
        this.RemoveListener<ShowOfflineMsg>(Show);
        this.RemoveListener<ReloginBaseSuccessMsg>(OnReloginBaseSuccessMsg);
    }
    
}
