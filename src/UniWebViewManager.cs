/*
 * Shows a UniWebView page for authorization when a ShowWebviewAuthMsg arrives and hides it on
 * HideWebviewAuthMsg, listening only while the component is enabled. Showing switches the screen
 * to portrait, loads the configured getTokenUrl and starts ParsePreToken, which polls the page
 * every 0.3 seconds for a code query parameter through a JavaScript helper injected once the page
 * reports status 200. A found code or the view's close request sends HideWebviewAuthMsg, which
 * stops loading, stops every coroutine, returns to landscape and hides the view. _webViewReady
 * records whether a page finished loading so Stop is called only then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CoreFramework;

public class UniWebViewManager : UIViewController
{
    public UniWebView _webView;            //主页面
    public GameObject mask;                 //全屏透明背景

    //-------wechat loading
    private bool _webViewReady;
    private bool runJS;
    private bool parsePreTokenSuccess;

    protected override void Start()
    {
        base.Start();
        this.InitUniWebView();
    }


    private void InitUniWebView()
    {
        Debuger.Log("InitUniWebView");
        _webViewReady = false;
        // Handlers are attached once in Start; each successful load injects GetQueryString again,
        // which reads one parameter from window.location.search.
        _webView.OnPageFinished += (view, statusCode, url) =>
        {
            Debuger.LogFormat("uniwebview OnLoadComplete, statusCode:{0} url:{1}", statusCode, url);
            if (statusCode == 200)
            {
                _webViewReady = true;
                _webView.AddJavaScript("function GetQueryString(name){var reg = new RegExp(\"(^|&)\"+ name +\"=([^&]*)(&|$)\");var r = window.location.search.substr(1).match(reg);if(r!=null)return unescape(r[2]); return null;}", null);
            }
            else
            {
                Debuger.LogError("webView OnLoadComplete() failed: " + statusCode);
            }
        };

        _webView.OnShouldClose += view =>
        {
            _webViewReady = false;
            TMessage.Notify<HideWebviewAuthMsg>(null, true);
            // Returning false keeps UniWebView from closing itself; the hide message closes the
            // view instead.
            return false;
        };
    }

    private void _webView_OnReceivedKeyCode(UniWebView webView, int keyCode)
    {
        Debuger.LogFormat("_webView_OnReceivedKeyCode:{0}", keyCode);
    }

    private void ShowAuthWebView(ShowWebviewAuthMsg msg)
    {
        Debuger.Log("showAuthWebViewMsg!");

        GameTool.SetScreenPortrait();

        this.Show();

        string url = Gconfig.instance["getTokenUrl"].ToString();
        Debuger.Log("getTokenUrl:" + url);
        _webView.Load(url);

        this.StartCoroutine(ParsePreToken());
    }



    IEnumerator ShowPayload()
    {
        Debuger.Log("loading 000");
        // Same load sequence as ShowAuthWebView, with a mask that is lifted after one second.
        TMessage.Notify<ShowMaskMsg>(null, true);

        GameTool.SetScreenPortrait();
        this.Show();

        string getTokenUrl = Gconfig.instance["getTokenUrl"].ToString();
        Debuger.Log("getTokenUrl:" + getTokenUrl);
        _webView.Load(getTokenUrl);
        StartCoroutine(ParsePreToken());

        yield return Utils.Yield.GetYieldForSeconds(1f);
        Debuger.Log("loading 111");
        TMessage.Notify<HideMaskMsg>(null, true);
        TMessage.Notify<HideComunicationSpinMsg>(null, true);
    }

    IEnumerator ParsePreToken()
    {
        // Reset on each run; the flag is checked before each wait, so polling ends on the pass
        // after the callback sets it.
        parsePreTokenSuccess = false;
        while (true)
        {
            if (parsePreTokenSuccess)
            {
                break;
            }
            yield return Utils.Yield.GetYieldForSeconds(0.3f);
            _webView.EvaluateJavaScript("GetQueryString(\"code\")", payload =>
            {
                // Empty results or results containing "null", as the helper gives when the
                // parameter is absent, are ignored and polling goes on.
                if (!payload.data.IsNullOrEmpty() && !payload.data.Contains("null"))
                {
                    Debuger.LogFormat("ParsePreToken Sucess!  preToken:{0} time:{1}", payload.data, Time.time);
                    parsePreTokenSuccess = true;
                    // Hiding stops all coroutines, which also ends this loop.
                    TMessage.Notify<HideWebviewAuthMsg>(null, true);
                }
            });

        }
    }

    private void HideAuthWebView(HideWebviewAuthMsg msg)
    {
        // Stop is called only after a page has loaded with status 200.
        if (this._webViewReady)
        {
            _webView.Stop();
        }
        this.StopAllCoroutines();
        GameTool.SetScreenLandScape();
        this.Hide();
    }

    protected override void OnEnable()
    {
        // OnDisable removes these same handlers, so messages reach this view only while it is
        // enabled.
        TMessage.AddListener<ShowWebviewAuthMsg>(this.ShowAuthWebView);
        TMessage.AddListener<HideWebviewAuthMsg>(this.HideAuthWebView);
    }

    protected override void OnDisable()
    {
        TMessage.RemoveListener<ShowWebviewAuthMsg>(this.ShowAuthWebView);
        TMessage.RemoveListener<HideWebviewAuthMsg>(this.HideAuthWebView);
    }
}
