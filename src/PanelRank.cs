/*
 * Renders leaderboard rows, a three-slot record panel, award items and title badges. RankManItem
 * fills one row in one of two ways. UpdateView is handed a model; ScrollCellIndex looks the model
 * up by index in the list chosen by the InitOnStart component two levels up. Both paths end in
 * Show, which picks the medal from the rank, the category icon from the model's subtype, and the
 * three text fields. RankRecordView sends each model to one of three ManItem slots by its
 * rankMyWeek value, and its GetTitleInfo maps a title string to a frame sprite and a grade sprite.
 * RankTitleAwardItem and RankTitleItem show an award icon with its count, and a title's two
 * sprites.
 */
using CoreFramework;
using LitJson;
using RENNOTIA;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankManItem : UIView
{
    public Text txt_rankId;
    public Text txt_name;
    public Text txt_ScoreNum;
    public Image image_icon;
    public Image rank1;
    public Image rank2;
    public Image rank3;
    /// <summary>
    /// Set by Show from the model's runtime subtype. If the model is none of the four subtypes, it
    /// keeps whatever value an earlier call gave it.
    /// </summary>
    public RankDefaultTab rankDefault;

    /// <summary>
    /// The row's current data. Show reads rank, playerName and score from this field, not from its
    /// parameter, so a caller must assign it before calling Show.
    /// </summary>
    public RankModel modelInfo;
    public override void UpdateView(Model model, NotifyViewType type)
    {
        // The explicit cast throws InvalidCastException if the model is not a RankModel.
        modelInfo = (RankModel)model;
        Show(model);
    }

    public void Show(Model model)
    {
        // Only ranks 1 to 3 light a medal, and exactly one of them. Any other value, including 0,
        // hides all three; for example, rank 2 shows rank2 alone.
        switch (modelInfo.rank)
        {
            case 1:
                rank1.gameObject.SetActive(true);
                rank2.gameObject.SetActive(false);
                rank3.gameObject.SetActive(false);
                break;
            case 2:
                rank1.gameObject.SetActive(false);
                rank2.gameObject.SetActive(true);
                rank3.gameObject.SetActive(false);
                break;
            case 3:
                rank1.gameObject.SetActive(false);
                rank2.gameObject.SetActive(false);
                rank3.gameObject.SetActive(true);
                break;
            default:
                rank1.gameObject.SetActive(false);
                rank2.gameObject.SetActive(false);
                rank3.gameObject.SetActive(false);
                break;
        }
        // If the model is none of these subtypes, image_icon and rankDefault are left as an
        // earlier call set them.
        if (model is RankDimModel)
        {
            rankDefault = RankDefaultTab.dim;
            SetSprite(image_icon, RankModel.DimIcon);
        }
        else if (model is RankPetModel)
        {
            rankDefault = RankDefaultTab.pet;
            SetSprite(image_icon, RankModel.PetIcon);
        }
        else if (model is RankCoinModel)
        {
            rankDefault = RankDefaultTab.coin;
            SetSprite(image_icon, RankModel.CoinIcon);
        }
        else if (model is RankEcoinModel)
        {
            rankDefault = RankDefaultTab.ecoin;
            SetSprite(image_icon, RankModel.EcoinIcon);
        }
        txt_rankId.text = modelInfo.rank.ToString();
        // playerName must be non-null, because ToString is called on it directly.
        txt_name.text = modelInfo.playerName.ToString();
        txt_ScoreNum.text = modelInfo.score.ToString();
    }

    /// <summary>
    /// Names the GameObject after its index (index 4 gives "rankitem4"), fetches that entry and
    /// shows it. Show gets the same object as modelInfo, so the type tests see the fetched subtype.
    /// </summary>
    void ScrollCellIndex(int idx)
    {
        string name = "rankitem" + idx;
        gameObject.name = name;
        modelInfo = GetItemModel(idx);
        Show(modelInfo);
    }

    RankModel GetItemModel(int index)
    {
        // This transform's grandparent must carry InitOnStart. Its rankDefaultTab picks the
        // category and its rankTypeTab is passed to RankModel.All.
        InitOnStart init = transform.parent.parent.GetComponent<InitOnStart>();
        switch (init.rankDefaultTab)
        {
            case RankDefaultTab.dim:
                // Only entries whose rankMyWeek is all are kept, so index counts positions in that
                // filtered list, in the order All returns. An index past its end throws
                // ArgumentOutOfRangeException.
                List<RankDimModel> dimmodels = RankModel.All<RankDimModel>(init.rankTypeTab).FindAll(model =>
                {
                    return model.rankMyWeek == RankMyWeek.all;
                });

                return dimmodels[index];
            case RankDefaultTab.pet:
                List<RankPetModel> petmodels = RankModel.All<RankPetModel>(init.rankTypeTab).FindAll(model =>
                {
                    return model.rankMyWeek == RankMyWeek.all;
                });
                return petmodels[index];
            case RankDefaultTab.coin:
                // The same filter and indexing as the other branches, written as one expression.
                return RankModel.All<RankCoinModel>(init.rankTypeTab).FindAll(model => model.rankMyWeek == RankMyWeek.all)[index];
            case RankDefaultTab.ecoin:
                List<RankEcoinModel> ecoinmodels = RankModel.All<RankEcoinModel>(init.rankTypeTab).FindAll(model =>
                {
                    return model.rankMyWeek == RankMyWeek.all;
                });
                return ecoinmodels[index];
            default:
                // A tab value outside the four categories yields null.
                return null;
        }

    }

    private void Update()
    {
        // Pressing Space logs this row's rank and world position. modelInfo must be set by then.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debuger.LogFormat("rank={0},pos={1}", modelInfo.rank, this.transform.rectTransform().position);
        }
    }

}
/// <summary>
/// 展示三巅峰的想干的那个界面
/// </summary>
public class RankRecordView : UIViewControllerWithCloseBtn
{
    /// <summary>
    /// Needs at least three elements: slot 0 is for now, slot 1 for next, and slot 2 for every
    /// other rankMyWeek value. The now, next and nice texts stand in for the matching slot when it
    /// has nothing to show.
    /// </summary>
    public ManItem[] manItem;
    public Text now;
    public Text next;
    public Text nice;
    /// <summary>
    /// rankMyWeek chooses the slot and its placeholder text. Any value other than now or next,
    /// including all, lands in slot 2. IconName becomes that slot's icon sprite.
    /// </summary>
    public void UpdateDate(RankModel model, string IconName)
    {
        if (model.rankMyWeek == RankMyWeek.now)
        {
            GetInfo(model, manItem[0], IconName, now);
        }
        else if (model.rankMyWeek == RankMyWeek.next)
        {
            GetInfo(model, manItem[1], IconName, next);
        }
        else
        {
            GetInfo(model, manItem[2], IconName, nice);
        }
    }


