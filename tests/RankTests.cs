/*
 * Tests the weekly leaderboards, their settlement window around the Sunday 21:00 cut-off, and the
 * rank reward popup. Start resets UICache.RankUpdateTime, puts a guest on the main view and sends
 * a server time offset from the cut-off that Utils.getSundayTimeSape returns. Rows builds an
 * onWeekRank reply for one board.
 */
using System;
using Xunit;

public class RankTests
{
    /// <summary>
    /// This is computed once from the local clock, so every test in the class shares one cut-off.
    /// </summary>
    static readonly int Sunday = Utils.getSundayTimeSape();

    // A guest on the main view, the server's clock at Sunday 21:00 + clock, the last rank refresh long ago.
    static void Start(int clock = -86400)
    {
        Game.Start();
        UICache.RankUpdateTime = 0;
        // The default offset of −86400 places the server one day before the cut-off.
        Game.Do("click guestBtn", "wait 1", "server Land.onServerTime [" + (Sunday + clock) + "]");
    }

    static string Rows(string kind, string rows) => "server Account.onWeekRank [\"" + kind + "\", [" + rows + "], 1]";

    [Fact]
    public void LeaderboardFromTheHudShowsEachBoardAndMyRecord()
    {
        Start();
        Game.Do("click mapBtn");
        Assert.True(Game.Sent("Account.reqWeekRank [\"Money\"]"));
        Game.Do("server Account.onTotalself [\"Money\", 4, 7000, \"\", " + (Sunday + 3600) + "]",
            "server Account.onWeekself [\"Money\", [{\"type\":\"当前\",\"rank\":2,\"title\":\"富翁\",\"score\":3000}, " +
            "{\"type\":\"上周\",\"rank\":9,\"title\":\"\",\"score\":800}, {\"type\":\"最佳\",\"rank\":0,\"title\":\"\",\"score\":0}]]",
            Rows("Money", "{\"uid\":\"u1\",\"rank\":1,\"playerName\":\"甲\",\"score\":5000}"),
            Rows("Diamond", "{\"uid\":\"u2\",\"rank\":1,\"playerName\":\"乙\",\"score\":200}"), "wait 0.5");
        // The view opens on the diamond page, which shows the Diamond rows even though the first
        // request asked for Money.
        Assert.Contains("dimPage/week/scroll/content/rankitem0/txt_name: \"乙\"", Game.Screen);
        Game.Do("click tog_coin", "click btn_record");
        Assert.Contains("coinPage/week/scroll/content/rankitem0/txt_name: \"甲\"", Game.Screen);
        Assert.Contains("coinPage/mine/txt_RankNum: \"2\"", Game.Screen);
        Assert.Contains("RankRecordView/nextItem/rank: \"排名：9\"", Game.Screen);
        // The record view shows the last-week rank 9. The best entry has rank 0, so it shows the
        // no-record text.
        Assert.Contains("RankRecordView/nice: \"暂无记录\"", Game.Screen);
        Game.Do("click tog_total");
        // The total tab shows the rank 4 from onTotalself, where the week tab showed the 2 from
        // onWeekself.
        Assert.Contains("coinPage/mine/txt_RankNum: \"4\"", Game.Screen);
        Game.Do("click tog_award");
        Assert.Contains("coinPage/award/scroll/coinAwardParent/RankAwardPrefab(Clone)/txt_get: \"100000以上\"", Game.Screen);
    }

    [Fact]
    public void AnEmptyBoardShowsTheViewWithoutRows()
    {
        Start();
        // A single row with rank 0 and an empty uid yields no rank items, but the page still
        // opens.
        Game.Do("click mapBtn", Rows("Diamond", "{\"uid\":\"\",\"rank\":0,\"playerName\":\"\",\"score\":0}"), "wait 0.5");
        Assert.Contains("RankView(Clone)/dimPage/mine/btn_record", Game.Screen);
        Assert.DoesNotContain("rankitem", Game.Screen);
    }

