/*
 * Drives an allied ship that trails the player at a random offset. Once an enemy enters its
 * trigger, it stops following, flees away from the enemies it has recorded and fires pooled
 * bullets at the first live one. Start builds a 50-bullet pool under its first child and schedules
 * CheckIfArrayEmpty, which clears escapeMode and picks a new offset once no recorded enemy is
 * left. Update runs movement, aiming, shooting and the death check in that order each frame. Die
 * lowers the player's companion count so Control can spawn a replacement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Companion : MonoBehaviour
{
    public int health;
    public bool escapeMode;
    public float escapeSpeed;
    public float speed;
    public float fireRate;
    public GameObject bullet;
    public GameObject explodePartical;
    public GameObject[] bulletArray;
    /// <summary>
    /// Index of the next pooled bullet in bulletArray; Shoot sets it back to 0 once it reaches
    /// bulletArray.Length - 1.
    /// </summary>
    public int currentBullet;
    /// <summary>
    /// Cleared after each shot and set again by FireRate after fireRate seconds, which limits how
    /// often Shoot can fire.
    /// </summary>
    public bool shoot;
    public GameObject[] tempArray;
    /// <summary>
    /// Enemies recorded on trigger entry. The array only grows, and slots whose enemy was destroyed
    /// read as null under Unity's overloaded ==, so they count as empty and get reused.
    /// </summary>
    public GameObject[] enemyArray;
    public Vector3 escapeRoute;
    /// <summary>
    /// Offset from the player that FollowPlayer steers toward; CheckIfArrayEmpty rerolls it
    /// whenever no enemy is recorded.
    /// </summary>
    public Vector3 distanceToPlayer;
    public GameObject target;
    private Control player;
    private Rigidbody2D rb2d;
    public GameObject bulletHolder;
    private void Start()
    {
        // Bullets are pooled under the first child. AssignBulletToArray reads every child of it,
        // so any other object placed there also enters the pool.
        bulletHolder = transform.GetChild(0).gameObject;
        player = FindObjectOfType<Control>();
        rb2d = GetComponent<Rigidbody2D>();

        // Order matters: the bullets must exist as children before AssignBulletToArray sizes and
        // fills the array from the child count.
        PreInstantiateBullet();
        AssignBulletToArray();

        distanceToPlayer.z = 0;
        // Runs with no initial delay and then every 3 seconds, so an offset is chosen soon after
        // spawning.
        InvokeRepeating("CheckIfArrayEmpty", 0, 3);

        shoot = true;
        currentBullet = 0;
    }

    private void Update()
    {
        FollowPlayer();
        Escape();
        LookAtTarget();
        Shoot();
        Die();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Records the enemy, then picks a target and recomputes the flight direction; both of
        // those steps act only because the insert has already set escapeMode.
        InsertEnemyIntoArray(collision.gameObject);
        SelectTarget();
        FindPath();
    }

    /// <summary>
    /// Sums the vectors from this ship to each recorded enemy and flees in the opposite direction.
    /// Example: enemies at offsets (3,0) and (0,4) give temp (3,4), so escapeRoute is (-3,-4),
    /// which Escape normalizes to (-0.6,-0.8). It runs only on trigger entry, so the route does not
    /// follow enemies that move afterwards.
    /// </summary>
    private void FindPath()
    {
        if (escapeMode)
        {
            Vector3 temp = new Vector3(0, 0, 0);
            for (int i = 0; i < enemyArray.Length; i++)
            {
                if (enemyArray[i] != null)
                {
                    temp += enemyArray[i].transform.position - transform.position;
                }
            }

            escapeRoute = -temp;
        }
    }

    private void Escape()
    {
        if (escapeMode)
        {
            // Normalizing makes the speed escapeSpeed units per second, however many enemies were
            // summed or however far away they are. Translate moves in local space by default, so
            // the rotation set by LookAtTarget changes the actual direction.
            transform.Translate(escapeRoute.normalized * escapeSpeed * Time.deltaTime);
        }
    }

    private void InsertEnemyIntoArray(GameObject other)
    {


        if (other.CompareTag("Enemy"))
        {
            escapeMode = true;
            // Grows the array by one slot whenever the last slot is taken, even if earlier slots
            // are null; the copy keeps earlier entries at the same indexes.
            if (enemyArray[enemyArray.Length - 1] != null)
            {
                tempArray = enemyArray;

                enemyArray = new GameObject[tempArray.Length + 1];

                for (int j = 0; j < tempArray.Length; j++)
                {
                    enemyArray[j] = tempArray[j];
                }
            }

            // Fills the first null slot; after growing, that is at most the new last slot.
            // Duplicates are not checked, so the same enemy entering twice is stored twice.
            for (int i = 0; i < enemyArray.Length; i++)
            {
                if (enemyArray[i] == null)
                {
                    enemyArray[i] = other;
                    return;
                }
            }
        }
    }

    #region Follow Player & Escape
    /// <summary>
    /// Sets escapeMode to false first and back to true on the first non-null entry, so a single
    /// live recorded enemy keeps the ship fleeing.
    /// </summary>
    private void CheckIfArrayEmpty()
    {
        escapeMode = false;

        for (int i = 0; i < enemyArray.Length; i++)
        {
            if (enemyArray[i] != null)
            {
                escapeMode = true;
                break;
            }
        }

        if (escapeMode == false)
        {
            // Random.Range with int arguments excludes the upper bound, so each axis gets -10..10.
            // Values 1..4 are pushed to 5 and -4..-1 to -5, while 0 stays 0. Example: a roll of 3
            // becomes 5, and a roll of -7 stays -7.
            distanceToPlayer.x = Random.Range(-10, 11);

            if (distanceToPlayer.x > 0 && distanceToPlayer.x < 5)
            {
                distanceToPlayer.x = 5;
            }

            if (distanceToPlayer.x < 0 && distanceToPlayer.x > -5)
            {
                distanceToPlayer.x = -5;
            }

            distanceToPlayer.y = Random.Range(-10, 11);

            if (distanceToPlayer.y > 0 && distanceToPlayer.y < 5)
            {
                distanceToPlayer.y = 5;
            }

            if (distanceToPlayer.y < 0 && distanceToPlayer.y > -5)
            {
                distanceToPlayer.y = -5;
            }
        }

    }

    private void FollowPlayer()
    {        
        if (escapeMode == false)
        {
            // The force grows with the distance from the point player + offset, so the ship is
            // pulled harder the further it lags.
            rb2d.AddForce((player.transform.position + distanceToPlayer - transform.position) * speed * Time.deltaTime);
        }            
    }

    #endregion

    #region Shoot
    private void SelectTarget()
    {
        // Picks the lowest-index non-null slot; target stays unchanged if none is found.
        if (escapeMode == true)
        {
            for(int i = 0; i < enemyArray.Length; i++)
            {
                if(enemyArray[i] != null)
                {
                    target = enemyArray[i];
                    break;
                }
            }
        }
    }

    private void LookAtTarget()
    {
        if (escapeMode == true && target != null)
        {      
            Vector2 directionFromShipToTarget;            
            directionFromShipToTarget = target.transform.position - transform.position;
            // Vector2.Angle returns an unsigned 0..180 angle from up, so the sign comes from the
            // side the target is on. Example: a target straight to the right gives 90, applied as
            // -90. When both x values are equal, neither branch runs and the rotation stays.
            float angle = Vector2.Angle(new Vector2(0, 1), directionFromShipToTarget);

            if (target.transform.position.x < transform.position.x)
            {
                transform.eulerAngles = new Vector3(0, 0, angle);
            }
            if (target.transform.position.x > transform.position.x)
            {
                transform.eulerAngles = new Vector3(0, 0, -angle);
            }            
        }
    }

    private void Shoot()
    {
        if (escapeMode && shoot)
        {            
            // Bullets are reused in a ring, so a bullet still in flight is moved back to this ship
            // when its slot comes up again.
            GameObject nextBullet = bulletArray[currentBullet];
            nextBullet.transform.position = this.transform.position;
            nextBullet.transform.rotation = this.transform.rotation;
            nextBullet.SetActive(true);
            currentBullet ++;
            shoot = false;
            // Started by name, so the string must match the FireRate coroutine below.
            StartCoroutine("FireRate");            
        }

        // Checked every frame, even when not shooting. Example: with 50 pooled bullets, shots use
        // slots 0 to 48 before the index returns to 0.
        if (currentBullet >= (bulletArray.Length - 1))
        {
            currentBullet = 0;
        }            
    }

    void PreInstantiateBullet()
    {
        for (int i = 0; i < 50; i++)
        {
            // Each copy is parented to the holder and starts inactive until Shoot activates it.
            Instantiate(bullet, bulletHolder.transform, true).SetActive(false);
        }
    }

    void AssignBulletToArray()
    {
        // Sized from the actual child count, so the array covers everything under the holder.
        bulletArray = new GameObject[bulletHolder.transform.childCount];

        for(int i = 0; i < bulletHolder.transform.childCount; i++)
        {
            bulletArray[i] = bulletHolder.transform.GetChild(i).gameObject; 
        }
    }

    IEnumerator FireRate()
    {
        yield return new WaitForSeconds(fireRate);
        shoot = true;
    }
    #endregion

    private void Die()
    {
        if(health <= 0)
        {
            // Keeps Control's companion count in step, so SpawnCompanion creates a replacement on
            // its next repeat.
            player.numOfCompanion --;
            Instantiate(explodePartical, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
