/*
 * Plays runs from returning data until the revive panel appears, then follows both choices.
 * Agreeing goes through a rewarded ad, a countdown and a run that can no longer be revived.
 * Refusing goes straight to the clearing screen.
 */
using Xunit;

public class DeathTest
{
    /// <summary>
    /// The revive panel's agree button, used as the text to wait for as the sign that the role has
    /// died.
    /// </summary>
    private const string Dead = "Resurrection/Image/Button_Agree [button]";

    [Fact]
    public void ReviveAfterAnAdGoesOnWithFullLifeAndTheNextDeathHasNoReviveLeft()
    {
        using (Session game = new Session(Player.Returning()))
        {
            game.Send("click Button_Start");
            string dead = Player.Until(game, "frames 5; screen", Dead, 200);
            Assert.DoesNotContain("Button_Refuse", dead);
            string half = game.Send("frames 150; screen");
            Assert.Contains("Resurrection/Image/Button_Refuse [button]", half);
            // The regex accepts a fill from 0.40 to 0.59, so 150 frames after the death the revive
            // timer has run down to about half.
            Assert.Matches("Image_TimeCountdown \\[fill 0\\.[45]\\d\\]", half);
            // Screens are taken 20, 70, 120 and 170 frames after Agree. The countdown reads 3, 2
            // and 1, fifty frames apart. The fourth screen shows the run going on, with the first
            // and third life images back.
            string revive = game.Send("click Button_Agree; frames 20; screen; frames 50; screen; frames 50; screen; frames 50; screen");
            Assert.Contains("PlatformUtil.OnShowAdRewarded ReviveReward", revive);
            Assert.Contains("Text_Countdown \"3\"", Player.Part(revive, "screen"));
            Assert.Contains("Text_Countdown \"2\"", Player.Part(revive, "screen", 1));
            Assert.Contains("Text_Countdown \"1\"", Player.Part(revive, "screen", 2));
            string again = Player.Part(revive, "screen", 3);
            Assert.Contains("UIGameRun/Hp/Image_Hp_Bg01/Image", again);
            Assert.Contains("UIGameRun/Hp/Image_Hp_Bg03/Image", again);
            Assert.Contains("UIGameRun/Button_Pause [button]", again);
            string over = again;
            // Allows up to 400 steps of 5 frames, 2000 frames in all, for the run to end. Since
            // the revive is spent, no step may show the revive panel again.
            for (int i = 0; i < 400 && !over.Contains("Clearing/Button_Continue"); i++)
            {
                over = game.Send("frames 5; screen");
                Assert.DoesNotContain("Resurrection", over);
            }
            Assert.Contains("UIGameRun/Clearing/Button_Continue [button]", over);
        }
    }

    [Fact]
    public void RefusingTheReviveGoesToTheClearingScreen()
    {
        using (Session game = new Session(Player.Returning()))
        {
            game.Send("click Button_Start");
            Player.Until(game, "frames 5; screen", Dead, 200);
            // The 150 frames are needed because the refuse button is not offered right after the
            // death.
            string over = game.Send("frames 150; click Button_Refuse; screen");
            Assert.Contains("UIGameRun/Clearing/Button_Continue [button]", over);
            Assert.DoesNotContain("Resurrection", over);
        }
    }
}
