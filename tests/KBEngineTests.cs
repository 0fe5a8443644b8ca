/*
 * Checks the network layer: after login the account's start-up requests reach GameServer decoded,
 * and a list reply reaches LandModel, where plot ID 1 is stored at index 0.
 */
using System.Linq;
using KBEngine;
using Xunit;

public class KBEngineTests
{
    [Fact]
    public void LoginRunsAccountInitWhoseRequestsArriveDecoded()
    {
        Game.Start();
        Game.Login();
        foreach (var call in new[] { "Land.reqAllLandInfo [0]", "Farm.reqAllFarmInfo [0]", "Task.reqTaskList []",
            "Account.reqWeekself [\"Diamond\"]", "Account.reqTotalRank [\"Eglod\"]", "Friends.reqFriendApplyList []" })
            Assert.True(Game.Sent(call), call);
    }

    [Fact]
    public void AListReplyReachesTheEntityScript()
    {
        Game.Start();
        Game.Login();
        Game.Do("server Land.onAllLandInfo [0, [{\"ID\":1,\"LandType\":102}, {\"ID\":2,\"LandType\":103}], 1]");
        Assert.Equal(102, LandModel.All.First(m => m.landIndex == 0).landType);
        Assert.Equal(103, LandModel.All.First(m => m.landIndex == 1).landType);
    }
}
