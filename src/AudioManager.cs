/*
 * Plays looping background music and one-shot sound effects through two AudioSources on one object
 * that survives scene loads, loading each clip by its enum name from the Audio folder under
 * Resources.
 */
using UnityEngine;

/// <summary>
/// 音频管理：背景音乐循环播放，音效单次播放，音频来自Resources/Audio
/// </summary>
public class AudioManager : MonoSingletonBase<AudioManager>
{
    private AudioSource musicSource;
    private AudioSource soundSource;

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        // The null check stops a second Init call from adding another pair of sources.
        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
            soundSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlayMusic(MusicName musicName)
    {
        musicSource.clip = Resources.Load<AudioClip>("Audio/" + musicName);
        musicSource.loop = true;
        musicSource.Play();
    }

    public void PlaySound(SoundName soundName, float volume = 1f)
    {
        // PlayOneShot lets clicks overlap on the one source without cutting each other off.
        soundSource.PlayOneShot(Resources.Load<AudioClip>("Audio/" + soundName), volume);
    }
}
