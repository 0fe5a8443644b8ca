/*
 * Base model for leaderboard entries, holding score, rank, player name, uid, the leaderboard tab
 * and the week an entry belongs to. The generic All overloads read stored models of a subclass
 * through the framework's GetAll, optionally keeping one tab. Subclasses fill the fields and call
 * getRankWeek to turn a week label into a RankMyWeek value. GetTitleInfo maps title text to a
 * frame sprite and a title-word sprite, and GetAwardSpriteInfo looks up an item's leaderboard
 * icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankModel : CoreFramework.Model {
    /// <summary>
    /// Sprite names for the frame of each leaderboard kind; they are static and not readonly, so
    /// every caller shares one assignable copy.
    /// </summary>
    public static string DimIcon = "PHB_Frame_z1";
    public static string PetIcon = "PHB_Frame_c1";
    public static string CoinIcon = "PHB_Frame_b1";
    public static string EcoinIcon = "PHB_Frame_e1";
    /// <summary>
    /// Starts as an empty string; among the subclasses only the RANK_INFO refreshes set it, so a
    /// record refresh keeps whatever was there.
    /// </summary>
    public string uid = string.Empty;
    public string playerName;
    /// <summary>
    /// A double, which lets RankEcoinModel keep its score divided by 100, for example 12345 stored
    /// as 123.45.
    /// </summary>
    public double score;
    public int rank;

    public RankTypeTab rankTypeTab;
    public RankMyWeek rankMyWeek;
    /// <summary>
    /// Static state shared by every rank model rather than stored per entry.
    /// </summary>
    public static RankTypeTab ToggleStatRankTab;
    public static bool isDoubleWeek = false;

    /// <summary>
    /// Returns a new list of the stored T models whose rankTypeTab equals the given tab; the list
    /// is empty when none match.
    /// </summary>
    public static List<T> All<T>(RankTypeTab rankType) where T : RankModel {
        return GetAll<T>().FindAll(model => {
            if (model.rankTypeTab == rankType)
                return true;
            return false;
        });
    }

    /// <summary>
    /// Returns every stored model of type T, regardless of tab.
    /// </summary>
    public static List<T> All<T>() where T : RankModel {
        return GetAll<T>();
    }

    /// <summary>
    /// Formats all fields for logging; rankTypeTab and rankMyWeek are printed by their enum names.
    /// </summary>
    public override string ToString() {
        return string.Format("score={0},rank={1},playerName={2}," +
        "rankTypeTab={3},rankmyweek={4},uid={5}", score, rank, playerName, rankTypeTab.ToString(), rankMyWeek.ToString(), uid);
    }

    /// <summary>
    /// Maps the three labels to now, next and nice in that order; any other label, including null,
    /// leaves rankMyWeek at its earlier value.
    /// </summary>
    protected void getRankWeek(string data)//获取上周数据，还是当前数据
    {
        // Whole-string comparison, so a label with extra spaces or other text does not match.
        if (data == "当前")
            rankMyWeek = RankMyWeek.now;
        else if (data == "上周")
            rankMyWeek = RankMyWeek.next;
        else if (data == "最佳")
            rankMyWeek = RankMyWeek.nice;
    }

    /// <summary>
    /// Looks a title up by exact string match and returns null for any title not listed, so callers
    /// must check the result. Titles fall into four tiers, and the digit after PHB_Word_ in each
    /// word sprite matches the frame sprite: one with 1, two with 2, three with 3, four with 4.
    /// Example: the 相国 case yields PHB_Frame_two and PHB_Word_2xg.
    /// </summary>
    public static SpriteTitleName GetTitleInfo(string title) {
        var spriteTitleName = new SpriteTitleName();
        switch (title) {
            // Tier one: the four titles from here to the 财主 case use PHB_Frame_one.
            case "帝王":
                spriteTitleName.SpriteLoginName = "PHB_Frame_one";
                spriteTitleName.SpriteGradeName = "PHB_Word_1dw";
                break;
            case "抓宠元老":
                spriteTitleName.SpriteLoginName = "PHB_Frame_one";
                spriteTitleName.SpriteGradeName = "PHB_Word_1ZCYL";
                break;
            case "超级富翁":
                spriteTitleName.SpriteLoginName = "PHB_Frame_one";
                spriteTitleName.SpriteGradeName = "PHB_Word_1cjfw";
                break;
            case "财主":
                spriteTitleName.SpriteLoginName = "PHB_Frame_one";
                spriteTitleName.SpriteGradeName = "PHB_Word_1cz";
                break;
            // Tier two: the twelve titles from here to the 大富农 case use PHB_Frame_two.
            case "相国":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2xg";
                break;
            case "抓宠大神":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2zcds";
                break;
            case "大地主":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2ddz";
                break;
            case "富翁":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2fw";
                break;
            case "一品":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2yp";
                break;
            case "抓宠神人":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2zcsr";
                break;
            case "超级土豪":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2cjth";
                break;
            case "小地主":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2xdz";
                break;
            case "二品":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2ep";
                break;
            case "抓宠大仙":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2zcdx";
                break;
            case "土豪":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2th";
                break;
            case "大富农":
                spriteTitleName.SpriteLoginName = "PHB_Frame_two";
                spriteTitleName.SpriteGradeName = "PHB_Word_2dfn";
                break;
            // Tier three: the sixteen titles from here to the 中农 case use PHB_Frame_three.
            case "三品":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3sp";
                break;
            case "抓宠仙人":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3zcxrr";
                break;
            case "超级富人":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3cjfr";
                break;
            case "富农":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3fn";
                break;
            case "四品":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3spp";
                break;
            case "抓宠大圣":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3zcds";
                break;
            case "富人":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3fr";
                break;
            case "上农":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3sn";
                break;
            case "五品":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3wp";
                break;
            case "抓宠圣人":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3zcsr";
                break;
            case "富商":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3fs";
                break;
            case "上中农":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3szn";
                break;
            case "六品":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3lp";
                break;
            case "抓宠贤人":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3zcxr";
                break;
            case "商人":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3sr";
                break;
            case "中农":
                spriteTitleName.SpriteLoginName = "PHB_Frame_three";
                spriteTitleName.SpriteGradeName = "PHB_Word_3zn";
                break;
            // Tier four: the twelve titles from here to the end of the switch use PHB_Frame_four.
            case "七品":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4qp";
                break;
            case "抓宠大师":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4zcds";
                break;
            case "小贩":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4xf";
                break;
            case "下中农":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4xzn";
                break;
            case "八品":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4bp";
                break;
            case "抓宠弟子":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4zcdz";
                break;
            case "管事":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4gs";
                break;
            case "贫农":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4pn";
                break;
            case "九品":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4jp";
                break;
            case "抓宠学徒":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4zcxt";
                break;
            case "伙计":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4hj";
                break;
            case "雇农":
                spriteTitleName.SpriteLoginName = "PHB_Frame_four";
                spriteTitleName.SpriteGradeName = "PHB_Word_4gn";
                break;
            // Any other text, an empty string or null lands here and yields null rather than an
            // empty SpriteTitleName.
            default:
                return null;
        }

        // Every listed case sets both sprite names before reaching this return.
        return spriteTitleName;
    }

    //获取奖励物品ICON
    public static string GetAwardSpriteInfo(int ItemID) {
        // Fetches the item description by id, logs it in long form and returns its RankIconRes
        // sprite name.
        var item = ItemDesc.GetItemDescByItemId(ItemID);
        Debuger.Log(item.ToLongStr());

        return item.RankIconRes;
    }

}
