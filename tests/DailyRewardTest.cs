/*
 * Drives the daily sign-in page through runs on one data folder and reads back what was saved. It
 * covers Get, the doubled Get through a rewarded ad, the seventh-day slot and a role's per-day
 * sign-in counter. Because the same data is handed to a later Play, later checks see what earlier
 * runs saved.
 */
using Xunit;

public class DailyRewardTest
{
    [Fact]
    public void GetCountsTheCoinsUpSavesTheSignInAndClosesThePageAfterASecond()
    {
        string data = Player.NewData();
        // Fifteen frames after Get, the coins are still counting up, so the total shows a single
        // digit from 1 to 9. Forty-five frames later the page is gone and the total has reached
        // 10.
        string output = Player.Play(data, "click Button_Get; frames 15; screen; frames 45; screen", language: "de_DE.UTF-8");
        string counting = Player.Part(output, "screen");
        Assert.Contains("UIGameDailyReward/Content/Day1/Static_Image", counting);
        Assert.Matches("UIGameStart/GoldPanel/Text_Money \"[1-9]\"", counting);
        string closed = Player.Part(output, "screen", 1);
        Assert.DoesNotContain("UIGameDailyReward", closed);
        Assert.Contains("UIGameStart/GoldPanel/Text_Money \"10\"", closed);
        Assert.Equal(10, (int)Player.Saved(data)["PlayerToken"]);
        Assert.Equal(1, (int)Player.Saved(data)["SignInData"]["SignInCount"]);
        // Signed in in German, started again in the machine's own language: no reward page today.
        string again = Player.Play(data, "screen");
        Assert.Contains("UIGameStart/Button_Start [button]", again);
        Assert.DoesNotContain("UIGameDailyReward", again);
    }

    [Fact]
    public void GetTwiceGoesThroughARewardedAdAndGivesDoubleCoins()
    {
        string data = Player.NewData();
        string output = Player.Play(data, "click Button_Getx2; frames 100; screen");
        Assert.Contains("PlatformUtil.OnShowAdRewarded DailyRewardDouble", output);
        Assert.Contains("UIGameStart/GoldPanel/Text_Money \"20\"", output);
        Assert.Equal(20, (int)Player.Saved(data)["PlayerToken"]);
    }

    [Fact]
    public void SeventhDayShowsSlotSevenAndGivesItsCoins()
    {
        // With daysAgo 1 and six sign-ins, today is the seventh. PlayerToken 0 means the 100 read
        // afterwards comes entirely from this reward.
        string data = Player.Returning("\"PlayerToken\":0", daysAgo: 1, signIns: 6);
        string output = Player.Play(data, "screen; click Button_Get; frames 100; screen");
        string before = Player.Part(output, "screen");
        Assert.Contains("Content/Day6/Static_Image", before);
        Assert.DoesNotContain("Content/Day7/Static_Image", before);
        // This is checked on the whole output, so no exception may be logged at any point in the
        // run.
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("UIGameStart/GoldPanel/Text_Money \"100\"", Player.Part(output, "screen", 1));
        Assert.Equal(100, (int)Player.Saved(data)["PlayerToken"]);
        Assert.Equal(7, (int)Player.Saved(data)["SignInData"]["SignInCount"]);
    }

    [Fact]
    public void SignInRoleGainsADayADayUpToItsPrice()
    {
        // Role 3 starts at "2" with its last sign-in a day ago. The first start raises it to "3",
        // and a second start leaves it at "3". The values are stored as strings.
        string data = Player.Returning("\"SingleSignInCount\":{\"3\":\"2\"}", daysAgo: 1);
        Player.Play(data, "screen");
        Assert.Equal("3", (string)Player.Saved(data)["SingleSignInCount"]["3"]);
        Player.Play(data, "screen");
        Assert.Equal("3", (string)Player.Saved(data)["SingleSignInCount"]["3"]);
    }
}
