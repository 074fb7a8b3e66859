/*
 * Ends runs on the clearing screen by refusing the revive, then checks the best score and the
 * clearing panel's buttons. A beaten best is shown, uploaded and saved, while an unbeaten one
 * stays put. The ad, share and rate buttons each make their platform call, and Continue goes back
 * to the start screen. An interstitial is shown only on the first Continue, and never when NotAds
 * is set.
 */
using System.Text.RegularExpressions;
using Xunit;

public class GameOverTest
{
    /// <summary>
    /// Starts a run and waits for the revive offer. It then lets 150 frames pass, so that the
    /// refuse button is there, refuses, and returns the clearing screen.
    /// </summary>
    private static string Over(Session game)
    {
        game.Send("click Button_Start");
        Player.Until(game, "frames 10; screen", "Resurrection/Image/Button_Agree [button]", 100);
        return game.Send("frames 150; click Button_Refuse; screen");
    }

    [Fact]
    public void ClearingShowsAndSavesABeatenBestAndItsButtonsRewardShareRateAndGoBack()
    {
        string data = Player.Returning("\"PlayerScore\":50");
        using (Session game = new Session(data))
        {
            string over = Over(game);
            // Reads the best score shown on the clearing panel. With a saved best of 50 it must
            // have risen, been uploaded with exactly that value, and been saved.
            string best = Regex.Match(over, "Clearing/Image_MaxScore/Text_MaxScore \"(\\d+)\"").Groups[1].Value;
            Assert.True(int.Parse(best) > 50);
            Assert.Contains("PlatformUtil.OnUploadScore " + best, over);
            Assert.Equal(int.Parse(best), (int)Player.Saved(data)["PlayerScore"]);

            // Sixty frames after the ad button is clicked, the money reads 50 and the button is
            // gone from the panel. Share and Collection are clicked after that screen, so their
            // platform calls appear only in the full output.
            string buttons = game.Send("click Button_WatchAdvertise; frames 60; screen; click Button_Share; click Button_Collection");
            Assert.Contains("UIGameRun/GoldPanel/Text_Money \"50\"", buttons);
            Assert.DoesNotContain("Button_WatchAdvertise", Player.Part(buttons, "screen"));
            Assert.Equal(50, (int)Player.Saved(data)["PlayerToken"]);
            Assert.Matches("PlatformUtil.OnNativeShare .+ \\[Texture2D 1000x1000\\]", buttons);
            Assert.Contains("PlatformUtil.OnGoAppStore", buttons);

            string back = game.Send("click Clearing/Button_Continue; frames 2; screen; world");
            Assert.Contains("PlatformUtil.OnShowAdInterstitial INTER_AD_1", back);
            Assert.Contains("UIGameStart/Button_Start [button]", back);
            Assert.True(Player.Positions(back, "Role01")[0].z < 1);

            // A second game over in the same session: this time its Continue brings no
            // interstitial.
            Over(game);
            Assert.DoesNotContain("INTER_AD_1", game.Send("click Clearing/Button_Continue; frames 2"));
        }
    }

    [Fact]
    public void AnUnbeatenBestStaysAndNoAdsMeansNoInterstitial()
    {
        string data = Player.Returning("\"PlayerScore\":5000,\"NotAds\":1");
        using (Session game = new Session(data))
        {
            string over = Over(game);
            Assert.Contains("Clearing/Image_MaxScore/Text_MaxScore \"5000\"", over);
            Assert.DoesNotContain("OnUploadScore", over);
            Assert.DoesNotContain("INTER_AD_1", game.Send("click Clearing/Button_Continue; frames 2"));
        }
        // This is read after the session is disposed, so it sees what the game left saved at the
        // end.
        Assert.Equal(5000, (int)Player.Saved(data)["PlayerScore"]);
    }
}
