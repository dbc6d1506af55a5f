/*
 * Mutes the AudioSources on the GameManager object. Mute only flips the flag; Update applies it on
 * the frame when flag and indicator child disagree, setting each source's volume to 0 or 1 and
 * showing or hiding the indicator. Start does not set the indicator, so if it starts active, the
 * first Update restores volume 1 and hides it.
 */
using UnityEngine;

public class MuteSound : MonoBehaviour
{
    private AudioSource[] audioTrack;

    public bool muted = false;
    
    private GameObject muteIndicator;
    // Start is called before the first frame update
    void Start()
    {
        audioTrack = FindObjectOfType<GameManager>().GetComponents<AudioSource>();
        
        muteIndicator = transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (muted == true && muteIndicator.activeSelf == false)
        {
            foreach(AudioSource audio in audioTrack)
            {
                audio.volume = 0;
            }
            muteIndicator.SetActive(true);

        }
        else if (muted == false && muteIndicator.activeSelf == true)
        {
            foreach(AudioSource audio in audioTrack)
            {
                audio.volume = 1;
            }
            muteIndicator.SetActive(false);
        }
    }

    public void Mute()
    {
        muted =! muted;
    }
}
