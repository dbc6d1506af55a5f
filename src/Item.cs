/*
 * A pickup that adds points or a life when the player enters its trigger, then deactivates itself.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    private Control player;
    public float slowMotionTime;
    public bool health;
    public bool money;
    public bool protection;
    void Start()
    {

        player = FindObjectOfType<Control>();
        Physics2D.IgnoreCollision(player.GetComponent<CircleCollider2D>(), GetComponent<CircleCollider2D>());
    }



    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Money adds 5 to point and health adds 1 to live; the flags are checked separately, so an
        // item with both set grants both.
        if (collision.CompareTag("Player") && money)
        {
            collision.GetComponent<Control>().point += 5;
            gameObject.SetActive(false);
        }
        if (collision.CompareTag("Player") && health)
        {
            collision.GetComponent<Control>().live += 1;
            gameObject.SetActive(false);
        }
        // Any player contact deactivates the item, whatever its flags; GameManager's
        // RepositionItems reactivates it later.
        if (collision.CompareTag("Player"))
        {
            gameObject.SetActive(false);
        }

    }
}
