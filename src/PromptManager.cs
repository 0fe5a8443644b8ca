/*
 * Shows one modal OK/Cancel prompt at a time, using a landscape or portrait PromptView taken from
 * object pools. The prefabs come from the "uiprefab.unity3d" bundle through the LuaFramework
 * ResourceManager. The public Show sets isShow and ignores further calls until Hide clears it;
 * Hide destroys the current view. Prefabs load lazily through properties, Awake builds a pool for
 * each prefab it finds, and GetView builds any pool still missing on later calls.
 */
using System;
using System.Collections.Generic;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using static Utils;

public class PromptManager : MonoSingleton<PromptManager>
{
    /// <summary>
    /// Bundles one prompt's text, callbacks, timeout and orientation; by default there are no
    /// callbacks, the timeout is -1 and the orientation is landscape.
    /// </summary>
    [Serializable]
    public class ShowData
    {
        public string _str;
        public string _desc;
        public string _tip;
        public Action _ok;
        public Action _cancel;
        public PromptView.TG _tg;
        public float _timeout;
        public PROMPT_TYPE _type;

        public ShowData(string str, string desc, string tip, Action ok = null, Action cancel = null,
            PromptView.TG tg = null, float timeout = -1f, PROMPT_TYPE type = PROMPT_TYPE.landscape)
        {
            _str = str;
            _desc = desc;
            _tip = tip;
            _ok = ok;
            _cancel = cancel;
            _tg = tg;
            _timeout = timeout;
            _type = type;
        }
    }

    private Queue<ShowData> _Queue = new Queue<ShowData>();

    private ShowData _CurrentShowData;

    public GameObject L_prefab;
    public GameObject P_prefab;
    private GameObject _l_prefab;
    private GameObject _p_prefab;

    public Transform l_root;
    public Transform p_root;

    public bool isShow = false;

    private ObjPool<PromptView> l_objPool;
    private ObjPool<PromptView> p_objPool;

    public LuaFramework.ResourceManager resourceManager
    {
        get { return AppFacade.Instance.GetManager<LuaFramework.ResourceManager>("ResourceManager"); }
    }

    /// <summary>
    /// Loads the landscape prefab without first checking that the bundle contains it, unlike the
    /// l_prefab property; it runs from Start, after Awake has already tried the property.
    /// </summary>
    public void Init()
    {
        if (_l_prefab == null)
        {
            _l_prefab = resourceManager.LoadAsset<GameObject>("uiprefab.unity3d", "PromptView");
        }
    }

    private void Start()
    {
        Init();
    }

    private PromptView currentView;

    /// <summary>
    /// Loads only when the bundle reports the asset, and otherwise returns null and retries on the
    /// next access.
    /// </summary>
    private GameObject l_prefab
    {
        get
        {
            if (_l_prefab == null && resourceManager.CheckContainAsset("uiprefab.unity3d", "PromptView"))
            {
                _l_prefab = resourceManager.LoadAsset<GameObject>("uiprefab.unity3d", "PromptView");
            }
            return _l_prefab;
        }
    }

    private GameObject p_prefab
    {
        get
        {
            if (_p_prefab == null && resourceManager.CheckContainAsset("uiprefab.unity3d", "PromptView_portrait"))
            {
                _p_prefab = resourceManager.LoadAsset<GameObject>("uiprefab.unity3d", "PromptView_portrait");
            }
            return _p_prefab;
        }
    }

    /// <summary>
    /// A missing prefab only logs here; GetView builds the pool later once the prefab can be
    /// loaded.
    /// </summary>
    void Awake()
    {
        if (l_prefab != null)
        {
            l_objPool = new ObjPool<PromptView>(l_prefab, l_root);
        }
        else
        {
            Debuger.LogFormat("PromptManager.Awake(), l_prefab null!!");
        }
        if (p_prefab != null)
        {
            p_objPool = new ObjPool<PromptView>(p_prefab, p_root);
        }
        else
        {
            Debuger.LogFormat("PromptManager.Awake(), p_prefab null!!");
        }
        Debuger.LogFormat("PromptManager l_poolNULL:{0} p_poolNull:{1}", l_objPool == null, p_objPool == null);
    }

    /// <summary>
    /// 显示提示框 简单的ok cancel提示对话框
    /// </summary>
    public void Show(string str, Action ok = null, Action cancel = null,
        float timeout = -1f, PROMPT_TYPE type = PROMPT_TYPE.landscape, int fontSize = 60, TextAnchor textAlignment = TextAnchor.MiddleCenter)
    {
        // A call made while a prompt is open is dropped, and its callbacks never run.
        if (isShow)
        {
            return;
        }
        // Moving the manager to the last sibling draws its prompt above the other UI under the
        // same parent.
        transform.SetAsLastSibling();
        Show(str, string.Empty, string.Empty, ok, cancel, null, timeout, type, fontSize, textAlignment);
        isShow = true;
    }

    void Show(string str, string desc, string tip, Action ok = null, Action cancel = null,
        PromptView.TG tg = null, float timeout = -1f, PROMPT_TYPE type = PROMPT_TYPE.landscape, int fontSize = 60, TextAnchor textAlignment = TextAnchor.MiddleCenter)
    {
        ShowData data = new ShowData(str, desc, tip, ok, cancel, tg, timeout, type);
        // Landscape requests take a view from the landscape pool and every other type from the
        // portrait pool.
        currentView = GetView(type);
        currentView.Show(str, ok, cancel, timeout, fontSize, textAlignment);
    }

    /// <summary>
    /// The view's GameObject is destroyed rather than returned to its pool.
    /// </summary>
    public void Hide()
    {
        isShow = false;
        if (currentView)
        {
            Destroy(currentView.gameObject);
        }
    }

    /// <summary>
    /// Builds any pool still missing from a prefab that has since become available.
    /// </summary>
    PromptView GetView(PROMPT_TYPE type)
    {
        if (l_prefab == null) { Debuger.Log("L_prefab NULL!!!!"); }
        if (p_prefab == null) { Debuger.Log("P_prefab NULL!!!!"); }
        if (l_objPool == null && l_prefab != null) { l_objPool = new ObjPool<PromptView>(l_prefab, l_root); }
        if (p_objPool == null && p_prefab != null) { p_objPool = new ObjPool<PromptView>(p_prefab, p_root); }
        Debuger.LogFormat("L_Pool null:{0} P_pool null:{1}", l_objPool == null, p_objPool == null);
        PromptView view;
        if (type == PROMPT_TYPE.landscape)
        {
            view = l_objPool.GetElement();
        }
        else
        {
            view = p_objPool.GetElement();
        }
        return view;
    }

    /// <summary>
    /// Clears the singleton reference so it does not point at a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Debuger.Log("PromptManager onDisable");
        Instance = null;
    }
}