    void GetInfo(RankModel model, ManItem item, string spritname, Text text)
    {
        // A null model or a score of 0 counts as empty: the slot's Item is hidden and its
        // placeholder text shown. Otherwise the reverse.
        if (model == null || model.score == 0)
        {
            item.Item.SetActive(false);
            text.gameObject.SetActive(true);
            return;
        }
        text.gameObject.SetActive(false);
        item.Item.SetActive(true);
        Debuger.Log("model.playerName=" + model.playerName);
        // playerName is looked up as a title. A name missing from the table gets the PHB_Frame_wu
        // frame and a hidden grade image. A match is looked up a second time, and each lookup
        // builds a new object.
        if (GetTitleInfo(model.playerName) == null)
        {
            SetSprite(item.logo, "PHB_Frame_wu");
            item.gared.gameObject.SetActive(false);
        }
        else
        {
            item.gared.gameObject.SetActive(true);
            SpriteTitleName sprite = GetTitleInfo(model.playerName);
            SetSprite(item.logo, sprite.SpriteLoginName);
            SetSprite(item.gared, sprite.SpriteGradeName);
        }

        SetSprite(item.icon, spritname);
        // The rank is appended to a fixed prefix; rank 3 gives the prefix followed by 3.
        SetLabel(item.rank, string.Format("排名：{0}", model.rank));
        SetLabel(item.num, model.score.ToString());
    }

