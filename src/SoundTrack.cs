using UnityEngine;

/// <summary>
/// Sits on each camera beside its music AudioSource; setting isPlaying to false restarts the music.
/// </summary>
public class SoundTrack : MonoBehaviour
{
    public bool isPlaying;
    private AudioSource music;

    void Start()
    {
        music = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlaying)
        {
            // Play starts the clip again from the beginning.
            music.Play();
            isPlaying = true;
        }
    }
}
