/*
 * A singleton that owns the device service components and a UI state cache. Init deactivates every
 * child, picks one RemoteServiceInterface and the UIStateCacheServiceBase on this object, and
 * initialises both. Deinit, ReInit and ReDeinit only forward to them, so Init must come first. The
 * static helpers below handle file paths, file sizes and file moves, and keep no state of their
 * own.
 */
using UnityEngine;
using CoreFramework;
using System.Linq;
using System.IO;
/// <summary>
/// hardware interface manager
/// store hards instace and routing cmd to the dest interface
/// </summary>
public class HardwareInterfaceManager : MonoSingleton<HardwareInterfaceManager>
{
    /// <summary>
    /// Filled in Start with every RemoteServiceInterface under this object, inactive ones included.
    /// It stays null if Init runs before Start.
    /// </summary>
    private RemoteServiceInterface[] _RomoteDeviceServiceArr;

    //开启的设备
    private RemoteServiceInterface _RemoteDeviceService;
    private UIStateCacheServiceBase _UIStateCacheService;

    void Start() {
        _RomoteDeviceServiceArr = GetComponentsInChildren<RemoteServiceInterface>(true);
    }

    // init this manager
    public void Init() {

        // Deactivates every direct child, which also disables their components.
        for (var i = 0; i < transform.childCount; i++) {
            var child = transform.GetChild(i);
            child.gameObject.SetActive(false);
        }

        // Every child was just deactivated, and GetComponentInChildren skips inactive objects by
        // default. So this finds a RemoteServiceInterface on this GameObject itself, and one must
        // be present.
        _RemoteDeviceService = GetComponentInChildren<RemoteServiceInterface>();
        _RemoteDeviceService.Init();

        // It must sit on the same GameObject as this manager.
        _UIStateCacheService = GetComponent<UIStateCacheServiceBase>();
        _UIStateCacheService.Init();

    }

    public void Deinit() {
        _RemoteDeviceService.Deinit();
        _UIStateCacheService.Deinit();
    }

    public void ReInit() {
        _RemoteDeviceService.ReInit();
    }

    public void ReDeinit() {
        _RemoteDeviceService.ReDeinit();
    }


    //切换设备
    public void SwitchHardware(string name) {

    }

    //发送请求
    public void Req_Command(MESSAGE_TYPE cmd, params object[] arr) {

    }

    /// <summary>
    /// 请求视频质量
    /// ws://127.0.0.1:8101/record_quality
    /// </summary>
    public void Req_Record_Quality() {

    }
    /// <summary>
    /// req resolution
    /// ws://127.0.0.1:8101/record_info?width=640&height=384
    ///  { 'width': 640, 'height': 384}
    /// </summary>
    public void Req_Record_Quality(int x, int y) {

    }


    public RemoteServiceInterface GetRemoteDeviceService() {
        return _RemoteDeviceService;
    }

    public UIStateCacheServiceBase GetUIStateCacheService() {
        return _UIStateCacheService;
    }

    public bool IsOnline() {
        return true;
    }

    public void SetOnline(bool b, bool showconnectview = true) {

    }

    #region help function
    /// <summary>
    /// Maps 0 to 1 and any other value to 0, so 5 gives 0.
    /// </summary>
    public static int getOppValue(int value) {
        if (value == 0) return 1;
        return 0;
    }

    /// <summary>
    /// A null path is logged but not returned early, so CreateDirectory then throws.
    /// </summary>
    public static void checkDir(string filePath) {
        if (filePath == null) {
            Debuger.LogError("checkDir() filePath == null!");
        }
        if (!Directory.Exists(filePath))
            Directory.CreateDirectory(filePath);
    }

    /// <summary>
    /// "a/b.txt" gives "txt". A name ending in a dot, such as "b.", or a name with no dot returns
    /// the whole name unchanged. Null or empty gives an empty string.
    /// </summary>
    public static string getExtensionName(string filename) {
        if (!string.IsNullOrEmpty(filename) && filename.Length > 0) {
            int dot = filename.LastIndexOf('.');
            if (dot > -1 && dot < filename.Length - 1) {
                return filename.Substring(dot + 1);
            }
        } else {
            return string.Empty;
        }
        return filename;
    }
    
    /// <summary>
    /// Backslashes become slashes first. "C:\dir\file.txt" becomes "C:/dir/file.txt", where the
    /// last slash is at 6 and the dot at 11, which gives "file". With no dot, the normalised whole
    /// path comes back.
    /// </summary>
    public static string getFileNameNoExFromPath(string filename) {
        if (filename != null && filename.Length > 0) {
            filename = filename.Replace("\\", "/");
            int last = filename.LastIndexOf('/');
            int dot = filename.LastIndexOf('.');
            if (dot > last && dot < filename.Length) {
                return filename.Substring(last + 1, dot - last - 1);
            }
        }
        return filename;
    }

    /// <summary>
    /// Cuts at the last dot only, so "a/b.tar.gz" gives "a/b.tar". With no dot the name is
    /// unchanged.
    /// </summary>
    public static string getFileNameNoEx(string filename) {
        if (filename != null && filename.Length > 0) {
            int dot = filename.LastIndexOf('.');
            if (dot > -1 && dot < filename.Length) {
                return filename.Substring(0, dot);
            }
        }
        return filename;
    }


    /// <summary>
    /// Bytes to megabytes, rounded to two decimals: 1,572,864 gives "1.5M" and 5,242,880 gives
    /// "5M".
    /// </summary>
    public static string getFileSizeInByte2M(long size) {
        string result = string.Empty;
        float newSize = 0;

        newSize = size / 1024f / 1024f;
        newSize = Mathf.Round(newSize * 100) / 100;
        result = newSize + "M";
        return result;
    }

    /// <summary>
    /// Divides by 1024 only once, so the input is in megabytes: 1536 gives "1.5GB".
    /// </summary>
    public static string getFileSizeInM2G(long size) {
        string result = string.Empty;
        float newSize = 0;

        newSize = (float)(size / 1024.0);
        newSize = Mathf.Round(newSize * 100) / 100;
        result = newSize + "GB";
        return result;
    }

    /// <summary>
    /// Bytes to gigabytes, rounded to two decimals: 1,073,741,824 gives "1G".
    /// </summary>
    public static string FormatFileSize(long size) {

        string result = string.Empty;
        float newSize = 0;

        newSize = size / 1024f / 1024f / 1024f;
        newSize = Mathf.Round(newSize * 100) / 100;
        result = newSize + "G";
        return result;
    }

    /// <summary>
    /// Moves the file rather than copying it, so the source is gone on success. It returns false
    /// when the source is missing or the move throws.
    /// </summary>
    public static bool copyFile(string from, string to) {

        if (!File.Exists(from)) {
            Debuger.LogError(from + " can't find!");
            return false;
        }

        // An existing destination is overwritten by a copy and the source then deleted, because
        // File.Move will not overwrite. The destination folder is created if needed.
        FileInfo fileInfo = new FileInfo(to);

        if (!fileInfo.Directory.Exists)
            fileInfo.Directory.Create();

        try {
            if (fileInfo.Exists) {
                File.Copy(from, to, true);
                File.Delete(from);
            } else {
                File.Move(from, to);
            }
        } catch (System.Exception e) {
            Debug.LogException(e);
            return false;
        }

        return true;
    }

    #endregion
}
