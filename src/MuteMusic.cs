/*
 * Toggles music on the listed cameras. Mute flips the flag, and when the indicator child disagrees
 * with it, sets every camera's AudioSource volume to 0 or 1 and shows or hides the indicator.
 * Start hides the indicator, so the first press mutes.
 */
using UnityEngine;

public class MuteMusic : MonoBehaviour
{
    public GameObject[] cameras;
    public bool muted = false;
    

    private GameObject muteIndicator;

    // Start is called before the first frame update
    void Start()
    {
        muteIndicator = transform.GetChild(0).gameObject;
        muteIndicator.SetActive(false);
    }

    public void Mute()
    {        
        muted = !muted;

        if(muted == true && muteIndicator.activeSelf == false)
        {
            for(int i = 0; i < cameras.Length; i ++)
            {
                cameras[i].GetComponent<AudioSource>().volume = 0;
            }            
            muteIndicator.SetActive(true);
        }

        if(muted == false && muteIndicator.activeSelf == true)
        {
            for(int i = 0; i < cameras.Length; i ++)
            {
                cameras[i].GetComponent<AudioSource>().volume = 1;
            }
            muteIndicator.SetActive(false);
        }
    }
}
