/*
 * Destroys its own GameObject once the summed frame times reach the five seconds set in Start.
 */
using UnityEngine;

public class ExplodePartical : MonoBehaviour
{
    float existTime;
    float existTimer;
    void Start()
    {
        existTime = 5;
    }

    // Update is called once per frame
    void Update()
    {
        existTimer += Time.deltaTime;
        if (existTimer >= existTime)
        {
            Destroy(gameObject);

        }
    }
}
