using UnityEngine;

/// <summary>
/// Enemy ship or boss: flies at the player; a contact costs the player a life, unless shielded, or a
/// companion one health.
/// </summary>
public class Enemy : MonoBehaviour
{
    public int health;
    public float speed;
    public bool isBoss;
    public GameObject explodePartical;
    private Control player;
    private GameManager gameManager;

    void Start()
    {
        player = FindObjectOfType<Control>();
        gameManager = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += (player.transform.position - transform.position).normalized * speed * Time.deltaTime;
        Die();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The shield counts its own contacts.
        if (collision.gameObject.CompareTag("Player") && !player.isShielded)
        {
            player.live --;
        }

        if (collision.gameObject.CompareTag("Companion"))
        {
            collision.gameObject.GetComponent<Companion>().health --;
        }
    }

    private void Die()
    {
        if (health <= 0)
        {
            if (isBoss)
            {
                // Lets GameManager zoom back in and count 5 waves to the next boss.
                gameManager.bossSpawned = false;
                gameManager.boss ++;
                gameManager.wavesUntilBoss = 5;
            }

            Instantiate(explodePartical, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