    /// <summary>
    /// Matches the exact string, with case and whitespace counting. Every listed title sets both
    /// sprite names. Any other string, and null (a null switch value falls to default in C#),
    /// returns null.
    /// </summary>
    SpriteTitleName GetTitleInfo(string title)
    {
        SpriteTitleName name = new SpriteTitleName();
        switch (title)
        {

            // Titles are grouped by frame. The cases up to the next blank pair use PHB_Frame_one,
            // the following groups use PHB_Frame_two, then three, then four. Each title has its
            // own grade sprite.
            case "帝王":
                name.SpriteLoginName = "PHB_Frame_one";
                name.SpriteGradeName = "PHB_Word_1dw";
                break;

            case "抓宠元老":
                name.SpriteLoginName = "PHB_Frame_one";
                name.SpriteGradeName = "PHB_Word_1ZCYL";
                break;

            case "超级富翁":
                name.SpriteLoginName = "PHB_Frame_one";
                name.SpriteGradeName = "PHB_Word_1cjfw";
                break;

            case "财主":
                name.SpriteLoginName = "PHB_Frame_one";
                name.SpriteGradeName = "PHB_Word_1cz";
                break;


            case "相国":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2xg";
                break;

            case "抓宠大神":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2zcds";
                break;

            case "大地主":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2ddz";
                break;

            case "富翁":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2fw";
                break;

            case "一品":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2yp";
                break;
            case "抓宠神人":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2zcsr";
                break;

            case "超级土豪":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2cjth";
                break;

            case "小地主":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2xdz";
                break;

            case "二品":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2ep";
                break;
            case "抓宠大仙":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2zcdx";
                break;

            case "土豪":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2th";
                break;

            case "大富农":
                name.SpriteLoginName = "PHB_Frame_two";
                name.SpriteGradeName = "PHB_Word_2dfn";
                break;



            case "三品":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3sp";
                break;

            case "抓宠仙人":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3zcxrr";
                break;

            case "超级富人":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3cjfr";
                break;

            case "富农":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3fn";
                break;

            case "四品":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3spp";
                break;

            case "抓宠大圣":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3zcds";
                break;

            case "富人":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3fr";
                break;

            case "上农":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3sn";
                break;

            case "五品":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3wp";
                break;

            case "抓宠圣人":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3zcsr";
                break;

            case "富商":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3fs";
                break;

            case "上中农":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3szn";
                break;

            case "六品":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3lp";
                break;

            case "抓宠贤人":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3zcxr";
                break;

            case "商人":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3sr";
                break;

            case "中农":
                name.SpriteLoginName = "PHB_Frame_three";
                name.SpriteGradeName = "PHB_Word_3zn";
                break;


            case "七品":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4qp";
                break;

            case "抓宠大师":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4zcds";
                break;

            case "小贩":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4xf";
                break;

            case "下中农":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4xzn";
                break;

            case "八品":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4bp";
                break;

            case "抓宠弟子":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4zcdz";
                break;

            case "管事":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4gs";
                break;

            case "贫农":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4pn";
                break;

            case "九品":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4jp";
                break;

            case "抓宠学徒":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4zcxt";
                break;

            case "伙计":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4hj";
                break;

            case "雇农":
                name.SpriteLoginName = "PHB_Frame_four";
                name.SpriteGradeName = "PHB_Word_4gn";
                break;



            default:
                return null;
        }
        return name;
    }
}

/// <summary>
/// Serializable so each element of manItem appears as an editable group in the Unity Inspector.
/// Item is the container GetInfo toggles; logo, gared and icon are the frame, grade and category
/// images; rank and num are the texts.
/// </summary>
[System.Serializable]
public class ManItem
{
    public GameObject Item;
    public Image logo;
    public Image gared;
    public Image icon;
    public Text rank;
    public Text num;
}

public class RankTitleAwardItem : UIViewController
{
    public Image img_icon;
    public Image img_skin;//如果是皮肤，需要特殊表示
    public Text txt_num;
    /// <summary>
    /// Item IDs 1, 2 and 4 use fixed frame sprites; any other ID takes its sprite from
    /// RankModel.GetAwardSpriteInfo. For example, ID 2 shows PHB_Frame_z3.
    /// </summary>
    public void Show(int itemId, string itemNum)
    {
        if (itemId == 1)
        {
            SetSprite(img_icon, "PHB_Frame_b2");
        }
        else if (itemId == 2)
        {
            SetSprite(img_icon, "PHB_Frame_z3");
        }
        else if (itemId == 4)
        {
            SetSprite(img_icon, "PHB_Frame_e2");
        }
        else
        {
            SetSprite(img_icon, RankModel.GetAwardSpriteInfo(itemId));
        }
        // GetItemDescByItemId's result is used directly, so the ID needs a description entry. The
        // skin marker shows only when ItemType equals the given string.
        if (ItemDesc.GetItemDescByItemId(itemId).ItemType == "皮肤")
        {
            img_skin.gameObject.SetActive(true);
        }
        else
        {
            img_skin.gameObject.SetActive(false);
        }
        // itemNum is shown as given after an "x"; "5" becomes "x5".
        txt_num.text = "x" + itemNum;
    }

}

public class RankTitleItem : UIViewController
{
    public Image img_logo;
    public Image img_Gard;

    /// <summary>
    /// Uses RankModel.GetTitleInfo, not RankRecordView's private table. An unknown title returns
    /// early and leaves the previous sprites in place.
    /// </summary>
    public void Show(string RankTitle)
    {
        if (RankModel.GetTitleInfo(RankTitle) == null)
        {
            return;

        }
        SpriteTitleName name = RankModel.GetTitleInfo(RankTitle);
        SetSprite(img_logo, name.SpriteLoginName);
        SetSprite(img_Gard, name.SpriteGradeName);
    }
}
