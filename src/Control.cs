/*
 * Runs the player's ship and the round loop. FixedUpdate reads keyboard and joystick input, and
 * each frame the ship aims, fires pooled bullets, handles the shield key and checks for death.
 * Start sets up lookups, schedules repeated satellite and companion spawns, and sizes and fills
 * the bullet pool that Shoot relies on. isOnMenu gates firing and death handling: it starts true,
 * PlayButton.StartGame clears it, and Restart sets it again when lives run out, paying points into
 * money and saving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Control : MonoBehaviour
{
    private GameObject rewardButton;
    public AdManager adManager;
    /// <summary>
    /// Counts deaths; ShowInterstitialAd resets it to 0 once it reaches 2.
    /// </summary>
    public int diedTimes;
    private GameObject bossHolder;

    private AudioManager audioManager;
    // Control
    public int live;
    public int point;
    public int money;
    public float highScore;
    public float speed;
    public bool isOnMenu;
    private GameObject playButton;
    private GameManager gameManager;
    private Rigidbody2D rb2d;

    // Shooting
    public GameObject[] bulletArray;
    public int currentBullet;
    /// <summary>
    /// Pool size computed in Start; Shoot wraps currentBullet against this value, not against
    /// bulletArray.Length.
    /// </summary>
    public int bullletNumber;
    public GameObject bulletHolder;
    public float fireRate;
    public GameObject bullet;

    //Firework
    public GameObject fireworkHolder;
    /// <summary>
    /// True from a shot until FireRate's wait ends, which blocks further shots.
    /// </summary>
    private bool isShooting;
    public int fireworkBulletPrice;
    public GameObject fireworkBullet;

    // Bonus Upgrade
    public int numOfSatellite;
    public GameObject satellite;
    public int maxSatellite;
    public float satelliteSpawnRate;
    public GameObject shipHolder;

    public int numOfCompanion;
    public GameObject companion;    
    public int maxCompanion;
    public float companionSpawnRate;

    public int shieldPrice;
    public GameObject shield;
    /// <summary>
    /// Set by the E key here and by ShieldButton; a coroutine clears it after shieldExistTime,
    /// separately from when the Shield object itself is destroyed.
    /// </summary>
    public bool isShielded;
    public int shieldEndurance;
    public float shieldExistTime;
    public float slowmotionTime;

    // Joystick
    public Joystick moveJoystick;
    public Joystick lookJoystick;

    public GameObject explodePartical;
    
    public bool normalBullet;
    public bool shotgunBullet;
    /// <summary>
    /// Restart runs only while this is 0, so its body executes once per death until
    /// PlayButton.StartGame sets it back to 0.
    /// </summary>
    public int explode;


    private void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        rewardButton = GameObject.Find("RewardButton");
        adManager = FindObjectOfType<AdManager>();
        // Time.timeScale is global, so this also sets scaled time for every other script.
        Time.timeScale = 1;
        bossHolder = GameObject.Find("BossHolder");
        audioManager = FindObjectOfType<AudioManager>();
        playButton = GameObject.Find("PlayButtonParent");
        isOnMenu = true;
        rb2d = GetComponent<Rigidbody2D>();
        live = 5;

        // These repeats run for the whole scene, menu included; each call adds an object only
        // while the count is below its cap.
        InvokeRepeating("SpawnSatellite", 0f, satelliteSpawnRate);        
        InvokeRepeating("SpawnCompanion", 0f, companionSpawnRate);
        
        // Example: fireRate 0.2 and existTime 2 give 3 / 0.2 * 2 * 1.5 = 45, truncated, plus 1 =
        // 46 pooled bullets. This must run while bullet still holds the prefab, because Shoot
        // later overwrites that field with pooled instances.
        bullletNumber = (int) (3 / fireRate * bullet.GetComponent<Bullet>().existTime * 1.5) + 1;
        PreInstantiateFirework();        
        PreInstantiateBullet();
        // Sized from childCount before filling; AssignBulletArray then fills only the first
        // bullletNumber slots.
        bulletArray = new GameObject[bulletHolder.transform.childCount];
        AssignBulletArray();

        adManager.DisplayBanner();
    }

    private void Update()
    {
        ShowInterstitialAd();
        LookAtJoystick();
        Shoot();
        Shield();
        Restart();
    }

    private void FixedUpdate()
    {
        PlayerControl();        
        JoystickControl();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Item") && collision.GetComponent<Item>().protection == true)
        {
            // WaitForSeconds in SlowMotion counts scaled time, so at 0.5 the slowdown lasts twice
            // slowmotionTime in real seconds; 2 gives about 4. A second pickup starts another
            // coroutine, and whichever finishes first restores 1.
            Time.timeScale = 0.5f;
            StartCoroutine("SlowMotion");
        }        
    }
    #region Player Movement

    private void PlayerControl()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed timestep, so the impulse per physics
        // step is constant for a given axis value.
        if (Input.GetAxis("Horizontal") != 0)
        {            
            rb2d.AddForce(new Vector2(Input.GetAxis("Horizontal") * speed * Time.deltaTime, 0), ForceMode2D.Impulse);
        }

        if (Input.GetAxis("Vertical") != 0)
        {            
            rb2d.AddForce(new Vector2(0, Input.GetAxis("Vertical") * speed * Time.deltaTime), ForceMode2D.Impulse);
        }        
    }

    private void JoystickControl()
    {
        
        // Stick axes beyond 0.2 count as pressed. The impulse is full speed however far the stick
        // is pushed, and a diagonal applies both axes.
        if (moveJoystick.Horizontal > 0.2f)
        {
            rb2d.AddForce(new Vector2(speed * Time.deltaTime, 0), ForceMode2D.Impulse);
        }

        if (moveJoystick.Horizontal < -0.2f)
        {
            rb2d.AddForce(new Vector2(-speed * Time.deltaTime, 0), ForceMode2D.Impulse);
        }

        if(moveJoystick.Vertical > 0.2f)
        {
            rb2d.AddForce(new Vector2(0, speed * Time.deltaTime), ForceMode2D.Impulse);
        }

        if (moveJoystick.Vertical < -0.2f)
        {
            rb2d.AddForce(new Vector2(0, -speed * Time.deltaTime), ForceMode2D.Impulse);
        }
        else
        {
            rb2d.AddForce(new Vector2(0, 0), ForceMode2D.Impulse);
        }
    }

    private void LookAtJoystick()
    {
        float angle;

        // Converts the stick vector to a heading. Example: Horizontal 1 and Vertical 1 give r of
        // about 1.414 and acos(0.707) = 45 degrees; Horizontal > 0 then sets z to -45. When
        // Horizontal is exactly 0, neither branch runs and the rotation stays.
        float r = Mathf.Sqrt(Mathf.Pow(lookJoystick.Horizontal, 2) + Mathf.Pow(lookJoystick.Vertical, 2));
        
        angle = Mathf.Acos(lookJoystick.Vertical/ r) * 180 / Mathf.PI;

        if (lookJoystick.Horizontal > 0)
        {
            transform.eulerAngles = new Vector3(0, 0, -angle);
        }

        if (lookJoystick.Horizontal < 0)
        {
            transform.eulerAngles = new Vector3(0, 0, angle);
        }
    }

    #endregion

    #region Spawn Item
    private void SpawnSatellite()
    {
        if(numOfSatellite < maxSatellite)
        {
            // Satellites appear 10 units above the player and are not parented.
            Instantiate(satellite, transform.position + new Vector3(0, 10, 0), Quaternion.identity);
            numOfSatellite ++;
        }
    }

    private void SpawnCompanion()
    {
        if(numOfCompanion < maxCompanion)
        {
            // Parented under shipHolder so Restart can find and destroy companions there, and
            // placed at an offset of (10, 10) from the player.
            Instantiate(companion, shipHolder.transform, true).transform.position = transform.position + new Vector3(10, 10, 0);
            numOfCompanion ++;
        }
    }

    private void Shoot()
    {
        if (currentBullet >= bullletNumber)
        {
            currentBullet = 0;
        }

        // Exactly one mode is active, because normalBullet is always set to the inverse of
        // shotgunBullet.
        if(shotgunBullet == false) {normalBullet = true;}
        if(shotgunBullet == true) {normalBullet = false;}

        if(normalBullet)
        {
            if(lookJoystick.Vertical != 0 || lookJoystick.Horizontal != 0)
        {
            if(isShooting == false && !isOnMenu)
            {                
                // From here on, bullet holds the current pooled instance instead of the prefab.
                bullet = bulletArray[currentBullet];
                bullet.SetActive(true);                
                bullet.transform.position = transform.position;
                bullet.transform.rotation = transform.rotation;
                currentBullet ++;
                isShooting = true;                
                StartCoroutine("FireRate");
                audioManager.Play("Shoot1");
            }
        }
        }

        if(shotgunBullet)
        {
        if(lookJoystick.Vertical != 0 || lookJoystick.Horizontal != 0)
        {
            if(isShooting == false && !isOnMenu)
            {                
                // Fires a three-bullet spread at -5, 0 and +5 degrees from the ship's heading,
                // each one unit above the ship in world space. The index wraps before each bullet,
                // so the three can straddle the end of the pool.
                float angle = -5f;

                for(int i = 0; i < 3; i ++)
                {
                    if (currentBullet >= bullletNumber)
                    {
                        currentBullet = 0;
                    }

                    bullet = bulletArray[currentBullet];
                    bullet.SetActive(true);                
                    bullet.transform.position = transform.position + new Vector3(0, 1, 0);
                    bullet.transform.rotation = transform.rotation;
                    bullet.transform.eulerAngles = bullet.transform.eulerAngles + new Vector3(0, 0, angle);
                    angle += 5;
                    currentBullet ++;
                }

                isShooting = true;                
                StartCoroutine("FireRate");
                audioManager.Play("Shoot1");
            }
        }
        }

        
    }

    IEnumerator FireRate()
    {
        yield return new WaitForSeconds(fireRate);
        isShooting = false;
    }

    private void Shield()
    {
        // Keyboard counterpart of ShieldButton; it spends shieldPrice points, not coins.
        if(Input.GetKeyDown(KeyCode.E) && !isShielded && point >= shieldPrice)
        {
            Instantiate(shield, transform.position, Quaternion.identity);
            isShielded = true;
            point -= shieldPrice;
            StartCoroutine("ShieldTime");
        }
    }

    void PreInstantiateBullet()
    {
        // One bullet for each slot of bulletArray.
        for(int i = 0; i < bullletNumber; i++)
        {
            Instantiate(bullet, bulletHolder.transform, true).SetActive(false);            
        }
    }

    void PreInstantiateFirework()
    {
        // Pool size is existTime times 10, compared as a float. Example: existTime 1.5 gives 15
        // fireworks, and 1.55 gives 16.
        for(int i = 0; i < fireworkBullet.GetComponent<FireworkBullet>().existTime * 10; i++)
        {
            Instantiate(fireworkBullet, fireworkHolder.transform, true).SetActive(false);
        }
    }
    void AssignBulletArray()
    {
        for(int i = 0; i < bullletNumber; i ++)
        {
            // Takes the first bullletNumber children, which PreInstantiateBullet created in order.
            bulletArray[i] = bulletHolder.transform.GetChild(i).gameObject;
        }
    }

    IEnumerator ShieldTime()
    {
        yield return new WaitForSeconds(shieldExistTime);
        isShielded = false;
    }

    #endregion

    private void Restart()
    {
        // explode == 0 makes this run once per death; later frames skip it until StartGame resets
        // explode.
        if (live <= 0 && !isOnMenu && explode == 0)
        {
            // Only children tagged Companion are destroyed; other objects under shipHolder stay.
            foreach(Transform ship in shipHolder.transform)
            {
                if(ship.CompareTag("Companion"))
                {
                    Destroy(ship.gameObject);
                }
            }
            // Frees the slots, so SpawnCompanion fills them again.
            numOfCompanion = 0;

            isOnMenu = true;
            audioManager.Play("Explode");
            Instantiate(explodePartical, transform.position, Quaternion.identity);
            explode ++;
            // The round's points become coins before Save persists the balance.
            money += point;

            shotgunBullet = false;
            normalBullet = true;

            Camera.main.orthographicSize = 15;
            
            Camera.main.GetComponent<SoundTrack>().isPlaying = false;            
            diedTimes ++;            
            
            gameManager.Save();
            adManager.DisplayBanner();

            playButton.SetActive(true);
            rewardButton.SetActive(true);
        }                
    }

    IEnumerator SlowMotion()
    {
        yield return new WaitForSeconds(slowmotionTime);
        Time.timeScale = 1;
    }

    private void ShowInterstitialAd()
    {
        // One interstitial for every second death.
        if(diedTimes >= 2)
        {
            adManager.DisplayInterstitial();
            diedTimes = 0;
        }
    }
}
