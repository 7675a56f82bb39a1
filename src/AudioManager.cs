/*
 * Music and sounds, on two AudioSources of the boot scene's persistent object. Clips are loaded by
 * name from Resources/Audio/ and kept. The music and sound volumes are kept in PlayerPrefs, so they
 * survive a restart.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance = null;

    public static float music_volume = 1f;
    public static float sound_volume = 1f;

    AudioSource m_bgm;
    AudioSource m_sound;
    Dictionary<string, AudioClip> m_clips = new Dictionary<string, AudioClip>();

    void Awake()
    {
        // A second copy (the boot scene loaded again) gives way to the first.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        music_volume = PlayerPrefs.GetFloat("music_volume", 1f);
        sound_volume = PlayerPrefs.GetFloat("sound_volume", 1f);
        m_bgm = gameObject.AddComponent<AudioSource>();
        m_bgm.loop = true;
        m_bgm.volume = music_volume;
        m_sound = gameObject.AddComponent<AudioSource>();
        m_sound.volume = sound_volume;
    }

    // Replaces the music with the named clip, looped.
    public void BGMPlay(string name)
    {
        m_bgm.clip = GetClip(name);
        m_bgm.Play();
    }

    public void SoundPlay(string name)
    {
        m_sound.PlayOneShot(GetClip(name));
    }

    public void BGMSetVolume(float volume)
    {
        music_volume = volume;
        m_bgm.volume = volume;
        PlayerPrefs.SetFloat("music_volume", volume);
        PlayerPrefs.Save();
    }

    public void SoundSetVolume(float volume)
    {
        sound_volume = volume;
        m_sound.volume = volume;
        PlayerPrefs.SetFloat("sound_volume", volume);
        PlayerPrefs.Save();
    }

    AudioClip GetClip(string name)
    {
        AudioClip clip;
        if (!m_clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load<AudioClip>("Audio/" + name);
            m_clips[name] = clip;
        }
        return clip;
    }
}
