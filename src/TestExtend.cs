/*
 * Extension methods on any Component: one plays the click sound through SoundManage, one switches
 * its GameObject on or off.
 */
using UnityEngine;

public static class TestExtend
{
    /// <summary>
    /// Plays the click sound.
    /// </summary>
    public static void PlayAudio(this Component _component)
    {
        Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.Click));
    }

    public static void SetActive(this Component _component, bool _value)
    {
        _component.gameObject.SetActive(_value);
    }
}
