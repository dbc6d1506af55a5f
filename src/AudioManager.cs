using UnityEngine;

/// <summary>
/// Sits on the GameManager object beside its sound effects, the AudioSources that MuteSound mutes.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public void Play(string name)
    {
        // Plays the source whose clip has that name, e.g. "Shoot1" or "Explode".
        foreach (AudioSource sound in GetComponents<AudioSource>())
        {
            if (sound.clip.name == name)
            {
                sound.Play();
            }
        }
    }
}
