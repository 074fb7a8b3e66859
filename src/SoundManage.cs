/*
 * Plays one-shot sound effects and looping background music and triggers vibration, each gated by
 * on/off settings from GamePlayerPrefsManager. Init must run first: it creates the two
 * AudioSources and reads the settings that the other methods use. Clips are loaded from Resources
 * by AudioData index on every request, so GameStaticDataManager.LoadData must have run before.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds and background music, and vibrates, each as the settings allow. The
/// constants are AudioData indexes.
/// </summary>
public class SoundManage : Singleton<SoundManage>
{
    public const int Music = 1;
    public const int Click = 2;
    public const int ManDeath = 3;
    public const int ManInjured = 4;
    public const int AccStart = 5;
    public const int AccEnd = 6;
    public const int Gold = 7;
    public const int GoldCoins = 8;
    public const int NextState = 9;
    public const int ZombieHit = 10;
    public const int ZombieHitZ = 11;
    public const int NormalZombieDeath = 12;
    public const int BigZombieDeath = 13;
    public const int FlyZombieDeath = 14;
    public const int LongZombieDeath = 15;
    public const int BatDeath = 16;

    private AudioSource musicSource;
    private AudioSource soundSource;
    private bool isSoundOpen;
    private bool isShockOpen;

    public void Init()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        // The music clip is loaded once here and looped on its own source.
        musicSource.clip = GetAudioClipBaseIndex(Music);
        soundSource = gameObject.AddComponent<AudioSource>();
        // A setting counts as on only when stored as exactly 1; any other value means off.
        isSoundOpen = GamePlayerPrefsManager.Instance.GetIntData(GamePlayerPrefsManager.SoundOpen) == 1;
        isShockOpen = GamePlayerPrefsManager.Instance.GetIntData(GamePlayerPrefsManager.ShockOpen) == 1;
        // The music setting is not kept in a field; it starts or stops the music source at once.
        SetMusicOpen(GamePlayerPrefsManager.Instance.GetIntData(GamePlayerPrefsManager.MusicOpen) == 1);
    }

    public AudioClip GetAudioClipBaseIndex(int _index)
    {
        AudioData data = GameStaticDataManager.GetAudioDataBaseIndex(_index);
        // An unknown index gives null data, and reading its Path then throws; a path with no clip
        // gives null, which PlayMusic skips.
        return Resources.Load<AudioClip>(data.Path + "/" + data.Resource);
    }

    /// <summary>
    /// Plays the clip once, when sound is on.
    /// </summary>
    public void PlayMusic(AudioClip _clip)
    {
        if (isSoundOpen && _clip != null)
        {
            // Effects go to the second source, so they never stop or replace the looping music.
            soundSource.PlayOneShot(_clip);
        }
    }

    public void PlayShcok()
    {
        if (isShockOpen)
        {
            Handheld.Vibrate();
        }
    }

    public void SetSoundOpen(bool _isOpen)
    {
        isSoundOpen = _isOpen;
    }

    public void SetMusicOpen(bool _isOpen)
    {
        if (_isOpen)
        {
            musicSource.Play();
        }
        else
        {
            musicSource.Stop();
        }
    }

    public void SetShcokOpen(bool _isOpen)
    {
        isShockOpen = _isOpen;
    }
}
