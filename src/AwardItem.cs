/*
 * Displays one reward: its name from the item description list, an icon chosen by item id or type,
 * and an xN count. Three decorative stars are scattered around the icon once, in Awake. The
 * ShowView overload with the bool resets the layout on each call and picks icon and count scaling
 * itself. The overload taking a sprite name only sets name, sprite and count. UpdateView refreshes
 * just the count text from a bound AwardModel.
 */
using CoreFramework;
using KBEngine;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 奖励物品
/// </summary>
public class AwardItem : UIViewController
{
    /// <summary>
    /// 蔬菜图片
    /// </summary>
    public Image icon;
    public Image starBig;
    public Image starMiddle;
    public Image starSmall;
    /// <summary>
    ///蔬菜名称
    /// </summary>
    public Text NameTxt;
    /// <summary>
    /// 数量
    /// </summary>
    public Text numTxt;

    public AwardModel info;

    public GameObject Dhj_obj;

    public GameObject lightbg;

    public Text Dhj_NumTxt;

    /// <summary>
    /// Count-text position restored by the first ShowView on every call; Awake sets it to (269,
    /// -77).
    /// </summary>
    public Vector2 numtextDefaultPos;

    protected override void Awake()
    {
        InitStar();
        numtextDefaultPos = new Vector2(269f, -77f);
    }
    /// <summary>
    /// Items are taken from AwardView's pool and reused, so everything the branches below may
    /// change is reset first. isPresent hides the light background and stars and uses a smaller
    /// count text placed elsewhere. A name containing the given substring has it removed.
    /// </summary>
    public void ShowView(int itemId, float num,bool isPresent = false)
    {
        Dhj_obj.SetActive(false);
        NameTxt.gameObject.SetActive(true);
        // Find yields null for an id missing from itemDescList, so itemId must be listed there.
        NameTxt.text = GameService.data.itemDescList.Find(x => x.ID == itemId).ItemName;
        numTxt.fontSize = 45;
        numTxt.rectTransform.anchoredPosition = numtextDefaultPos;
        icon.transform.localScale = Vector3.one;

        lightbg.SetActive(!isPresent);
        starBig.gameObject.SetActive(!isPresent);
        starMiddle.gameObject.SetActive(!isPresent);
        starSmall.gameObject.SetActive(!isPresent);

        ItemDesc _temItememDesc = ItemDesc.GetItemDescByItemId(itemId);
        Debug.Log("jj:" + _temItememDesc.ToLongStr());
        // Gold counts are divided by 100 before display: 250 shows x2.5.
        if (itemId == (int)DEFINE.BASE_GOLD_ID)
        {
            SetSprite(icon, "Activity_Frame_eb");
            num = num / 100;
        }
        else if (itemId == (int)DEFINE.BASE_SEED_ID)
        {
            SetSprite(icon, "Activity_Frame_yxb");
            icon.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        }
        else if (itemId == 1001)
            SetSprite(icon, "Activity_Frame_smzz");
        else if (itemId == (int)DEFINE.BASE_ENERGY_ID)
            SetSprite(icon, "CK_Frame_liu");
        else if (itemId == (int)DEFINE.EXTEND_FERTILIZER_ID)
            SetSprite(icon, DEFINE.fertilizer_mature);
        else if (_temItememDesc.ItemType == "兑换券")
        {
            // For this item type the name is hidden, the badge shows num/100 (500 gives 5) and the
            // count is forced to 1, giving x1.
            NameTxt.gameObject.SetActive(false);
            SetSprite(icon, "YZC_Frame_ebdhq");
            Dhj_obj.SetActive(true);
            Dhj_NumTxt.text = (num / 100).ToString();
            num = 1;
        }
        else if (itemId == (int)DEFINE.EXTEND_RAT_SEED)
            SetSprite(icon, "Mail__Daoju_rat");
        else if (itemId == (int)DEFINE.EXTEND_COW_SEED)
            SetSprite(icon, "Mail__Daoju_cow");
        else if (itemId == (int)DEFINE.EXTEND_TIGER_SEED)
            SetSprite(icon, "Mail__Daoju_tiger");
        else if (itemId == (int)DEFINE.EXTEND_RABBIT_SEED)
            SetSprite(icon, "Mail__Daoju_rabbit");
        else if (itemId == (int)DEFINE.EXTEND_DRAGON_SEED)
            SetSprite(icon, "Mail__Daoju_dragon");
        else if (itemId == (int)DEFINE.EXTEND_SNAKE_SEED)
            SetSprite(icon, "Mail__Daoju_snake");
        else if (itemId == (int)DEFINE.EXTEND_HORSE_SEED)
            SetSprite(icon, "Mail__Daoju_horse");
        else if (itemId == (int)DEFINE.EXTEND_SHEEP_SEED)
            SetSprite(icon, "Mail__Daoju_sheep");
        else if (itemId == (int)DEFINE.EXTEND_ONKEY_SEED)
            SetSprite(icon, "Mail__Daoju_monkey");
        else if (itemId == (int)DEFINE.EXTEND_CHICKEN_SEED)
            SetSprite(icon, "Mail__Daoju_chicken");
        else if (itemId == (int)DEFINE.EXTEND_DOG_SEED)
            SetSprite(icon, "Mail__Daoju_dog");
        else if (itemId == (int)DEFINE.EXTEND_PIG_SEED)
            SetSprite(icon, "Mail__Daoju_pig");
        //新增愿望树背景图标
        else if (itemId == 7007)
        {
            SetSprite(icon, "Xitong_Frame_bgtk");
        }
        // An id matching no branch above keeps the icon sprite from the item's previous use. num
        // is a float, so fractions show in the text.
        numTxt.text = string.Format("x{0}",num.ToString());

        if(isPresent)
        {
            numTxt.fontSize = 36;
            numTxt.rectTransform.anchoredPosition = new Vector2(180, -60);
            if (NameTxt.text.Contains("主题"))
            {
                NameTxt.text = NameTxt.text.Replace("主题", "");
            }
        }

    }

