using UnityEngine;

/// <summary>
/// Pooled bullet: flies along its heading and goes back to the pool (inactive) after existTime or
/// on hitting an enemy.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float speed;
    public float existTime;
    private float existTimer;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime);

        existTimer += Time.deltaTime;
        if (existTimer >= existTime)
        {
            BackToPool();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            collision.GetComponent<Enemy>().health --;
            BackToPool();
        }
    }

    private void BackToPool()
    {
        // The timer starts again when the shooter takes the bullet out of the pool.
        existTimer = 0;
        gameObject.SetActive(false);
    }
}
