/// <summary>
/// Caches camera UI state in memory: capture and record modes, their timer values, the filter, the
/// gravity and direction flags, and streaming settings loaded from PlayerPrefs in Init. The setters
/// keep recording and counted capture mutually exclusive. CheckIsRecordingOrCountCapture lets
/// callers refuse an action while either one is active. Only the streaming settings are read from
/// storage; everything else lasts only as long as the instance.
/// </summary>
public class UIStateCacheServiceBase: ServiceBase
{
    public enum ENUM_CAPTURE_MODE
    {
        /// <summary>
        /// CMT_NULL marks that no mode is chosen; the other values number implicitly from 0, so
        /// CMT_TIMER is 0, CMT_AUTO is 1 and CMT_NOTION is 2.
        /// </summary>
        CMT_NULL = -1,
        CMT_TIMER,
        CMT_AUTO,
        CMT_NOTION,
    }

    public enum ENUM_RECORD_MODE
    {
        RMT_NULL = -1,
        RMT_TIMER = 0,
        RMT_LOOP = 1,
        RMT_LAPSE = 2,
        RMT_SLOW = 3,
    }

    private bool _UseGravity;
    private bool _CamDirDown;
    
    /// <summary>
    /// Both modes start at their NULL value (-1), and Init does not reset them, so they keep the
    /// last value set until changed.
    /// </summary>
    private ENUM_CAPTURE_MODE _CurrentCaptureMode = ENUM_CAPTURE_MODE.CMT_NULL;
    private ENUM_RECORD_MODE _CurrentRecordMode = ENUM_RECORD_MODE.RMT_NULL;

    /// <summary>
    /// Timer values accept any int without range checks and default to 0.
    /// </summary>
    private int _TimerCapture;
    private int _TimerContinuous;
    private int _AutoCapture;       //자동촬영 시간

    private int _TimerRecord;       //타이머 녹화 타이머
    private int _LoopRecord;        //루프 녹화 타이머
    private int _LapseRecord;       //타임랩스 녹화 타이머
    private int _SlowRecord;        //슬로우 모션 녹화 타이머

    private string _CurrentFilter = string.Empty;
    
    private bool isLastExitVR;

    public string _RTSPURL;
    public string _FPS;
    public string _Bitrate;
    
    public bool _IsRecording;
    public bool _IsCountCapture;

    /// <summary>
    /// Gravity and direction flags reset to false on every Init; streaming settings fall back to an
    /// empty URL, "30" and "600000" when their keys were never saved, and they stay strings.
    /// </summary>
    public override void Init()
    {
        _UseGravity = false;
        _CamDirDown = false;
        _RTSPURL = UnityEngine.PlayerPrefs.GetString("RTSPUrl", string.Empty);
        _FPS = UnityEngine.PlayerPrefs.GetString("FPS", "30");
        _Bitrate = UnityEngine.PlayerPrefs.GetString("Bitrate", "600000");   
    }

    public override void Deinit()
    {
    }

    /// <summary>
    /// Chooses a localized message by flag, checking recording first, so when both flags are set
    /// the recording message wins.
    /// </summary>
    public void showOptionsNotPermittedView()
    {
        Debuger.LogError("afafasf");
        string strMsg = string.Empty;
        if (_IsRecording == true)
        {
            strMsg = Singleton<LocalizationConfig>.Instance.GetStringByName("recording_not_allow_doing_anything");
        }
        else if (_IsCountCapture == true)
        {
            strMsg = Singleton<LocalizationConfig>.Instance.GetStringByName("capturing_not_allow_doing_anything");
        }
    }

    /// <summary>
    /// Returns true if either flag is set, calling showOptionsNotPermittedView first; otherwise
    /// returns false with no side effect.
    /// </summary>
    public bool CheckIsRecordingOrCountCapture()
    {
        if ((_IsCountCapture == true) || (_IsRecording == true))
        {
            showOptionsNotPermittedView();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Setting count capture always clears recording, and SetRecording(false) likewise clears both
    /// flags, so these setters never leave both true; writing the public fields directly bypasses
    /// this.
    /// </summary>
    public void SetCountCapture(bool isCountCapture)
    {
        _IsCountCapture = isCountCapture;
        _IsRecording = false;
    }

    public bool GetCountCapture()
    {
        return _IsCountCapture;
    }

    public void SetRecording(bool isRecording)
    {
        _IsRecording = isRecording;
        _IsCountCapture = false;
    }

    public bool GetRecording()
    {
        return _IsRecording;
    }
    
    public void SetUseGravity(bool b)
    {
        _UseGravity = b;
    }

    public bool GetUseGravity()
    {
        return _UseGravity;
    }

    public void SetCamDirDown(bool b)
    {
        _CamDirDown = b;
    }

    public bool GetCamDirDown()
    {
        return _CamDirDown;
    }

    public void SetCurrentCaptureMode(ENUM_CAPTURE_MODE m)
    {
        _CurrentCaptureMode = m;
    }

    public ENUM_CAPTURE_MODE GetCurrentCaptureMode()
    {
        return _CurrentCaptureMode;
    }
    
    public void SetCurrentRecordMode(ENUM_RECORD_MODE m)
    {
        _CurrentRecordMode = m;
    }

    public ENUM_RECORD_MODE GetCurrentRecordMode()
    {
        return _CurrentRecordMode;
    }
    
    public void SetTimeCapture(int v)
    {
        _TimerCapture = v;
    }
    
    public int GetTimeCapture()
    {
        return _TimerCapture;
    }

    public void SetTimeCon(int v)
    {
        _TimerContinuous = v;
    }

    public int GetTimeCon()
    {
        return _TimerContinuous;
    }

    public void SetAutoCapture(int v)
    {
        _AutoCapture = v;
    }

    public int GetAutoCapture()
    {
        return _AutoCapture;
    }
    
    public void SetTimeRecode(int v)
    {
        _TimerRecord = v;
    }
    
    public int GetTimeRecode()
    {
        return _TimerRecord;
    }
    
    public void SetLoopRecord(int v)
    {
        _LoopRecord = v;
    }
    
    public int GetLoopRecord()
    {
        return _LoopRecord;
    }
    
    public void SetLapseRecord(int v)
    {
        _LapseRecord = v;
    }

    public int GetLaspeRecord()
    {
        return _LapseRecord;
    }
    
    public void SetSlowRecord(int v)
    {
        _SlowRecord = v;
    }

    public int GetSlowRecord()
    {
        return _SlowRecord;
    }

    public void SetCameraFilter(string v)
    {
        _CurrentFilter = v;
    }

    public string GetCameraFilter()
    {
        return _CurrentFilter;
    }

    public bool GetIsLastExitVR()
    {
        return isLastExitVR;
    }

    public void SetIsLastExitVR(bool b)
    {
        isLastExitVR = b;
    }
}
