using Rooster;
using UnityEngine;

/// <summary>
/// Plays the music and the effects
/// </summary>
public class SoundManager : SingletonGame<SoundManager>
{
    public AudioSource music;
    public AudioSource effect;

    /// <summary>
    /// Plays the named clip from Resources; the same track already playing is left alone unless reload
    /// </summary>
    public void PlayMusic(string name, bool reload)
    {
        if (!reload && music.isPlaying && music.clip && music.clip.name == name)
        {
            return;
        }

        music.clip = Resources.Load<AudioClip>(name);
        music.Play();
    }
}
