/*
 * Shows a notice board with two modes: a list of pooled notice entries, and a details pane for one
 * notice with previous and next arrows. InitUi reads notices from the JSON in UICache.NoticeIfon,
 * then binds one pooled controller to each model in NoticeModel.AllSort. An OpenNoticeItemMsg
 * switches to the details pane. Arrow navigation steps through AllSort using the index stored in
 * modelIndex. BtnRoot being active marks details mode, and Back or Hide use it to return to the
 * list.
 */
using System;
using UnityEngine;
using IxteVik;
using KBEngine;
using LitJson;
using CString;

public class NoticeView : UIViewControllerWithCloseBtn
{
    public UnityEngine.UI.Button btn_Left;
    public UnityEngine.UI.Button btn_Right;
    public UnityEngine.UI.Button btn_Back;
    public UnityEngine.UI.Text txt_title;
    public UnityEngine.UI.Text txt_content;

    public GameObject noticeRoot;
    public GameObject detailsRoot;
    public GameObject ItemParfab;
    public GameObject BtnRoot;
    public Transform NoticeUIParent;

    /// <summary>
    /// The notice currently shown in the details pane, set by GetModelAndIndex.
    /// </summary>
    public NoticeModel NModelNow;

    /// <summary>
    /// Position of NModelNow within NoticeModel.AllSort; the arrow handlers step from it by one.
    /// </summary>
    private int modelIndex;
    private Utils.ObjPool<NoticeController> Notice_objPool;
    public override void InitUi()//初始化界面
    {
        Debuger.Log("InitUINoticeView:noticeData:" + UICache.NoticeIfon);
        Notice_objPool = new Utils.ObjPool<NoticeController>(ItemParfab, NoticeUIParent);
        // Expects an object whose "notice" array holds entries with timestamp, type, title and
        // content; int.Parse throws if timestamp or type is not integer text.
        JsonData jd = JsonMapper.ToObject(UICache.NoticeIfon);
        foreach (JsonData peoplesInfo in jd["notice"])
        {
            NoticeModel mode = new NoticeModel();
            mode.timestamp = int.Parse(peoplesInfo["timestamp"].ToString());
            mode.type = int.Parse(peoplesInfo["type"].ToString());
            mode.title = peoplesInfo["title"].ToString();
            mode.content = peoplesInfo["content"].ToString();
            Debuger.Log(mode.ToString());
        }
        // Takes one pooled controller per model in AllSort, binds it, then raises a show
        // notification on the model.
        NoticeModel.AllSort.ForEach((info) =>
        {
            NoticeController controller = Notice_objPool.GetElement(false);
            controller.BindModel(info);
            info.NotifyChange(NotifyViewType.show);
        });
    }

    public void Show(ShowNoticeViewMsg msg)
    {
        // Resets the IsDif flag on NoticeModel before the view appears.
        NoticeModel.IsDif = false;
        Show();
    }

    void LeftBtnClick()
    {
        // Needs modelIndex above 0; GetModelAndIndex hides this arrow on the first notice.
        GetModelAndIndex(NoticeModel.AllSort[modelIndex - 1]);
    }

    void RightBtnClick()
    {
        GetModelAndIndex(NoticeModel.AllSort[modelIndex + 1]);
    }

    void OpenItem(OpenNoticeItemMsg msg)
    {
        Debuger.Log("OpenItem");
        noticeRoot.SetActive(false);
        detailsRoot.SetActive(true);
        GetModelAndIndex(msg.model);
    }

    void GetModelAndIndex(NoticeModel model)
    {
        NModelNow = model;
        txt_title.text = model.title;
        txt_content.text = model.content;
        // Finds the index by reference equality, so the model must be the same instance held in
        // AllSort.
        modelIndex = NoticeModel.AllSort.FindIndex(x => x == model);
        // With three notices, index 0 shows only the right arrow, index 1 shows both, and the last
        // index shows only the left arrow. A single notice shows neither.
        if (modelIndex==0)
        {
            btn_Left.gameObject.SetActive(false);
            btn_Right.gameObject.SetActive(NoticeModel.AllSort.Count > 1);
        }
        else if (modelIndex == NoticeModel.All.Count-1)
        {
            btn_Left.gameObject.SetActive(true);
            btn_Right.gameObject.SetActive(false);
        }
        else
        {
            btn_Left.gameObject.SetActive(true);
            btn_Right.gameObject.SetActive(true);
        }
        // Showing BtnRoot also marks the view as being in details mode for Back and Hide.
        if (!BtnRoot.activeSelf)
        {
            BtnRoot.SetActive(true);
        }
    }
    public override void Hide()
    {
        // Restores list mode before closing, so the list appears the next time the view opens.
        if (BtnRoot.activeSelf)
        {
            noticeRoot.SetActive(true);
            detailsRoot.SetActive(false);
            BtnRoot.SetActive(false);
        }
        base.Hide();
    }

    void BackBtnClick()
    {
        if (BtnRoot.activeSelf)
        {
            noticeRoot.SetActive(true);
            detailsRoot.SetActive(false);
            BtnRoot.SetActive(false);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Listeners are added while enabled and removed in OnDisable, so messages are handled only
        // while the view is active.
        AddListener<ShowNoticeViewMsg>(Show);
        AddListener<OpenNoticeItemMsg>(OpenItem);
        AddButtonListener(btn_Left, LeftBtnClick);
        AddButtonListener(btn_Right, RightBtnClick);
        AddButtonListener(btn_Back, BackBtnClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowNoticeViewMsg>(Show);
        RemoveListener<OpenNoticeItemMsg>(OpenItem);
        RemoveButtonListener(btn_Left, LeftBtnClick);
        RemoveButtonListener(btn_Right, RightBtnClick);
        RemoveButtonListener(btn_Back, BackBtnClick);
    }
}

[Serializable]
public class NoticeInfo
{
    public string info = string.Empty;
}
