/*
 * Displays one notice row with a type label, title and date, and broadcasts OpenNoticeItemMsg with
 * its model when the enter button is pressed. UpdateView stores the model for every notify type,
 * and only the show type fills the texts.
 */
using CoreFramework;
using KBEngine;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NoticeItem : UIViewController {
    public Text[] txt_Types;
    public Text txt_Info;
    public Text txt_Time;
    public Button btn_Enter;
    public NoticeModel noticeModel;

    public override void UpdateView(Model pInfo , NotifyViewType type) {
        noticeModel = (NoticeModel) pInfo;
        if(type == NotifyViewType.show)
            ShowModel();
        else if(type == NotifyViewType.update)
            UpdateModel();
    }

    private void ShowModel() {
        SetTxtType(noticeModel.type);
        txt_Info.text = noticeModel.title;
        // The timestamp is converted by Utils.TimestampToDateTime and printed as four-digit year,
        // month and day separated by slashes.
        txt_Time.text = Utils.TimestampToDateTime(noticeModel.timestamp).ToString("yyyy/MM/dd");
    }

    private void UpdateModel() {

    }

    /// <summary>
    /// type is 1-based: type 2 activates txt_Types[1] and hides the rest; 0, negative or too-large
    /// values hide every label.
    /// </summary>
    private void SetTxtType(int type) {
        for(int i = 0;i < txt_Types.Length;i++) {
            if(i == (type - 1))
                txt_Types[i].gameObject.SetActive(true);
            else
                txt_Types[i].gameObject.SetActive(false);

        }
    }

    private void EnterOnClick() {
        Debuger.Log("EnterOnClick");
        TMessage.Notify(new OpenNoticeItemMsg() { model = noticeModel }, true);
    }

    #region override
    protected override void OnEnable() {
        base.OnEnable();
        btn_Enter.onClick.AddListener(EnterOnClick);

    }
    protected override void OnDisable() {
        base.OnDisable();
        btn_Enter.onClick.RemoveListener(EnterOnClick);
    }
    #endregion
}
