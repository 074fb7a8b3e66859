/*
 * Switches sound, music and shock off on the settings page, then on again in the next launch,
 * checking the page's buttons, the audio log and the saved flags.
 */
using Xunit;

public class SettingsTest
{
    [Fact]
    public void EachSettingSwitchesOffAndBackOnIsSavedAndReadBack()
    {
        string data = Player.Returning();
        // Sound goes off first, so the later clicks play no click sound.
        string off = Player.Play(data, "click Button_Setting; click Button_SoundOpen; click Button_MusicOpen; click Button_ShockOpen; screen; click Button_Black; screen");
        Assert.Contains("AudioSource: stop Music", off);
        Assert.DoesNotContain("play once", Player.Part(off, "click Button_MusicOpen"));
        string page = Player.Part(off, "screen");
        Assert.Contains("UIGameSetting/Button_SoundClose [button]", page);
        Assert.Contains("UIGameSetting/Button_MusicClose [button]", page);
        Assert.Contains("UIGameSetting/Button_ShockClose [button]", page);
        Assert.DoesNotContain("Open [button]", page);
        Assert.Contains("UIGameStart/Button_Start [button]", Player.Part(off, "screen", 1));
        Assert.Equal(0, (int)Player.Saved(data)["SoundOpen"]);
        Assert.Equal(0, (int)Player.Saved(data)["MusicOpen"]);
        Assert.Equal(0, (int)Player.Saved(data)["ShockOpen"]);

        string on = Player.Play(data, "click Button_Setting; screen; click Button_SoundClose; click Button_MusicClose; click Button_ShockClose; screen");
        // Music stays silent at launch while MusicOpen is 0 and starts only when Button_MusicClose
        // is clicked; sound came back one click earlier, so that click is heard.
        Assert.DoesNotContain("AudioSource: play Music", on.Substring(0, on.IndexOf("> click Button_MusicClose")));
        Assert.Contains("UIGameSetting/Button_MusicClose [button]", Player.Part(on, "screen"));
        // Sound is still off when the settings button is clicked.
        Assert.DoesNotContain("play once", Player.Part(on, "click Button_Setting"));
        Assert.Contains("AudioSource: play Music", Player.Part(on, "click Button_MusicClose"));
        Assert.Contains("AudioSource: play once Click", Player.Part(on, "click Button_MusicClose"));
        Assert.DoesNotContain("Close [button]", Player.Part(on, "screen", 1));
        Assert.Equal(1, (int)Player.Saved(data)["ShockOpen"]);
    }
}
