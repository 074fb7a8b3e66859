/*
 * Drives the role page (UIGamePlayer), with a new process per launch: which role it opens at,
 * buying a role with coins, taking one by sign-in days, and the rewarded-ad coin gift with its
 * eight-hour countdown, checking both the screen and the saved keys.
 */
using Xunit;

public class RolePageTest
{
    [Fact]
    public void OpensAtTheSuggestedRoleAndBuysItWithCoinsForTheNextRun()
    {
        // With 150 coins the page opens at the 100-coin role, and buying it leaves 50.
        string data = Player.Returning("\"PlayerToken\":150");
        string output = Player.Play(data, "click Button_Player; screen; click Button_BuyPlayer; frames 10; screen; frames 60; screen; click Button_StartGame; frames 2; world");
        Assert.Contains("UIGamePlayer/Des \"Bought with 100 coins\"", Player.Part(output, "screen"));
        Assert.Contains("UIGamePlayer/Button_BuyPlayer/Text \"100\"", Player.Part(output, "screen"));
        // Ten frames after buying, the money text is still counting down between 149 and 100;
        // after 60 more frames it reads 50.
        Assert.Matches("UIGamePlayer/GoldPanel/Text_Money \"1[0-4][0-9]\"", Player.Part(output, "screen", 1));
        Assert.Contains("UIGamePlayer/GoldPanel/Text_Money \"50\"", Player.Part(output, "screen", 2));
        Assert.Contains("UIGamePlayer/Button_StartGame [button]", Player.Part(output, "screen", 2));
        // The bought role is also the one in play: the world lists a Role02 object.
        Assert.Contains("Role02 ", Player.Part(output, "world"));
        Assert.Equal(50, (int)Player.Saved(data)["PlayerToken"]);
        Assert.Equal(2, (int)Player.Saved(data)["PlayerRole"]);
        Assert.Equal("[1,2]", Player.Saved(data)["PlayerRoles"].ToJson());
    }

    [Fact]
    public void TooFewCoinsBuyNothingAndDragsTurnThePagesBothWays()
    {
        string data = Player.Returning("\"PlayerToken\":10");
        // With 10 coins the page needs one leftward drag to reach the 100-coin role and a second
        // to reach the sign-in role, and a rightward drag turns back; the buy click in between
        // changes nothing.
        string output = Player.Play(data, "click Button_Player; drag RoleScroll -300 0; click Button_BuyPlayer; screen; drag RoleScroll -300 0; screen; drag RoleScroll 300 0; screen");
        Assert.Contains("UIGamePlayer/Des \"Bought with 100 coins\"", Player.Part(output, "screen"));
        Assert.Contains("UIGamePlayer/GoldPanel/Text_Money \"10\"", Player.Part(output, "screen"));
        Assert.Contains("UIGamePlayer/Des \"Yours after 3 days of sign-in\"", Player.Part(output, "screen", 1));
        Assert.Contains("UIGamePlayer/Des \"Bought with 100 coins\"", Player.Part(output, "screen", 2));
        Assert.Equal(10, (int)Player.Saved(data)["PlayerToken"]);
        Assert.Equal("[1]", Player.Saved(data)["PlayerRoles"].ToJson());
    }

    [Fact]
    public void SignInRoleCanBeTakenOnlyOnceItsDaysReachThePrice()
    {
        // The count saved under "3" is set against the role's three-day price: 2 shows "2/3 Day"
        // and a disabled button, while 3 shows "Get" and opens the page on that role.
        string data = Player.Returning("\"SingleSignInCount\":{\"3\":\"2\"}");
        string early = Player.Play(data, "click Button_Player; drag RoleScroll -300 0; drag RoleScroll -300 0; screen; click Button_GetPlayer");
        Assert.Contains("UIGamePlayer/Button_GetPlayer [button disabled]", early);
        Assert.Contains("UIGamePlayer/Button_GetPlayer/Text \"2/3 Day\"", early);
        Assert.Equal("[1]", Player.Saved(data)["PlayerRoles"].ToJson());

        data = Player.Returning("\"SingleSignInCount\":{\"3\":\"3\"}");
        string ready = Player.Play(data, "click Button_Player; screen; click Button_GetPlayer; screen");
        Assert.Contains("UIGamePlayer/Button_GetPlayer/Text \"Get\"", Player.Part(ready, "screen"));
        Assert.Contains("UIGamePlayer/Button_StartGame [button]", Player.Part(ready, "screen", 1));
        Assert.Equal("[1,3]", Player.Saved(data)["PlayerRoles"].ToJson());
        Assert.Equal(3, (int)Player.Saved(data)["PlayerRole"]);
    }

    [Fact]
    public void GiveMoneyAddsTheAdRewardAndCountsEightHoursDownAcrossReopening()
    {
        string data = Player.Returning("\"PlayerToken\":10");
        // The gift adds 50 coins (10 to 60) and hides Button_GiveMoney; the countdown from eight
        // hours keeps running while the page is closed and reopened.
        string output = Player.Play(data, "click Button_Player; click Button_GiveMoney; frames 60; screen; click UIGamePlayer/Button_Black; screen; click Button_Player; frames 50; screen", language: "de_DE.UTF-8");
        Assert.Contains("PlatformUtil.OnShowAdRewarded TokenReward", output);
        Assert.Contains("UIGamePlayer/GoldPanel/Text_Money \"60\"", Player.Part(output, "screen"));
        Assert.Contains("UIGamePlayer/Image_Received/Text_Time \"07:59:5", Player.Part(output, "screen"));
        Assert.DoesNotContain("Button_GiveMoney", Player.Part(output, "screen"));
        Assert.Contains("UIGameStart/Button_Start [button]", Player.Part(output, "screen", 1));
        Assert.Contains("UIGamePlayer/Image_Received/Text_Time \"07:5", Player.Part(output, "screen", 2));
        Assert.Equal(60, (int)Player.Saved(data)["PlayerToken"]);
        Assert.True(Player.Saved(data).Keys.Contains("TokenReward"));
        // Saved in German, read back in the machine's own language.
        Assert.Contains("UIGamePlayer/Image_Received/Text_Time \"07:5", Player.Play(data, "click Button_Player; frames 5; screen"));
    }
}
