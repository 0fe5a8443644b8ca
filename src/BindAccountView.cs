/*
 * Opens and closes on Show and Hide messages. Pressing confirm marks UICache as binding an
 * account, clears bindView's account and password inputs, and shows bindView. Listeners are added
 * in OnEnable and removed in OnDisable, so messages are handled only while the object is enabled.
 */
using Fight.UI;
using UnityEngine;
using UnityEngine.UI;

public class BindAccountView : UIViewControllerWithCloseBtn
{
    public Button confirmBtn;
    public BindView bindView;
    
    public void Show(ShowBindAccountViewMsg msg)
    {
        base.Show();
    }

    private void Hide(HideBindAccountViewMsg msg)
    {
        // Hides the nested bindView first, since OnConfirmClick shows it separately from this
        // view.
        bindView.Hide();
        base.Hide();
    }

    #region listener

    void OnConfirmClick()
    {
        UICache.isBindingAccount = true;
        bindView.AccountIpt.text = string.Empty;
        bindView.PassIpt.text = string.Empty;
        bindView.Show();
    }
    #endregion

    #region listener manager

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowBindAccountViewMsg>(Show);
        AddListener<HideBindAccountViewMsg>(Hide);
        
        AddButtonListener(confirmBtn, OnConfirmClick);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowBindAccountViewMsg>(Show);
        RemoveListener<HideBindAccountViewMsg>(Hide);
        
        RemoveButtonListener(confirmBtn, OnConfirmClick);
    }
    #endregion
}
