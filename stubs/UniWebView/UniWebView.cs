// Stand-in for the UniWebView plugin (a native web view): the members UniWebViewManager calls. Load fetches the page
// over HTTP (through StandInSettings.MapUrl) and reports OnPageFinished; there is no JavaScript engine, so scripts are
// logged and answer with an empty result.
using System;
using System.Net.Http;
using UnityEngine;

public class UniWebViewNativeResultPayload
{
    public string resultCode;
    public string data;
}

public class UniWebView : MonoBehaviour
{
    public event Action<UniWebView, int, string> OnPageFinished;
    public event Func<UniWebView, bool> OnShouldClose;

    public void Load(string url)
    {
        int status;
        try { using (var http = new HttpClient()) status = (int)http.GetAsync(StandInSettings.MapUrl(url)).Result.StatusCode; }
        catch (Exception e) { Debug.LogError("UniWebView: " + url + " failed: " + e.Message); return; }
        OnPageFinished?.Invoke(this, status, url);
    }

    public void Stop() { }

    public void AddJavaScript(string jsString, Action<UniWebViewNativeResultPayload> completionHandler) => Run(jsString, completionHandler);

    public void EvaluateJavaScript(string jsString, Action<UniWebViewNativeResultPayload> completionHandler) => Run(jsString, completionHandler);

    void Run(string js, Action<UniWebViewNativeResultPayload> handler)
    {
        Debug.Log("UniWebView: script not run (no JavaScript engine): " + js);
        handler?.Invoke(new UniWebViewNativeResultPayload { resultCode = "0", data = "" });
    }
}
