using System;
using System.Linq;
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
                double heading = Math.Atan2(coin.x - me.x, coin.z - me.z);
                screen = game.Send(FormattableString.Invariant($"drag TouchPanel {Math.Sin(heading) * 100:F0} {Math.Cos(heading) * 100:F0}; frames 5; screen"));
            }
            Assert.Contains("UIGameRun/GoldPanel/Text_Money \"1\"", screen);
        }
        Assert.Equal(1, (int)Player.Saved(data)["PlayerToken"]);
    }
}
