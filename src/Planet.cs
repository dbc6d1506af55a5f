/*
 * Drifts a planet away from overlapping Planet-tagged colliders, using one unit direction per axis
 * scaled by speed.
 */
using UnityEngine;

public class Planet : MonoBehaviour
{
    public float speed;
    /// <summary>
    /// Both start at 0, so a planet stays still until its first overlap, and both keep their last
    /// value after the overlap ends.
    /// </summary>
    int x, y;
    // Update is called once per frame
    void Update()
    {
        transform.Translate(x * speed * Time.deltaTime, y * speed * Time.deltaTime, 0);
    }
    private void OnTriggerStay2D(Collider2D collision)
    {

        if (collision.CompareTag("Planet"))
        {
            if (transform.position.x > collision.transform.position.x)
            {
                x = 1;
            }
            if (transform.position.y > collision.transform.position.y)
            {
                y = 1;
            }

            if (transform.position.x < collision.transform.position.x)
            {
                x = -1;
            }
            if (transform.position.y < collision.transform.position.y)
            {
                y = -1;
            }
        }
    }
}
