/*
 * Switches render quality by keeping exactly one of three cameras active: full bloom, half bloom
 * or no bloom. Each public method sets all three flags, and Start selects the no-bloom camera, the
 * same state PotatoQuality sets.
 */
using UnityEngine;

public class Quality : MonoBehaviour
{
    public GameObject cameraFullBloom;
    public GameObject cameraHalfBloom;
    public GameObject cameraNoBloom;

    // Start is called before the first frame update
    
    void Start()
    {        
        cameraFullBloom.SetActive(false);
        cameraHalfBloom.SetActive(false);
        cameraNoBloom.SetActive(true);
    }
    
    public void HighQuality()
    {
        cameraFullBloom.SetActive(true);
        cameraHalfBloom.SetActive(false);
        cameraNoBloom.SetActive(false);
    }

    public void LowQuality()
    {
        cameraFullBloom.SetActive(false);
        cameraHalfBloom.SetActive(true);
        cameraNoBloom.SetActive(false);
    }

    public void PotatoQuality()
    {
        cameraFullBloom.SetActive(false);
        cameraHalfBloom.SetActive(false);
        cameraNoBloom.SetActive(true);
    }
}
