/*
 * Plays runs in a live session, reading the printed world and screen after each step: the score
 * and lives shown, steering toward coins by joystick or by keys, turning with keys and screen
 * halves, and pausing. Coin counts are read from Text_Money, and positions are parsed from world
 * lines by Player.Positions.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RunTest
{
    [Fact]
    public void RunScoresTenASecondShowsTheRolesLivesAndCoinsThatThePlayerPicksUp()
    {
        string data = Player.Returning("\"OperationModel\":1");
        using (Session game = new Session(data))
        {
            string run = game.Send("click Button_Start; frames 100; screen; world");
            // 100 frames give a score of 19 or 20, and the lives bar shows images up to Bg03 but
            // none under Bg04.
            Assert.Matches("UIGameRun/Text_Score \"(19|20)\"", run);
            Assert.Contains("UIGameRun/Hp/Image_Hp_Bg03/Image", run);
            Assert.DoesNotContain("UIGameRun/Hp/Image_Hp_Bg04", run);
            Assert.NotEmpty(Player.Positions(run, "Gold"));
            string screen = run;
            for (int i = 0; i < 100 && screen.Contains("Text_Money \"0\""); i++)
            {
                string world = game.Send("world");
                (float x, float z) me = Player.Positions(world, "Role01")[0];
                (float x, float z) coin = Player.Positions(world, "Gold").OrderBy(c => Math.Pow(c.x - me.x, 2) + Math.Pow(c.z - me.z, 2)).First();
                // Heading is the angle from +z toward +x, so the drag points straight at the
                // nearest coin with length 100: a coin along +x gives heading π/2 and "drag
                // TouchPanel 100 0".
                double heading = Math.Atan2(coin.x - me.x, coin.z - me.z);
                screen = game.Send(FormattableString.Invariant($"drag TouchPanel {Math.Sin(heading) * 100:F0} {Math.Cos(heading) * 100:F0}; frames 5; screen"));
            }
            Assert.Contains("UIGameRun/GoldPanel/Text_Money \"1\"", screen);
        }
        Assert.Equal(1, (int)Player.Saved(data)["PlayerToken"]);
    }

    [Fact]
    public void ACoinThatThePoolHandsOutAgainCountsOnce()
    {
        using (Session game = new Session(Player.Returning("\"PlayerRole\":2,\"PlayerRoles\":[1,2]")))
        {
            (float x, float z) before = Player.Positions(game.Send("click Button_Start; frames 2; world"), "Role02")[0];
            int coins = 0;
            for (int i = 0; i < 300 && coins < 6; i++)
            {
                string seen = game.Send("frames 2; world; screen");
                (float x, float z) me = Player.Positions(seen, "Role02")[0];
                foreach ((float x, float z) coin in Player.Positions(seen, "Gold").OrderBy(c => Math.Pow(c.x - me.x, 2) + Math.Pow(c.z - me.z, 2)).Take(1))
                {
                    // Angle to the nearest coin minus the direction moved over the last step, in
                    // degrees.
                    double turn = (Math.Atan2(coin.x - me.x, coin.z - me.z) - Math.Atan2(me.x - before.x, me.z - before.z)) * 180 / Math.PI;
                    // Wraps into [-180, 180): 270 becomes (810 % 360) - 180 = -90; adding 540
                    // keeps the left side positive, since the difference of two Atan2 results lies
                    // within ±360.
                    turn = (turn + 540) % 360 - 180;
                    // A held key turns the Sprinter 4 degrees a frame.
                    if (Math.Abs(turn) >= 2) game.Send((turn > 0 ? "hold RightArrow " : "hold LeftArrow ") + Math.Round(Math.Abs(turn) / 4));
                }
                before = me;
                int now = int.Parse(Regex.Match(seen, "Text_Money \"(\\d+)\"").Groups[1].Value);
                // The coin count may rise by at most one per step, so a coin counted twice fails
                // here.
                Assert.InRange(now - coins, 0, 1);
                coins = now;
            }
            Assert.Equal(6, coins);
        }
    }

    [Fact]
    public void KeysAndScreenHalvesTurnThePlayerInTapModeAndTheJoystickSetsItsHeading()
    {
        foreach ((string key, string otherHalf, int side) in new[] { ("LeftArrow", "1000", -1), ("RightArrow", "100", 1) })
        {
            using (Session game = new Session(Player.Returning()))
            {
                // With no OperationModel saved the run is in tap mode; LeftArrow must move the
                // player to x below -3, RightArrow to x above 3.
                game.Send("click Button_Start; hold " + key + " 25; frames 50");
                float turned = Player.Positions(game.Send("world"), "Role01")[0].x;
                Assert.True(turned * side > 3);
                // Touching the other half of the screen (x 1000 or 100) must move x back the other
                // way by more than 3.
                game.Send("touch " + otherHalf + " 1000 50; frames 50");
                Assert.True((Player.Positions(game.Send("world"), "Role01")[0].x - turned) * side < -3);
            }
        }
        using (Session game = new Session(Player.Returning("\"OperationModel\":1")))
        {
            game.Send("click Button_Start; drag TouchPanel -100 0; frames 100");
            Assert.True(Player.Positions(game.Send("world"), "Role01")[0].x < -5);
        }
    }

    [Fact]
    public void PauseStopsTheRunAndContinueCountsThreeTwoOneBeforePlayGoesOn()
    {
        using (Session game = new Session(Player.Returning()))
        {
            game.Send("click Button_Start; frames 50");
            string paused = game.Send("click Button_Pause; screen; world; frames 100; world");
            Assert.Contains("UIGameRun/Pause/Button_Continue [button]", paused);
            // While paused, every Zombie01 keeps the same position over 100 frames.
            Assert.Equal(Player.Points(Player.Part(paused, "world"), "Zombie01"), Player.Points(Player.Part(paused, "world", 1), "Zombie01"));
            // Continue counts down 3, 2, 1 in 50-frame steps, and play resumes with the score held
            // at 9 or 10.
            string counting = game.Send("click Button_Continue; frames 1; screen; frames 50; screen; frames 50; screen; frames 50; screen; world");
            Assert.Contains("Text_Countdown \"3\"", Player.Part(counting, "screen"));
            Assert.Contains("Text_Countdown \"2\"", Player.Part(counting, "screen", 1));
            Assert.Contains("Text_Countdown \"1\"", Player.Part(counting, "screen", 2));
            Assert.Contains("UIGameRun/Button_Pause [button]", Player.Part(counting, "screen", 3));
            Assert.Matches("Text_Score \"(9|10)\"", Player.Part(counting, "screen", 3));
            // The script's own pause and resume commands freeze positions and score too; resuming
            // shows an interstitial ad and restarts the countdown, after which the score reaches
            // 29 or 30.
            string back = game.Send("frames 50; screen; world; pause; frames 100; world; resume; screen; frames 150; frames 50; screen");
            Assert.Matches("Text_Score \"(19|20)\"", Player.Part(back, "screen"));
            Assert.NotEmpty(Player.Points(Player.Part(back, "world"), "Zombie01"));
            Assert.Equal(Player.Points(Player.Part(back, "world"), "Zombie01"), Player.Points(Player.Part(back, "world", 1), "Zombie01"));
            Assert.Equal(Regex.Match(Player.Part(back, "screen"), "Text_Score .*").Value, Regex.Match(Player.Part(back, "screen", 1), "Text_Score .*").Value);
            Assert.Contains("PlatformUtil.OnShowAdInterstitial", Player.Part(back, "resume"));
            Assert.Contains("Text_Countdown \"3\"", Player.Part(back, "screen", 1));
            Assert.Matches("Text_Score \"(29|30)\"", Player.Part(back, "screen", 2));
        }
    }
}
