/*
 * Confirmation dialog text for spending diamonds on game coins, refreshed each time the view is
 * enabled; both buttons simply hide it.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeTankView : UIViewController
{
    public Text coinBuyInformation;
    public Button confirmBtn;
    public Button cancelBtn;

    protected override void OnEnable()
    {
        this.UpdateShow();
        AddButtonListener(confirmBtn, Hide);
        AddButtonListener(cancelBtn, Hide);
    
    }
    protected override void OnDisable()
    {
        RemoveButtonListener(confirmBtn, Hide);
        RemoveButtonListener(cancelBtn, Hide);
        
    }

    public void UpdateShow()
    {
        // The amounts are fixed in the format call: 10 diamonds for 1000 coins.
        coinBuyInformation.text = string.Format("确定消耗 {0} 钻石 兑换{1}游戏币吗?", 10, 1000);
    }
}
