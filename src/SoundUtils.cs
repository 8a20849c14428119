using UnityEngine;

/// <summary>
/// The game's sound effects
/// </summary>
public static class SoundUtils
{
    /// <summary>
    /// Stops any effect still playing
    /// </summary>
    public static void Reset()
    {
        SoundManager.Instance.effect.Stop();
    }

    /// <summary>
    /// Plays the boss death effect
    /// </summary>
    public static void SoundBossDie()
    {
        SoundManager.Instance.effect.PlayOneShot(Resources.Load<AudioClip>("boss_die"));
    }
}
