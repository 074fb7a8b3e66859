/*
 * Launches on a save with score, coins, roles and a gift taken an hour ago, then checks that the
 * values come back, that signing in today shows no daily reward, and that absent keys are written
 * with defaults.
 */
using System;
using System.Globalization;
using Xunit;

public class SavingTest
{
    [Fact]
    public void SavedProgressReadsBackAndMissingKeysTakeTheirDefaults()
    {
        string data = Player.Returning("\"PlayerScore\":300,\"PlayerToken\":40,\"PlayerRole\":2,\"PlayerRoles\":[1,2],\"TokenReward\":\""
            + DateTime.Now.AddHours(-1).ToString(CultureInfo.InvariantCulture) + "\"");
        string output = Player.Play(data, "screen; click Button_Player; screen");
        Assert.Contains("PlatformUtil.OnUploadScore 300", output);
        Assert.Contains("UIGameStart/GoldPanel/Text_Money \"40\"", Player.Part(output, "screen"));
        Assert.DoesNotContain("UIGameDailyReward", output);
        string rolePage = Player.Part(output, "screen", 1);
        Assert.Contains("UIGamePlayer/Des \"Bought with 100 coins\"", rolePage);
        Assert.Contains("UIGamePlayer/Button_StartGame [button]", rolePage);
        // The eight-hour gift countdown, less the hour already gone, shows 06:59.
        Assert.Contains("UIGamePlayer/Image_Received/Text_Time \"06:59:", rolePage);
        // MusicOpen and OperationModel were never given, so 1 and 2 are the defaults written back.
        Assert.Equal(1, (int)Player.Saved(data)["MusicOpen"]);
        Assert.Equal(2, (int)Player.Saved(data)["OperationModel"]);
        Assert.Equal(300, (int)Player.Saved(data)["PlayerScore"]);
    }
}
