using UnityEngine;

/// <summary>
/// Plays the scene's music and effects. The static calls reach the current scene's AudioManager;
/// the mute settings carry over to the next scene.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource music, splat, menu_rip, pen_circle;

    private static AudioManager instance;
    private static bool musicMuted, effectsMuted;

    void Awake()
    {
        instance = this;
        ApplyMute();
    }

    private static void ApplyMute()
    {
        instance.music.mute = musicMuted;
        instance.splat.mute = instance.menu_rip.mute = instance.pen_circle.mute = effectsMuted;
    }

    public static void PlayMusic_Menu() { instance.music.Play(); }
    public static void Playsplat() { instance.splat.Play(); }
    public static void Playmenu_rip() { instance.menu_rip.Play(); }
    public static void Playpen_circle() { instance.pen_circle.Play(); }

    public static void MuteMusic() { musicMuted = true; ApplyMute(); }
    public static void UnMuteMusic() { musicMuted = false; ApplyMute(); }
    public static void MuteSoundEffects() { effectsMuted = true; ApplyMute(); }
    public static void UnMuteSoundEffects() { effectsMuted = false; ApplyMute(); }
}
