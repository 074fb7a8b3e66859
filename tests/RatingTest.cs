/*
 * Runs the player from a fresh data folder and checks whether the rating page (UIGameEvaluate)
 * opens over the end-of-run clearing page, and that closing it leaves that page in place.
 */
using Xunit;

public class RatingTest
{
    /// <summary>
    /// Shared opening: takes the day-one reward, starts a run and plays 500 frames.
    /// </summary>
    private const string Run = "click Button_Get; frames 60; click Button_Start; frames 500; ";

    [Fact]
    public void RunThatFirstPassesTwoHundredShowsTheRatingPromptOverTheClearingScreen()
    {
        string output = Player.Play(Player.NewData(), Run + "click Button_Agree; frames 1700; screen; click Button_Close; screen");
        string prompt = Player.Part(output, "screen");
        Assert.Contains("UIGameEvaluate/Star/Button_Ok [button]", prompt);
        Assert.Contains("UIGameRun/Clearing/Button_Continue [button]", prompt);
        string closed = Player.Part(output, "screen", 1);
        Assert.DoesNotContain("UIGameEvaluate", closed);
        Assert.Contains("UIGameRun/Clearing/Button_Continue [button]", closed);
    }

    [Fact]
    public void RunThatPassesNoMarkShowsNoRatingPrompt()
    {
        string output = Player.Play(Player.NewData(), Run + "frames 500; screen");
        Assert.Contains("UIGameRun/Clearing/Button_Continue [button]", output);
        Assert.DoesNotContain("UIGameEvaluate", output);
    }
}
