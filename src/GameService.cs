/*
 * A network service singleton that handles losing and regaining the game server connection. Awake
 * stores the instance and subscribes to the KBEngine disconnect and connection-state events, and
 * OnEnable subscribes to kicks. On a disconnect that was not a kick, it shows a spinner and
 * repeatedly fires reloginBaseapp. A successful connection-state event stops the retries, and
 * running out of retries shows a prompt that leads back to the farm or to login. The autoRelogin
 * flag makes connection-state events count only while a relogin is running.
 */
using UnityEngine;
using System;
using CoreFramework;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using LuaFramework;
using KBEngine;

public class GameService : NetService {

    public static GameService instance;
    public GameState _state;
    public Dictionary<int, string> landTypeNameMap;
    /// <summary>
    /// Maps land type ids 101 to 104 to their display names.
    /// </summary>
    public GameService()
    {
        landTypeNameMap = new Dictionary<int, string>()
        {
            {101, "黄土地" },
            {102, "红土地" },
            {103, "银土地" },
            {104, "金土地" }
        };
    }

    /// <summary>
    /// Sets the static instance that state and the other static accessors rely on, so it must run
    /// before they are used.
    /// </summary>
    void Awake()
    {
        Debuger.LogFormat("GameService Awake !!!!!!");
        instance = this;
        DOTween.Init(recycleAllByDefault: true);
        KBEngine.Event.registerOut("onDisconnected", this, "onDisconnected");
        KBEngine.Event.registerOut("onConnectionState", this, "onConnectionState");

    }

    private void OnNewMessage(string msg)
    {
    }

    bool needCheckHeartbeat;
    bool isCheckingHeartbeat;
    public int offlineCount;

    private bool autoRelogin;
    private IEnumerator autoReloginCoroutine;
    /// <summary>
    /// UICache.isKicked is set by OnKicked, so a server kick never starts an auto relogin.
    /// </summary>
    public void onDisconnected()
    {
        Debuger.Log("断线啦！");
        if (!UICache.isKicked)
        {
            Debuger.Log("自动重连开始");

            TMessage.Notify<ShowComunicationSpinMsg>(null);
            if (autoReloginCoroutine != null)
            {
                StopCoroutine(autoReloginCoroutine);
            }

            // Each try fires reloginBaseapp. The 1.5 and count: 8 arguments set the spacing and
            // number of tries. The second callback is the failure path: it clears autoRelogin,
            // hides the spinner and shows a prompt.
            autoReloginCoroutine = GameTool.DeadLoop(1.5f, () =>
            {
                Debuger.Log("尝试自动重连");
                KBEngine.Event.fireIn("reloginBaseapp");

            }, () =>
            {
                autoRelogin = false;
                TMessage.Notify<HideComunicationSpinMsg>(null);
                // While the AR view is open, the prompt is portrait and only closes the AR
                // capture. Otherwise it is landscape and sends the player back to login.
                if (ARView.isShowing)
                {
                    MonoSingleton<PromptManager>.Instance.Show("网络连接失败，点击返回农场", () =>
                    {
                        TMessage.Notify<HideARCaptureMsg>(null);

                    }, null, -1, PROMPT_TYPE.portrait);

                }
                else
                {
                    MonoSingleton<PromptManager>.Instance.Show("自动重连失败，请重新登陆！", () =>
                    {

                        GameTool.GameQuitInitDateToLoginView();
                    },
                    null, -1, PROMPT_TYPE.landscape);
                }
                Debuger.Log("自动重连结束");
            }, LoopCount: 8);
            StartCoroutine(autoReloginCoroutine);

            // Set after the coroutine starts, so onConnectionState reacts from here on.
            autoRelogin = true;
        }
    }

    /// <summary>
    /// Ignored unless a relogin is running. A false result does nothing, so retries continue until
    /// they succeed or run out. autoRelogin is not cleared on success.
    /// </summary>
    public void onConnectionState(bool succ)
    {
        if (!autoRelogin)
            return;
        Debug.Log("OnConnectionState:" + succ);
        if (succ)
        {
            Debuger.Log("重连成功!");
            ComposePetView.isComposePet = true;
            if (autoReloginCoroutine != null)
            {
                StopCoroutine(autoReloginCoroutine);
            }
            TMessage.Notify<HideComunicationSpinMsg>(null);
        }

    }

    public static Data data {
        get {
            return AppFacade.Instance.GetManager<LuaFramework.ResourceManager>("ResourceManager")._data;
        }
    }



    /// <summary>
    /// Created on first access and stored on the instance, so it lives as long as that instance
    /// does.
    /// </summary>
    public static GameState state
    {
        get
        {
            if (instance._state == null)
            {
                instance._state = new GameState();
            }
            return instance._state;
        }
    }

    /// <summary>
    /// Returns the Value of the first product in productDescList whose type is seed.
    /// </summary>
    public int seedPrice {
        get {
            return GameService.data.productDescList.Find((goods) => {
                if (goods.productType == ProductType.seed) {
                    return true;
                }
                return false;
            }).Value;
        }
    }

    /// <summary>
    /// Sets the kicked flag first so the disconnect that follows does not start a relogin. The
    /// message text comes from ServerErrorDescrs by failure code. While the AR view is open no
    /// prompt is shown, but the flag is still set.
    /// </summary>
    public void OnKicked(UInt16 faileCode)
    {
        UICache.isKicked = true;
        if (!ARView.isShowing)
        {
            string kikedMsg = ServerErrorDescrs.serverErrs[faileCode].descr;
            MonoSingleton<PromptManager>.Instance.Show(kikedMsg, () =>
            {
                GameTool.GameQuitInitDateToLoginView();
            },
            null, -1, PROMPT_TYPE.landscape);
        }
    }

    void OnEnable()
    {
        Debuger.LogFormat("GameService Onenable");
        KBEngine.Event.registerOut("onKicked", this, "OnKicked");
    }
}
