/*
 * Opens the remove-ads page, presses buy and restore, then refuses; with nothing answering the
 * platform calls, the page closes and no NotAds key is saved.
 */
using Xunit;

public class RemoveAdsTest
{
    [Fact]
    public void OfferAsksThePlatformWhichAnswersUnpaidAndRefuseClosesIt()
    {
        string data = Player.Returning();
        string output = Player.Play(data, "click Button_NoAds; screen; click Button_Buy; click Button_Synchronize; click Button_Refuse; screen");
        Assert.Contains("UIGameNotAds/Request/Static_Image_Bg/Button_Buy [button]", Player.Part(output, "screen"));
        Assert.Contains("PlatformUtil.OnBuyGoogs removeads 2.99 0", output);
        Assert.Contains("PlatformUtil.OnRestoreIAP removeads", output);
        Assert.DoesNotContain("UIGameNotAds", Player.Part(output, "screen", 1));
        Assert.False(Player.Saved(data).Keys.Contains("NotAds"));
    }
}
