/*
 * Shows a close-button panel and writes the configured version into its text each time it opens.
 */
using UnityEngine;
using UnityEngine.UI;


using DG.Tweening;
/// <summary>
/// 关于UI
/// </summary>
public class AboutView : UIViewControllerWithCloseBtn
{

    public Text verText;


    public override void Show()
    {
        verText.text = string.Format("版本号：ver{0}",Gconfig.instance["version"].ToString());
        base.Show();
    }
}
