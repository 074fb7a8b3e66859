/*
 * Checks that the two control-mode toggles on the start screen decide both the saved
 * OperationModel and the input panel of the run: the screen-mode toggle saves 2 and brings
 * TapPanel, and the handle-mode toggle saves 1 and brings TouchPanel.
 */
using Xunit;

public class ControlModeTest
{
    [Fact]
    public void ModeTogglesSaveTheModeThatPicksTheRunsInputPanel()
    {
        string data = Player.Returning();
        string tap = Player.Play(data, "toggle Toggle_ScreenMod; screen; click Button_Start; frames 2; screen");
        Assert.Contains("UIGameStart/Toggle_HandleMod [toggle off]", Player.Part(tap, "screen"));
        Assert.Equal(2, (int)Player.Saved(data)["OperationModel"]);
        Assert.Contains("UIGameRun/TapPanel", Player.Part(tap, "screen", 1));
        Assert.DoesNotContain("UIGameRun/TouchPanel", tap);

        // This run reuses the same data, so its first screen, taken before any toggle, shows the
        // screen-mode toggle still on from the run before.
        string joystick = Player.Play(data, "screen; toggle Toggle_HandleMod; click Button_Start; frames 2; screen");
        Assert.Contains("UIGameStart/Toggle_ScreenMod [toggle on]", Player.Part(joystick, "screen"));
        Assert.Equal(1, (int)Player.Saved(data)["OperationModel"]);
        Assert.Contains("UIGameRun/TouchPanel", Player.Part(joystick, "screen", 1));
        Assert.DoesNotContain("UIGameRun/TapPanel", joystick);
    }
}
