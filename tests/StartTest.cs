/*
 * Checks the first launch in a new data folder (0 coins, default control toggles, the day-one
 * reward page), and that a second launch on the same folder shows the start page without it.
 */
using Xunit;

public class StartTest
{
    [Fact]
    public void FirstLaunchShowsStartAndDayOneRewardAndSecondLaunchTheStartPageAlone()
    {
        string data = Player.NewData();
        string first = Player.Play(data, "screen; click Button_Get; frames 60");
        Assert.Contains("UIGameStart/GoldPanel/Text_Money \"0\"", first);
        Assert.Contains("UIGameStart/Toggle_HandleMod [toggle on]", first);
        Assert.Contains("UIGameStart/Toggle_ScreenMod [toggle off]", first);
        Assert.Contains("UIGameDailyReward/Content/Day1/Text_Coins \"+10\"", first);
        Assert.Contains("UIGameDailyReward/Button_Getx2 [button]", first);
        Assert.DoesNotContain("Exception", first);

        string second = Player.Play(data, "screen");
        Assert.Contains("UIGameStart/Button_Start [button]", second);
        Assert.DoesNotContain("UIGameDailyReward", second);
    }
}