    [Fact]
    public void FreshDataShowsTheCachedBoardWithoutAskingForIt()
    {
        Start();
        Game.Do("server Account.onTotalself [\"Pet\", 1, 10, \"\", " + (Sunday + 3600) + "]",
            Rows("Pet", "{\"uid\":\"u1\",\"rank\":1,\"playerName\":\"甲\",\"score\":10}"));
        GameServer.Received.Clear();
        // The Pet rows arrived before the view opened, so the pet tab reuses them and asks only
        // for the player's own weekly record.
        Game.Do("click mapBtn", "click tog_pet");
        Assert.False(Game.Sent("Account.reqWeekRank [\"Pet\"]"));
        Assert.True(Game.Sent("Account.reqWeekself [\"Pet\"]"));
        Assert.Contains("petPage/week/scroll/content/rankitem0/txt_name: \"甲\"", Game.Screen);
    }

    [Fact]
    public void WeekCutOffIsTheComingSundayAt21()
    {
        DateTime cut = Utils.TimestampToDateTime(Utils.getSundayTimeSape());
        Assert.Equal(DayOfWeek.Sunday, cut.DayOfWeek);
        Assert.Equal(new TimeSpan(21, 0, 0), cut.TimeOfDay);
        Assert.InRange((cut.Date - DateTime.Today).Days, 0, 6);
    }

    [Theory]
    [InlineData(-1800, "weekCountdown/txt_WeekTime: \"00:29:59\"", true)] // the last two hours: the countdown
    [InlineData(-3 * 3600, "txt_RankTime", true)]                          // earlier: no countdown
    [InlineData(600, "排行榜进入结算阶段", false)]                           // settling: a prompt, the board closed
    public void SettlementCountdownBeforeSunday21AndThePromptAfter(int clock, string shown, bool boardOpen)
    {
        // Offsets are seconds from the cut-off. −1800 is 30 minutes before it, so one second later
        // the countdown reads 00:29:59. −10800 falls outside the last two hours. +600 is past the
        // cut-off, in settlement.
        Start(clock);
        Game.Do("click mapBtn", "server Account.onTotalself [\"Diamond\", 0, 0, \"\", " + (Sunday + 7200) + "]",
            Rows("Diamond", "{\"uid\":\"u1\",\"rank\":1,\"playerName\":\"甲\",\"score\":200}"), "wait 1");
        Assert.Contains(shown, Game.Screen);
        Assert.Equal(boardOpen, Game.Screen.Contains("rankitem0"));
        Assert.Equal(clock == -1800, Game.Screen.Contains("txt_WeekTime"));
    }

    [Fact]
    public void RankRewardPopupShowsTitlesAndItemsAndCloseClaimsThem()
    {
        Start();
        Game.Do("server Account.onRankAward [[{\"Type\":\"Diamond\",\"award\":\"1$100$4$500$帝王\"}], 0]", "wait 0.5");
        Assert.Contains("nameParfab(Clone)/img_Gard: sprite PHB_Word_1dw", Game.Screen);
        Assert.Contains("ItemParfab(Clone)/txt_num: \"x5\"", Game.Screen); // E-coins in hundredths
        // Closing the popup claims the rewards and empties RankAwardModel.
        Game.Do("click CloseBtn");
        Assert.True(Game.Sent("Account.reqSendRankAward []"));
        Assert.Empty(RankAwardModel.All());
        Assert.DoesNotContain("RankAwardView", Game.Screen);
    }

    [Fact]
    public void AnEmptyRewardListOpensNoPopup()
    {
        Start();
        // An entry with an empty type and award counts as no reward.
        Game.Do("server Account.onRankAward [[{\"Type\":\"\",\"award\":\"\"}], 1]", "wait 0.5");
        Assert.DoesNotContain("RankAwardView", Game.Screen);
    }
}
