/*
 * Follows the monsters of runs from returning data, reading ground positions from world dumps and
 * the score from screen dumps. It covers walkers closing in and costing lives, a kill bringing a
 * newcomer and then the next stage, flyers and Long monsters with their throwers, and the boost
 * with its combo bonus. Timings are counted in frames, with 5 frames taken as a tenth of a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MonsterTest
{
    /// <summary>
    /// Measures distance on the ground plane only; the height of the positions plays no part.
    /// </summary>
    private static double Distance((float x, float z) a, (float x, float z) b)
    {
        return Math.Sqrt(Math.Pow(a.x - b.x, 2) + Math.Pow(a.z - b.z, 2));
    }

    [Fact]
    public void MonstersComeFromAfarChaseAndEachContactCostsOneLifeInTwoSeconds()
    {
        using (Session game = new Session(Player.Returning()))
        {
            string first = game.Send("click Button_Start; frames 1; world");
            (float x, float z) me = Player.Positions(first, "Role01")[0];
            List<double> start = Player.Positions(first, "Zombie01").Select(z => Distance(z, me)).ToList();
            Assert.Equal(2, start.Count);
            Assert.All(start, d => Assert.InRange(d, 50, 112));
            string later = game.Send("frames 50; world");
            me = Player.Positions(later, "Role01")[0];
            List<double> chased = Player.Positions(later, "Zombie01").Select(z => Distance(z, me)).ToList();
            // After 50 frames both walkers are nearer the role than at the start, even though the
            // role has moved, so they are following it.
            Assert.True(chased[0] < start[0] && chased[1] < start[1]);

            List<int> hits = new List<int>();
            // Steps 5 frames at a time from frame 51 until three vibrations are seen or frame 600
            // is reached. Each vibration counts as a hit, recorded at the first frame of its step.
            for (int frame = 51; frame < 600 && hits.Count < 3; frame += 5)
                if (game.Send("frames 5").Contains("Handheld.Vibrate")) hits.Add(frame);
            Assert.Equal(3, hits.Count);
            // At 50 frames a second, one life every two seconds means 100 frames between hits.
            // Because hits are recorded only to the nearest 5-frame step, the bound is 95.
            Assert.True(hits[1] - hits[0] >= 95 && hits[2] - hits[1] >= 95);
            // After three hits, the first life image is gone from the health bar.
            Assert.DoesNotContain("Hp_Bg01/Image", game.Send("frames 1; screen"));
        }
    }

    /// <summary>
    /// Parses the first Text_Score number in a screen dump. A screen without one gives an empty
    /// group, and int.Parse throws on it.
    /// </summary>
    private static int Score(string screen)
    {
        return int.Parse(Regex.Match(screen, "Text_Score \"(\\d+)\"").Groups[1].Value);
    }

    [Fact]
    public void AKilledMonsterScoresAnotherOfItsKindComesAndPassingTheStageBringsTheNext()
    {
        using (Session game = new Session(Player.Returning()))
        {
            string before = game.Send("click Button_Start; frames 5; world; screen");
            string after = game.Send("frames 5; world; screen");
            // Steps 5 frames at a time until the score jumps by 10 or more in one step, which is
            // taken as a kill. Until then, no flyer or Long monster may appear.
            while (Score(after) - Score(before) < 10)
            {
                Assert.DoesNotContain("Zombie03", after + before);
                Assert.DoesNotContain("Zombie04", after + before);
                before = after;
                after = game.Send("frames 5; world; screen");
            }
            List<(float x, float z)> monsters = Player.Positions(after, "Zombie01");
            // The newcomer is the one Zombie01 more than 5 units from every Zombie01 of the step
            // before. It arrives 50 to 112 units from the role, the same range as at the start.
            Assert.Equal(Player.Positions(before, "Zombie01").Count + 1, monsters.Count);
            (float x, float z) newcomer = monsters.Single(m => Player.Positions(before, "Zombie01").All(b => Distance(m, b) > 5));
            Assert.InRange(Distance(newcomer, Player.Positions(after, "Role01")[0]), 50, 112);
            // The score is still below 100 here, so the next stage has not begun. The Long monster
            // that is then awaited must come at a score of 100 or more.
            Assert.True(Score(after) < 100);

            string stage = Player.Until(game, "frames 5; world; screen", "Zombie04", 100);
            Assert.True(Score(stage) >= 100);
        }
    }

    [Fact]
    public void FlyersHoldTheirHeightAndALongMonsterSendsOutThrowersThatDieWithIt()
    {
        using (Session game = new Session(Player.Returning()))
        {
            string world = Player.Until(game, "click Button_Start; frames 5; world", "Zombie04 (", 100);
            (float x, float y, float z) mark = Player.Points(world, "Zombie04")[0];
            (float x, float y, float z) thrower = Player.Points(world, "Zombie05").Single();
            Assert.Equal(3.5f, thrower.y);
            Assert.InRange(Distance((thrower.x, thrower.z), (mark.x, mark.z)), 0, 3.5);
            int frame = 0, gone = -1, regrown = -1;
            // Steps until a second Long monster appears or 1000 frames pass. Gone is the first
            // frame with no thrower out, and regrown is the first frame after it with one thrower
            // back.
            for (; frame < 1000 && Player.Points(world, "Zombie04").Count < 2; frame += 5)
            {
                Assert.All(Player.Points(world, "Zombie03"), flyer => Assert.Equal(4f, flyer.y));
                int throwers = Player.Points(world, "Zombie05").Count;
                if (throwers == 0 && gone < 0) gone = frame;
                if (throwers == 1 && gone >= 0 && regrown < 0) regrown = frame;
                world = game.Send("frames 5; world");
            }
            // A new thrower comes 145 to 160 frames after the last one went, about three seconds
            // at 50 frames a second.
            Assert.InRange(regrown - gone, 145, 160);
            List<(float x, float z)> longs = Player.Positions(world, "Zombie04");
            (float x, float z) newThrower = Player.Positions(world, "Zombie05").Single();
            // The new thrower is close to one Long monster and more than 10 units from the other,
            // so it came from just one of them.
            Assert.InRange(longs.Min(l => Distance(l, newThrower)), 0, 3.5);
            Assert.True(Distance(longs[0], newThrower) > 10 || Distance(longs[1], newThrower) > 10);
        }
    }

    [Fact]
    public void NearMonstersTheBoostStartsAndEachKillDuringItAddsTheComboBonus()
    {
        using (Session game = new Session(Player.Returning(), 2))
        {
            game.Send("click Button_Start");
            string boost = Player.Until(game, "frames 5; world; screen", "AccState_Image", 200);
            float z = Player.Positions(boost, "Role01")[0].z;
            string before = game.Send("frames 5; world; screen"), after = game.Send("frames 5; screen");
            // During the boost the role covers about 2 units in 5 frames. The check after the
            // boost expects about 1 unit.
            Assert.InRange(Player.Positions(before, "Role01")[0].z - z, 1.9, 2.1);
            while (!after.Contains("Combo/Text_Num \"1\""))
            {
                before = after;
                after = game.Send("frames 5; screen");
            }
            // A walker's 10 and no bonus for the first kill of the combo, with a tenth of a second's score.
            Assert.Equal(1 + 10, Score(after) - Score(before));
            while (!after.Contains("Combo/Text_Num \"3\""))
            {
                before = after;
                after = game.Send("frames 5; screen");
            }
            // A Long monster's 30 and a flyer's 15 in one step, the second and third kills: 2 and 4 more.
            Assert.Equal(1 + 30 + 15 + 2 * (2 - 1) + 2 * (3 - 1), Score(after) - Score(before));
            string spent = after;
            // Allows up to 200 steps of 5 frames for the boost icon to disappear.
            for (int i = 0; i < 200 && spent.Contains("AccState_Image"); i++) spent = game.Send("frames 5; screen; world");
            Assert.DoesNotContain("AccState_Image", spent);
            z = Player.Positions(spent, "Role01")[0].z;
            Assert.InRange(Player.Positions(game.Send("frames 5; world"), "Role01")[0].z - z, 0.9, 1.1);
        }
    }
}
