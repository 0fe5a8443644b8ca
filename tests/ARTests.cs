using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ARTests
{
    const string Spot = "[[{\"cityName\":\"杭州\",\"position\":\"30.25,120.16\",\"radius\":300,\"refreshEndTime\":1700003600,\"PetXYZList\":[{\"PetType\":4001,\"PetNum\":3}]}]]";

    /// <summary>Logs in, opens the map from the HUD's AR button and comes back from the phone at a spot (the private
    /// spot when nearestPosStr is empty) with the camera on: the capture screen.</summary>
    static void BackFromTheMap(string nearestPosStr = "")
    {
        Game.Start();
        Game.Login();
        Game.Do("server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1,\"money\":5000}, 1]", "android static currCityName 杭州市", "click ARBtn",
            "server Pet.onPetSelfInfo [{\"radius\":500,\"refreshEndTime\":1700003600,\"PetXYZList\":[{\"PetType\":4001,\"PetNum\":2}]}]",
            "server Pet.onPetMapInfo " + Spot, "android focus false", "android static nearestPosStr " + nearestPosStr, "android static jumpState 2", "android focus true");
        if (nearestPosStr != "") Game.Do("server Pet.onPetMapInfo " + Spot); // a public spot's pets are fetched again
        Game.Do("wait 1.5");
    }

    /// <summary>The player turns the phone toward the pet, or <paramref name="away"/> degrees to the right of it: the
    /// gyroAngle statics the phone's Java side writes for that heading (ARTrackCamera's conversion undone).</summary>
    static void TurnToThePet(float away = 0)
    {
        var p = GameObject.Find("ARCapture/petRoot").transform.position;
        float pitch = (float)Math.Atan2(-p.y, new Vector2(p.x, p.z).magnitude) * Mathf.Rad2Deg, yaw = (float)Math.Atan2(p.x, p.z) * Mathf.Rad2Deg + away;
        var r = Quaternion.Euler(-90, 0, 0) * Quaternion.Euler(pitch, yaw, 0);
        Game.Do(new[] { ("X", -r.x), ("Y", -r.y), ("Z", r.z), ("W", -r.w) }.Select(s => FormattableString.Invariant($"android static gyroAngle{s.Item1} {s.Item2}")).ToArray());
        Game.Do("wait 0.5");
    }

    [Fact]
    public void CaptureFromTheMapCatchesThePetAndShowsTheECoinAward()
    {
        BackFromTheMap();
        Assert.Contains("currentActivity.ShowMapActivity(newInstance)", AndroidBridge.Calls);
        TurnToThePet(90);
        Assert.Contains("arrowTipTxt: \"宠物在左边，请向左移动手机\"", Game.Screen);
        TurnToThePet();
        Assert.Contains("scanRoot/progressText: ", Game.Screen); // scanning, then the capture's 3.5 s
        Game.Do("wait 4");
        Assert.True(Game.Sent("Pet.reqCatchPet [\"\",4001,0]"));
        Game.Do("server Pet.onCatchPet [\"成功\", 4001, 0, 0]", "server Pet.onAward [4, 250]", "wait 0.5");
        Assert.Contains("successRoot/titleTxt: \"恭喜! 捕获小蛇\"", Game.Screen);
        Game.Do("click snake(Clone)", "click snake(Clone)"); // taps on the screen (the award checks for one every other frame)
        Assert.Contains("AR_EcoinsAwardView/detailTxt: \"恭喜获得 2.5 个E币\"", Game.Screen);
        GameServer.Received.Clear();
        Game.Do("click confirmBtn", "server Pet.onPetSelfInfo [{\"radius\":500,\"refreshEndTime\":1700003600,\"PetXYZList\":[]}]", "server Pet.onPetMapInfo " + Spot, "wait 0.5");
        Assert.True(Game.Sent("Pet.reqPetSelfInfo []"));
        Assert.DoesNotContain("ARCapture", Game.Screen); // back on the map: the capture closed
    }

    [Theory]
    [InlineData("捕捉失败", 0, 0, "捕捉失败，宠物已逃脱！")]
    [InlineData("捕捉失败", 1, 500, "捕捉失败，宠物已逃脱！\\n <color=#6b841a>获得补偿奖励</color> <color=#c45c00>游戏币 5</color>")]
    [InlineData("地图上没有该宠物", 0, 0, "手慢了，宠物都被抓走了!")]
    public void PetEscapingAtAPublicSpotShowsItsPromptAndGoesBackToTheMap(string reason, int awardType, int count, string prompt)
    {
        BackFromTheMap("30.25,120.16");
        TurnToThePet();
        Game.Do("wait 4");
        Assert.True(Game.Sent("Pet.reqCatchPet [\"30.25,120.16\",4001,0]"));
        Game.Do($"server Pet.onCatchPet [\"{reason}\", 4001, {awardType}, {count}]", "wait 0.5");
        Assert.Contains("mTitle: \"" + prompt + "\"", Game.Screen);
        Assert.DoesNotContain("恭喜", Game.Screen);
        GameServer.Received.Clear();
        Game.Do("click mButtonOK");
        Assert.True(Game.Sent("Pet.reqPetSelfInfo []"));
    }

    [Fact]
    public void GuestAndAPhoneWithLocationOffDoNotOpenTheMap()
    {
        Game.Start();
        Game.Do("click guestBtn", "wait 1", "server Account.onData [{\"name\":\"小农\",\"gender\":1,\"Icon\":1,\"money\":5000}, 1]", "click ARBtn");
        Assert.Contains("绑定账号之后才能去抓宠物哦!", Game.Screen);
        Assert.False(Game.Sent("Pet.reqPetSelfInfo []"));

        Game.Start();
        Game.Login();
        Game.Do("android static getSDKVersion 29", "android static checkPermission false", "android static checkGPSServic false", "click ARBtn");
        Assert.Contains("currentActivity.grantPermission(1)", AndroidBridge.Calls); // the refused permissions are asked for
        Assert.Contains("定位失败", Game.Screen);
        Assert.False(Game.Sent("Pet.reqPetSelfInfo []"));
        Game.Do("click mButtonOK");
        Assert.Contains("currentActivity.openSysLocaltionSetting()", AndroidBridge.Calls);
    }
}