    /// <summary>
    /// Does not reset scale, font size, text position or name visibility, so these stay as a
    /// previous call left them.
    /// </summary>
    public void ShowView(int itemId, float num,string SpriteName)
    {
        Dhj_obj.SetActive(false);
        NameTxt.text = GameService.data.itemDescList.Find(x => x.ID == itemId).ItemName;

        Debuger.Log("NameTxt.text=" + NameTxt.text);

        SetSprite(icon, SpriteName);

        numTxt.text = string.Format("x{0}", num.ToString());
    }

    /// <summary>
    /// Any type other than show goes to UpdateItem, which does nothing.
    /// </summary>
    public override void UpdateView(Model Info, NotifyViewType type)
    {
        info = (AwardModel)Info;
        if (type == NotifyViewType.show)
        {
            ShowItem(info);
        }
        else
        {
            UpdateItem(info);
        }
    }

    void ShowItem(AwardModel info)
    {
        numTxt.text = string.Format("x{0}", info.num.ToString());
    }

    void UpdateItem(AwardModel info)
    {
    }
    /// <summary>
    /// 初始金星
    /// </summary>  
    void InitStar()
    {
        float x;
        float y;
        while (true)
        {
            x = UnityEngine.Random.Range(-100f, 88f);
            y = UnityEngine.Random.Range(0.52f * x, 100);
            if (x * x + y * y < 8000f)
            {
                continue;
            }
            if (x * x + y * y <= 10000f)
            {
                break;
            }
        }
        starBig.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

        while (true)
        {
            x = UnityEngine.Random.Range(-88f, 100f);
            y = UnityEngine.Random.Range(-100, 0.52f * x);
            if (x * x + y * y < 8000)
            {
                continue;
            }
            if (x * x + y * y <= 10000)
            {
                break;
            }
        }
        starMiddle.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        if (UnityEngine.Random.Range(0, 10) % 2 != 0)
        {
            x = x = UnityEngine.Random.Range(-108f, -100f);

        }
        else
        {
            x = x = UnityEngine.Random.Range(100f, 108f);
        }
        y = UnityEngine.Random.Range(-100f, 100f);
        starSmall.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
    }
}
