using System;
using Xunit;

public class DailyRewardTest
{
    private static string SignedIn(int days, int token)
    {
        string data = Player.NewData();
        Player.Save(data, "{\"FirstLogin\":0,\"PlayerToken\":" + token + ",\"SignInData\":{\"SignInTime\":\""
            + DateTime.Now.AddDays(-1).ToString() + "\",\"SignInCount\":" + days + "}}");
        return data;
    }

    [Fact]
    public void SeventhDayShowsSlotSevenAndGivesItsCoins()
    {
        string data = SignedIn(6, 0);
        string output = Player.Play(data, "screen; click Button_Get; frames 100; screen");
        string before = Player.Part(output, "screen");
        Assert.Contains("Content/Day6/Static_Image", before);
        Assert.DoesNotContain("Content/Day7/Static_Image", before);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("UIGameStart/GoldPanel/Text_Money \"100\"", Player.Part(output, "screen", 1));
        Assert.Equal(100, (int)Player.Saved(data)["PlayerToken"]);
        Assert.Equal(7, (int)Player.Saved(data)["SignInData"]["SignInCount"]);
    }
}
