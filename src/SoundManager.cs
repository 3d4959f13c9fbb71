/*
 * Plays effects and music through audio sources on one object created on first use. One-shot
 * effects share one source; each looping effect gets its own source keyed by name; music has a
 * looping source of its own and remembers the track name so it can avoid restarts. The switches
 * are read when the class first loads, defaulting to on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects and music. Clips are Resources "sounds/&lt;name&gt;"; a missing clip plays
/// nothing. Looping effects are the long ones StopLongFX stops. The switches are kept in
/// PlayerPrefs.
/// </summary>
public static class SoundManager
{
    const string KEY_MUSIC = "enable_music";
    const string KEY_SOUND = "enable_sound";

    static GameObject root;
    static AudioSource fx_source;
    static AudioSource music_source;
    static string music_name;
    static Dictionary<string, AudioSource> long_fx = new Dictionary<string, AudioSource>();

    public static bool enable_music = PlayerPrefs.GetInt(KEY_MUSIC, 1) == 1;
    public static bool enable_sound = PlayerPrefs.GetInt(KEY_SOUND, 1) == 1;

    static void init()
    {
        // Creation happens only once; DontDestroyOnLoad keeps the object and its sources across
        // scene loads.
        if (root != null)
            return;
        root = new GameObject("SoundManager");
        Object.DontDestroyOnLoad(root);
        fx_source = root.AddComponent<AudioSource>();
        music_source = root.AddComponent<AudioSource>();
        music_source.loop = true;
        music_name = null;
        long_fx.Clear();
    }

    static AudioClip load(string name)
    {
        return Resources.Load("sounds/" + name) as AudioClip;
    }

    public static void PlayFX(string name, bool loop = false, float volume = 1f, float pitch = 1f)
    {
        // With sound off, nothing is loaded or created.
        if (!enable_sound)
            return;
        AudioClip clip = load(name);
        if (clip == null)
            return;
        init();
        if (!loop)
        {
            fx_source.PlayOneShot(clip, volume);
            return;
        }

        // One source per long effect, so playing it again restarts it.
        AudioSource source;
        // A source is made again when its entry is missing or its source was destroyed.
        if (!long_fx.TryGetValue(name, out source) || source == null)
        {
            source = root.AddComponent<AudioSource>();
            long_fx[name] = source;
        }
        source.clip = clip;
        source.loop = true;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }

    public static void StopLongFX()
    {
        foreach (AudioSource source in long_fx.Values)
        {
            if (source != null)
                source.Stop();
        }
    }

    /// <summary>
    /// The free-spins music while free spins remain, else the current theme's music; the music
    /// already playing goes on.
    /// </summary>
    public static void PlayBackgroundMusic()
    {
        if (!enable_music)
            return;
        bool free_spins = World.player != null && World.player.get_free_spins_count() > 0;
        string name = free_spins ? "music_free_spins" : "music_" + ThemeManager.CurrentTheme;
        init();
        // The same track name returns early, so the music already playing is not restarted.
        if (name == music_name)
            return;
        AudioClip clip = load(name);
        music_source.Stop();
        // The name is cleared before the clip check, so a missing clip leaves silence and the next
        // call tries again.
        music_name = null;
        if (clip == null)
            return;
        music_source.clip = clip;
        music_source.Play();
        music_name = name;
    }

    static void StopMusic()
    {
        if (music_source != null)
            music_source.Stop();
        // Clearing the name lets PlayBackgroundMusic start the track again once music is turned
        // back on.
        music_name = null;
    }

    public static void set_enable_music(bool enable)
    {
        enable_music = enable;
        PlayerPrefs.SetInt(KEY_MUSIC, enable ? 1 : 0);
        PlayerPrefs.Save();
        if (enable)
            PlayBackgroundMusic();
        else
            StopMusic();
    }

    public static void set_enable_sound(bool enable)
    {
        enable_sound = enable;
        PlayerPrefs.SetInt(KEY_SOUND, enable ? 1 : 0);
        PlayerPrefs.Save();
        // Turning sound off stops the looping effects; one-shots already playing on fx_source run
        // to their end.
        if (!enable)
            StopLongFX();
    }
}
