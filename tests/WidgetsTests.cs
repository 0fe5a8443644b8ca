// The scene widgets that carry a job: the HUD's currency flash.
using Xunit;

public class WidgetsTests
{
    [Fact]
    public void AChangedCurrencyFlashesItsImageForAWhile()
    {
        Game.Start();
        Game.Do("click guestBtn", "wait 3", "server Account.onMoney [50000]", "wait 0.2");
        Assert.Contains("MainView(Clone)/coins/flash: sprite flash", Game.Screen);
        Assert.DoesNotContain("eCoins/flash", Game.Screen);
        Game.Do("wait 2");
        Assert.DoesNotContain("coins/flash", Game.Screen);
    }
}
