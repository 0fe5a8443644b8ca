/*
 * Wires a ShareSDK component's share, authorization and user-info callbacks to this object. It
 * also opens the share editor with a fixed title, link and icon for PlatformType.WeChat or
 * PlatformType.WeChatMoments. InitShareSdk must run first, because it stores the component both
 * share methods use and registers the handlers. A successful share asks the server, through the
 * account entity, to finish task 1, shows a toast and broadcasts HideShareMask. A successful
 * authorization leads straight back into the matching share method, and failures and cancellations
 * are only logged.
 */
using cn.sharesdk.unity3d;
using CoreFramework;
using KBEngine;
using System.Collections;
using UnityEngine;

public class ShareTool
{
    /// <summary>
    /// Created by Instance on first access and reused afterwards; the public constructor still
    /// allows separate instances, each with its own shareSDK.
    /// </summary>
    private static ShareTool _instance;

    /// <summary>
    /// Null until InitShareSdk assigns it, and both share methods dereference it, so they must not
    /// be called before initialisation.
    /// </summary>
    public ShareSDK shareSDK;

    public ShareTool()
    {
    }

    public static ShareTool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShareTool();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Handlers are registered before the editor opens so that the result of this very share
    /// reaches ShareResultHandler. For any other platform type the handlers are registered and
    /// nothing is opened.
    /// </summary>
    public void InitShareSdk(ShareSDK ssdk, PlatformType type)
    {
        Debuger.Log("初始化回调并请求授权");
        this.shareSDK = ssdk;
        this.shareSDK.shareHandler = new ShareSDK.EventHandler(this.ShareResultHandler);
        this.shareSDK.authHandler = new ShareSDK.EventHandler(this.AuthResultHandler);
        this.shareSDK.showUserHandler = new ShareSDK.EventHandler(this.GetUserInfoResultHandler);
        Debuger.Log("authorize success !");
        if (type == PlatformType.WeChat)
        {
            this.ShareToWechat();
        }
        else if (type == PlatformType.WeChatMoments)
        {
            this.ShareToWechatMoments();
        }
    }

    public void ShareToWechat()
    {
        Debuger.Log("点击分享微信好友");
        ShareContent shareContent = new ShareContent();
        shareContent.SetTitle("快下载游戏跟我一起玩吧！我在农场等着你哦");
        shareContent.SetUrl("https://download.example/norriria");
        shareContent.SetImageUrl("http://down.example:8080/uploads/norriria/ic_launcher.png");
        // The outcome is not returned here; it is reported later through shareHandler.
        this.shareSDK.ShowShareContentEditor(PlatformType.WeChat, shareContent);
    }

    public void ShareToWechatMoments()
    {
        Debuger.Log("点击分享微信朋友圈");
        ShareContent shareContent = new ShareContent();
        shareContent.SetTitle("快下载游戏跟我一起玩吧！我在农场等着你哦");
        shareContent.SetUrl("https://download.example/norriria");
        shareContent.SetImageUrl("http://down.example:8080/uploads/norriria/ic_launcher.png");
        this.shareSDK.ShowShareContentEditor(PlatformType.WeChatMoments, shareContent);
    }

    /// <summary>
    /// Only Success has side effects, and type is not checked, so a successful share on either
    /// target finishes the same task.
    /// </summary>
    private void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        Debuger.Log("进入分享回调reqID=" + reqID + state);
        if (state == ResponseState.Success)
        {
            Debuger.Log("share result :");
            Debuger.Log(MiniJSON.jsonEncode(result));
            // Sends the finish-task request with id 1 through the account's base entity; nothing
            // here waits for the server's answer.
            Account.baseCall.Task.reqFinishTask(1);

            UIViewSingleton<ToastManager>.Instance.Show("分享成功", TOAST_TYPE.landscape, false);

            TMessage.Notify<HideShareMask>(null, true);
            return;
        }
        if (state == ResponseState.Fail)
        {
            // A failed result carries error_code and error_msg; a missing key in a Hashtable reads
            // as null, so the log line is still built.
            Debuger.Log(string.Concat(new object[]
            {
                "fail! error code = ",
                result["error_code"],
                "; error msg = ",
                result["error_msg"]
            }));
            return;
        }
        if (state == ResponseState.Cancel)
        {
            Debuger.Log("cancel !");
            return;
        }
    }

    /// <summary>
    /// Success re-enters the share flow for the same target, so authorising either chat target ends
    /// in its share editor; other types stop here.
    /// </summary>
    private void AuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        Debuger.Log("进入授权回调" + state);
        if (state == ResponseState.Success)
        {
            Debuger.Log("authorize success !");
            if (type == PlatformType.WeChat)
            {
                this.ShareToWechat();
                return;
            }
            if (type == PlatformType.WeChatMoments)
            {
                this.ShareToWechatMoments();
                return;
            }
            return;
        }
        else
        {
            if (state == ResponseState.Fail)
            {
                Debuger.Log(string.Concat(new object[]
                {
                    "fail! error code = ",
                    result["error_code"],
                    "; error msg = ",
                    result["error_msg"]
                }));
                return;
            }
            if (state == ResponseState.Cancel)
            {
                Debuger.Log("cancel !");
                return;
            }
            return;
        }
    }

    /// <summary>
    /// Only logs; no game state depends on the user-info result.
    /// </summary>
    private void GetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            Debuger.Log("get user info result :");
            Debuger.Log(MiniJSON.jsonEncode(result));
            return;
        }
        else
        {
            if (state == ResponseState.Fail)
            {
                Debuger.Log(string.Concat(new object[]
                {
                    "fail! error code = ",
                    result["error_code"],
                    "; error msg = ",
                    result["error_msg"]
                }));
                return;
            }
            if (state == ResponseState.Cancel)
            {
                Debuger.Log("cancel !");
                return;
            }
            return;
        }
    }
}
