using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CoreFramework;
using System;
using UnityEngine.Networking;
using CString;
using LitJson;
using LuaFramework;
using System.IO;
using Crypto;
#if UNITY_EDITOR
using UnityEditor;
#endif
// 1、 请求服务器版本信息
// 2、 对比本机与服务器的版本信息
// 3、 如果版本一致则继续加载游戏资源
// 4、 如果版本不一致则下载新版本安装包并安装

public class VersionManager : UIViewController
{
    public GameObject hotManager;
    public Image bg;
    public Canvas canvas;
    public CanvasScaler canvasScaler;


    string _versionFilePath;
    [HideInInspector]
    public static bool IsDebug = false;

    bool permissionGranted = false;

    private string serverVersion, downloadURL;

    protected override void Awake()
    {
        Debug.Log("versionmanager awake");
        base.Awake();
        SetSizeDelta(GameTool.UIScreen());
        //Debugger内有调用,必须设置在前,否则第一行log无法显示
        Debuger.EnableLog = IsDebug;
    }
    void SetSizeDelta(Vector2 screen)
    {
        this.GetComponent<RectTransform>().sizeDelta = screen;
        canvas.rectTransform().sizeDelta = screen;
        canvasScaler.referenceResolution = screen;
    }

    string versionFilePath
    {
        get
        {
            if (_versionFilePath.IsNullOrEmpty())
            {
                _versionFilePath = Application.persistentDataPath + "/vers/"; //压缩包存放目录
                _versionFilePath = Utils.currentActivity.GetStatic<string>("externalStorageDir") + "/norririaVersions/";
                Debuger.Log("externalStoragePath = " + _versionFilePath);
                if (!Directory.Exists(_versionFilePath))
                {
                    Directory.CreateDirectory(_versionFilePath);
                }
            }
            return _versionFilePath;
        }
        set
        {
            _versionFilePath = value;
        }
    }

    IEnumerator Start()
    {
        Debuger.LogFormat("VersionManager Start() {0}:{1}", Screen.width, Screen.height);
        yield return StartCoroutine(CheckAndroidPermission());
        InitApp();
        AddListener<ShowHotUpdateTextMsg>(OnShowHotUpdateMsg);
        AddListener<ShowHotUpdateProgressMsg>(OnShowHotUpdateProgressMsg);
        CheckVersion();
    }

    IEnumerator CheckAndroidPermission()
    {
        Debug.Log("Permission check");

        var sdkVersion = Utils.currentActivity.Call<int>("getSDKVersion");
        Debuger.Log("AndroidVersion:" + sdkVersion);
        if (sdkVersion < 23)
        {
            Debuger.Log("needn't check permission");
            yield break;
        }

        permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 0);
        Debug.Log("storagePermission:" + permissionGranted);
        if (!permissionGranted)
        {
            Debug.Log("进行app WRITE_EXTERNAL_STORAGE 授权");
            yield return StartCoroutine(LoopReqPermission(0));
        }

        permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 1);
        Debug.Log("ACCESS_COARSE_LOCATION:" + permissionGranted);
        if (!permissionGranted)
        {
            Debug.Log("进行app ACCESS_COARSE_LOCATION 授权");
            yield return StartCoroutine(LoopReqPermission(1));
        }
        permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 2);
        Debug.Log("ACCESS_FINE_LOCATION:" + permissionGranted);
        if (!permissionGranted)
        {
            Debug.Log("进行app ACCESS_FINE_LOCATION 授权");
            yield return StartCoroutine(LoopReqPermission(2));
        }

        permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 3);
        Debug.Log("statePermission:" + permissionGranted);
        if (!permissionGranted)
        {
            Debug.Log("进行app READ_PHONE_STATE 授权");
            yield return StartCoroutine(LoopReqPermission(3));
        }

        permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 5);
        Debug.Log("statePermission:" + permissionGranted);
        if (!permissionGranted)
        {
            Debug.Log("进行app READ_PHONE_STATE 授权");
            yield return StartCoroutine(LoopReqPermission(5));
        }
    }
    IEnumerator LoopReqPermission(int permissionIndex)
    {
        while (!permissionGranted)
        {
            Utils.currentActivity.Call("grantPermission", permissionIndex);
            yield return Utils.Yield.GetYieldForSeconds(1);
        }
    }

    #region 权限
    void permissionRequestCallback(string result)
    {
        Debuger.Log("permissionRequestCallback:" + result);
        if (result.Equals("PERMISSION_GRANTED"))
        {
            permissionGranted = true;
        }
    }

    #endregion
    void CheckVersion()
    { 
        Debuger.LogFormat("url:{0}", "http://203.0.113.10:9090/GetVar");
        detailTxt.gameObject.SetActive(true);
        downloadRoot.SetActive(false);
        downloadProgressBar.value = 0;
        StartCoroutine(GameTool.SendWebRequest("http://203.0.113.10:9090/GetVar", null, delegate (bool success, UnityWebRequest www)
        {
            if (success)
            {
                Debuger.Log(www.downloadHandler.text);
                JsonData json = JsonMapper.ToObject(www.downloadHandler.text);
                bool enable = false;
                bool.TryParse(json["serverEnable"].ToString(), out enable);
                if (!enable)
                {
                    string noticeStr = json["stopDesc"].ToString();
                    noticeStr = noticeStr.IsNullOrEmpty() ? "游戏正在维护中，点击关闭程序" : noticeStr;
                    EntryPromptManager.Instance.Show(noticeStr, () =>
                    {
                        Debuger.Log("检测到停服, 关闭程序");
                        Application.Quit();
                    });
                    return;
                }
                serverVersion = json["version"].ToString().Replace("\"", string.Empty);//"1.0.24"
                downloadURL = json["url"].ToString().Replace("\"", string.Empty);
                var localVersion = Gconfig.instance["version"].ToString();
                Debuger.LogFormat("serverVersion:{0} localVersion:{1} equal:{2}  url:{3}", serverVersion, localVersion, serverVersion.Equals(localVersion), downloadURL);
                if (GameTool.CheckVerNeedUpdate(localVersion, serverVersion))
                {
                    string noticeStr = json["desc"].ToString();
                    noticeStr = noticeStr.IsNullOrEmpty() ? "发现新版本，点击进行更新" : noticeStr;
                    Debuger.Log("FindUrl:" + CString.Utils.FindUrlInString(noticeStr));
                    //show notice
                    TMessage.Notify(new ShowTMPNoteViewMsg()
                    {
                        noticeStr = noticeStr,
                        onDone = () =>
                        {
                            //serverVersion有”.”, 转换成_
                            var versionName = serverVersion.Replace('.', '_');
                            versionName = string.Format("version{0}.apk", versionName);
                            var filename = versionFilePath + '/' + versionName;
                            var exist = File.Exists(filename);
                            Debuger.LogFormat("filename:{0} already exist:{1}", filename, exist);
                            if (exist)
                            {
                                Debuger.Log("已经存在文件，直接安装：" + filename);
                                Utils.currentActivity.Call("InstallNewVersion", versionName);
                            }
                            else
                            {
                                DownloadVersion(downloadURL, versionName);
                            }
                        }
                    });

                }
                else//版本一致, bundle下载和检测
                {
                    InitHotUpdate();
                }
                var resserver = json["resServerUrl"].ToString();
                Debug.LogFormat("resServerUrl:{0}",resserver) ;
                AppConst.resServerUrl = resserver;
                var serverUrl = json["gameServerUrl"].ToString();
                Debug.LogFormat("gameServerUrl:{0}", serverUrl);
                AppConst.gameServerUrl = serverUrl;
            }
            else
            {
                Debuger.LogFormat("webrequest error:{0}", www.error);
                EntryPromptManager.Instance.Show(CONST.TIP_NETWORKERROR, () =>
                {
                    CheckVersion();
                });
            }
        }));
    }

    void DownloadVersion(string url, string filename)
    {
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        string pathname = versionFilePath + '/' + filename;
        if (File.Exists(pathname))
        {
            Debuger.Log("Delete Exist version file");
            File.Delete(pathname);
        }
        Debuger.Log("Url:" + url);
        Debuger.Log("begin to Download, dest: " + pathname);
        detailTxt.gameObject.SetActive(false);
        downloadRoot.SetActive(true);
        downloadProgressBar.value = 0;
        downloading = true;
        progressTxt.text = "正在下载新版本   0%";
            StartCoroutine( GameTool.SendDownloadRequest(url, pathname, (UnityWebRequest uwr) => { 
        StartCoroutine(OutputProgress(uwr));
            },(bool success, UnityWebRequest uwr) =>
            {
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                downloading = false;
                Debuger.LogFormat("download error:{0}", uwr.error);
                EntryPromptManager.Instance.Show(CONST.TIP_NETWORKERROR, () =>
                {
                    DownloadVersion(url, filename);
                });
            }
            else
            {
                downloading = false;
                Debuger.LogFormat("Downloaded. filename:{0} pathname:{1}", filename, pathname);
                progressTxt.text = "下载完成";
                downloadProgressBar.value = 1;
                //show notice
                EntryPromptManager.Instance.Show("下载完成，点击确定进行安装！", () =>
                {
                    Debuger.Log("下载完成，准备安装：" + filename);
                   Utils.currentActivity.Call("InstallNewVersion", filename);
                });
            }
         
        }));
    }

    int FAIL_THRETHOLD = 5; //允许无变化的最大时间(秒)
    IEnumerator OutputProgress(UnityWebRequest req)
    {
        var lastProgress = 0f;
        int totalStopTime = 0; //累计无变化时间
        while (downloading)
        {
            Debuger.Log("Downloading : " + req.downloadProgress * 100 + "%");
            var progress = Mathf.Clamp01(req.downloadProgress);
            progressTxt.text = string.Format("正在下载新版本   {0:P0}", progress);
            downloadProgressBar.value = progress;
            if (req.downloadProgress > lastProgress)
            {
                totalStopTime = 0;
                lastProgress = req.downloadProgress;
            }
            else
            {
                totalStopTime++;
                Debuger.Log("download timeout:" + totalStopTime);
                if (totalStopTime >= FAIL_THRETHOLD && !EntryPromptManager.Instance.isShow)
                {
                    Debuger.Log("download failed, abort");
                    EntryPromptManager.Instance.Show("网络连接缓慢，请检查网络！", () =>
                    {
                        totalStopTime = 0;
                    });
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// 初始化热更新管理器
    /// </summary>
    void InitHotUpdate()
    {
        hotManager.SetActive(true);
    }
    /// <summary>
    /// 处理CMD消息
    /// </summary>
    /// <param name="msg"></param>
    void OnShowHotUpdateMsg(ShowHotUpdateTextMsg msg)
    {
        if (downloadRoot.activeInHierarchy)
        {
            downloadRoot.SetActive(false);
        }
        if (!detailTxt.gameObject.activeInHierarchy)
        {
            detailTxt.gameObject.SetActive(true);
        }
        detailTxt.text = string.Format("{0}", msg.content);
    }
    void OnShowHotUpdateProgressMsg(ShowHotUpdateProgressMsg msg)
    {
        if (!downloadRoot.activeInHierarchy)
        {
            downloadRoot.SetActive(true);
        }
        if (detailTxt.gameObject.activeInHierarchy)
        {
            detailTxt.gameObject.SetActive(false);
        }
        var progress = Mathf.Clamp01((float)msg.progress);
        progressTxt.text = string.Format("正在更新资源  {0:P0}", progress);
        fileSizeTxt.text = string.Format("{0}",UICache.totalFileSizeStr);
        downloadProgressBar.value = progress;
    }

    public Slider downloadProgressBar;
    public Text progressTxt;
    public Text detailTxt;
    public Text downloadSpeedTxt;
    public Text fileSizeTxt;
    public GameObject downloadRoot;
    private bool downloading;
    void Update()
    {
        if (downloadProgressBar.value > 0 && downloadProgressBar.value < 1)
        {
            downloadSpeedTxt.text = UICache.DownLoadSpeed;
        }

    }

    void InitApp()
    {
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        GameTool.SetScreenAutoRotation();
        downloadRoot.SetActive(true);
        detailTxt.gameObject.SetActive(true);
    }

    static Action eus;
}
