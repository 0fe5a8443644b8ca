/*
 * Acts as the app-wide singleton that links Unity to the Android activity, the game server and the
 * UI. While enabled it listens for two message-bus events: a game-init message downloads notices
 * and decides whether they are newer than the stored ones, and toast messages are shown with
 * alternating delays. Each frame it polls Escape and runs handlers from a back stack, or shows a
 * quit prompt when the stack is empty. On focus changes it reads a jump state stored on the
 * Android activity to resume the map or an AR capture, and it clears that state when focus is
 * lost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using CoreFramework;

public class AppMain : MonoSingleton<AppMain>
{
    public GameService gameService;
    private PushCache pushCache;

    /// <summary>
    /// Back handlers run last-in first-out: the most recently pushed one handles the next accepted
    /// Escape press and is removed, so each runs at most once.
    /// </summary>
    private Stack<Action> _OnBackStack = new Stack<Action>();
    private CrudeElapsedTimer _KeyTimer = new CrudeElapsedTimer(0.5f);

    /// <summary>
    /// Flipped before every toast message, so consecutive messages alternate between immediate and
    /// one-second-delayed display; it starts true, so the first message is immediate.
    /// </summary>
    bool isSendTwo = true;
    private int result;

    //初始化
    private void Awake()
    {
        Debuger.LogFormat("AppMain Awake, yoho! current scene: {0}", SceneManager.GetActiveScene().name);
    }

    //游戏初始化检查是否有新推送
    private void GameInit(GameInitMsg msg)
    {
        // The request runs as a coroutine; on failure only the error is logged and
        // NoticeModel.IsDif keeps its previous value.
        StartCoroutine(GameTool.SendWebRequest("http://203.0.113.10:9090/notice/GetNotice", null,
        (bool b, UnityEngine.Networking.UnityWebRequest www) =>
        {
            if (b)
            {
                Debuger.Log(www.downloadHandler.text);//json字符串形式
                UICache.NoticeIfon = www.downloadHandler.text;                          //推送信息的json字符串

                GameService.data.pushCache = new PushCache();
                GameService.data.pushCache.Init();
                // The stored notices are replaced and flagged as different when the cache is empty
                // or its largest key is older than the newest downloaded timestamp; e.g. cache max
                // 100 and newest notice 120 replace it, while 120 against 120 leaves IsDif false.
                if (GameService.data.pushCache.dic_Read.Count == 0)                   //如果仅存文件为空
                {
                    NoticeModel.IsDif = true;
                    GameService.data.pushCache.ResetDic(www.downloadHandler.text);      //使用最新请求的新推送
                }
                else if (GameService.data.pushCache.GetDicMaxKey() < GetLatestNoticeTimeStamp(UICache.NoticeIfon))//如果推送时间大于记录时间表则替换
                {
                    NoticeModel.IsDif = true;
                    GameService.data.pushCache.ResetDic(www.downloadHandler.text);
                }
                else
                {
                    NoticeModel.IsDif = false;
                }
            }
            else
            {
                Debuger.Log(www.error);
            }
        }));

    }

    //获取最新推送时间
    private int GetLatestNoticeTimeStamp(string str)
    {
        Debuger.Log(str);
        // Starting at 0 means an empty notice array returns 0 and non-positive timestamps never
        // win; e.g. timestamps 5, 12, 9 give 12.
        int latestTime = 0;
        JsonData json = JsonMapper.ToObject(str);
        foreach (JsonData j in json["notice"])
        {
            // int.Parse throws if a timestamp is not an integer within int range.
            if (latestTime < int.Parse(j["timestamp"].ToString()))
            {
                latestTime = int.Parse(j["timestamp"].ToString());
            }
        }
        return latestTime;

    }

    //安卓返回状态码
    private void AndroidSendUnityToPay(string code)
    {

        // Only a code equal to the success text is silent; any other code is shown to the user as
        // a toast and the pay panel is hidden.
        if (code == ("成功"))
        {
        }
        else
        {            //提示错误信息
            CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(code, TOAST_TYPE.landscape, false);
            CoreFramework.TMessage.Notify<HidePayPanelMsg>(null, true);
        }


    }

    //捕捉模式
    private void OnsendMessage(OnSendMessage_Msg msg)
    {
        // A null message returns before isSendTwo is flipped, so the alternation is unaffected.
        if (msg == null)
        {
            return;
        }
        isSendTwo = !isSendTwo;
        StartCoroutine(ShowMessage(msg.message, isSendTwo));
    }

    //吐司信息
    private IEnumerator ShowMessage(string message, bool send)
    {
        if (send)
        {
            yield return new WaitForSeconds(1f);
        }
        CoreFramework.UIViewSingleton<ToastManager>.Instance.Show(message, TOAST_TYPE.landscape, send);
    }

    void Update()
    {
        // Check for local Android exit button tap.
        _KeyTimer.Advance(Time.deltaTime);
        // GetKey is true on every frame the key is held, so the timer check and the Reset after
        // OnBack are what space out repeated OnBack calls.
        if (Input.GetKey(KeyCode.Escape) && _KeyTimer.TimeOutCount > 0)
        {
            OnBack();
            _KeyTimer.Reset();
        }

    }

    public void PushOnBack(Action action)
    {
        _OnBackStack.Push(action);
    }

    protected void OnBack()
    {
        if (_OnBackStack.Count > 0)
        {
            Action action = _OnBackStack.Pop();
            if (action != null)
            {
                action();
            }
            return;
        }

        // With no handler left, back asks for confirmation; only the confirm callback quits, and
        // the other does nothing.
        MonoSingleton<PromptManager>.Instance.Show("是否退出游戏？", () =>
        {
            Application.Quit();
        }, () =>
        {
        }, -1f, PROMPT_TYPE.landscape, 60, TextAnchor.MiddleCenter);
    }

    public void ClearOnBackStack()
    {
        _OnBackStack.Clear();
    }


    static public JumpState jumpState
    {
        // Reads the activity's static int on every access and casts it to JumpState, so each use
        // sees the value currently set on the Java side.
        get { return (JumpState)Utils.currentActivity.GetStatic<int>("jumpState"); }
    }

    void ReadyBackToCapture()
    {
    }

    //唤醒状态
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Debuger.LogFormat("backToUnity! OnApplicationFocus:{0} jumpState:{1} Time:{2}", focus, jumpState, Time.time);
            if (jumpState == JumpState.back)
            {
                TMessage.Notify<HideARCaptureMsg>(null, false);
                Debuger.Log("NotifyHideARCaptureMsg:" + Time.time);
                GameTool.SetScreenLandScape();
                KBEngine.Account.baseCall.Pet.reqAllPetInfo(0);
                // musicOn defaults to 1, so music plays when the preference was never saved; a
                // value of 0 or less keeps it silent.
                if (PlayerPrefs.GetFloat("musicOn", 1) > 0)
                {
                    Audio.PlayBGM("backroundAudio1");
                }
                CameraManager.IsEnterAR = false;
            }
            else if (jumpState == JumpState.waitingForCapture)
            {
                Debuger.Log("waitingForCapture");
                Utils.currentActivity.Call("showSystemTime", "OnApplicationFocus");
                if (PlayerPrefs.GetFloat("musicOn", 1) > 0)
                {
                    Audio.PlayBGM("backroundAudio2");
                }
                CameraManager.IsEnterAR = true;

                //如果有最近目的地
                string nearestPosStr = Utils.currentActivity.GetStatic<string>("nearestPosStr");
                int type = 0;

                //不是公共的 私任何用户到达时都可以捕捉
                if (StringExtension.IsNullOrEmpty(nearestPosStr))
                {
                    ARSpotInfo arSpotInfo = null;
                    if (KBEngine.Pet.GetPetsCount(UICache.petSelfInfo.PetXYZList) > 0)
                    {
                        type = KBEngine.Pet.GetRandomPetType(UICache.petSelfInfo.PetXYZList);
                        Debuger.LogFormat("抓捕私有!  type:{0}", type);
                        arSpotInfo = new ARSpotInfo(nearestPosStr, type);
                    }

                    Debuger.LogFormat("Spot null:{0}   HideAndShow: {1}",
                     arSpotInfo == null, Time.time);
                    // The capture view is hidden and then shown with the new spot, and the return
                    // skips the public-capture request below.
                    TMessage.Notify<HideARCaptureMsg>(null, false);
                    TMessage.Notify<ShowARCaptureMsg>(new ShowARCaptureMsg
                    {
                        spot = arSpotInfo
                    }, false);
                    return;
                }

                //返回公共精灵信息  公共捕捉按到达后拉取一次信息
                UICache.reqMapPetType = ReqMapPetType.ToOpenCapture;
                string cityName = Utils.currentActivity.GetStatic<string>("currCityName");

                //如果车有市字  则去掉
                cityName = cityName.Replace("市", string.Empty);
                Debuger.Log("currCityName:" + cityName);
                KBEngine.Account.baseCall.Pet.reqPetMapInfo(cityName);
            }
            else if (jumpState == JumpState.none)
            {
                Debuger.Log("jumpState is 0.  no action!!!");
            }
        }
        else
        {
            // Losing focus resets the activity's jumpState to none, so a later return with no new
            // value from the Java side takes no action.
            Utils.currentActivity.SetStatic("jumpState", (int)JumpState.none);
        }
    }

    void OnEnable()
    {
        // Listeners are added here and removed in OnDisable in matching pairs, so game-init and
        // toast messages are handled only while this component is enabled.
        TMessage.AddListener<OnSendMessage_Msg>(OnsendMessage);
        TMessage.AddListener<GameInitMsg>(GameInit);
    }

    void OnDisable()
    {
        TMessage.RemoveListener<OnSendMessage_Msg>(OnsendMessage);
        TMessage.RemoveListener<GameInitMsg>(GameInit);
    }

    void OnApplicationQuit()
    {
        Debuger.Log("OnApplicationQuit");
        KBEngine.Event.fireIn("logout");
        PlayerPrefs.Save();
    }
}
