/*
 * Shows one pet slot in the compose screen: the owned count, plus a mask instead of the icon when
 * that count is zero or below. Callers write the public petNum field, and the change only appears
 * on OnEnable or UpdateShow.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 合成界面宠物Item
/// </summary>
public class ComposePetItem : MonoBehaviour
{
    ///<summary>
    /// 宠物ID
    /// </summary>
    public int petId;
    /// <summary>
    /// 宠物图标
    /// </summary>
    public string petIcon;

    /// <summary>
    /// 宠物名称
    /// </summary>
    public string petName;



    /// <summary>
    /// 宠物数量
    /// </summary>
    public int petNum;
    /// <summary>
    /// 宠物持有数量
    /// </summary>
    public Text petNumberText;
    /// <summary>
    /// 宠物图标
    /// </summary>
    public Image icon;
    /// <summary>
    /// 宠物遮罩
    /// </summary>
    public Image mask;

    /// <summary>
    /// Divisor that maps 0–255 channel values into Unity's 0–1 colour range; for example, 238
    /// becomes about 0.933.
    /// </summary>
    private float color = 255;
    void Awake()
    {
        if (petNumberText == null)
        {
            // Falls back to a child named petnum when no text is assigned in the inspector.
            petNumberText = this.transform.Find("petnum").GetComponent<Text>();
        }

    }
    void OnEnable()
    {
        petNumberText.text = petNum.ToString();
        WetherShowMask();
    }

    /// <summary>
    /// 更新宠物持有数量
    /// </summary>
    public void UpdateShow()
    {
        petNumberText.text = petNum.ToString();
        WetherShowMask();
    }
    /// <summary>
    /// 判断是否显示遮罩
    /// </summary>
    void WetherShowMask()
    {

        // Zero or negative counts show the mask and a red count; positive counts show the icon
        // with a light grey count.
        if (petNum <= 0)
        {
            mask.gameObject.SetActive(true);
            icon.gameObject.SetActive(false);
            ChangeTextColor(255, 0, 35, 255);
        }
        else
        {
            icon.gameObject.SetActive(true);
            ChangeTextColor(238, 238, 236, 255);
            mask.gameObject.SetActive(false);

        }
    }
    public void ChangeTextColor(float r, float g, float b, float a)
    {
        petNumberText.color = new Color(r / color, g / color, b / color, a / color);

    }
    public void ChangeOutLineColor(float r, float g, float b, float a, float x, float y)
    {
        // Expects an Outline on the count text's GameObject; colours use the same 0–255 scaling,
        // and x, y set the outline offset.
        Outline outline = petNumberText.gameObject.GetComponent<Outline>();
        outline.effectColor=new Color(r / color, g / color, b / color, a / color);
        outline.effectDistance = new Vector2(x, y);
    }
}
