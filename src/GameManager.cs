/*
 * Builds and runs the play field around the player. Start fills five holders with planets and
 * stars, creates pickups, spawns the first enemy wave and applies saved progress. Each frame it
 * eases the camera size and spawns a new wave once no active enemy remains; after enough waves it
 * spawns a boss instead. When the player strays far from the last anchor point, coroutines
 * reactivate and rescatter items and planets around the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public float spawnRate;
    /// <summary>
    /// wave sets the next wave's size and rises by one per spawn; wavesUntilBoss falls by one per
    /// spawn, and a boss appears when it drops below 1.
    /// </summary>
    public int wave;
    public int wavesUntilBoss;
    /// <summary>
    /// boss selects the entry of bosses to spawn: 1 uses index 0, 2 uses index 1.
    /// </summary>
    public int boss;
    private float timer;


    private Control player;
    private Shield shield;
    /// <summary>
    /// Where the field was last placed; Update measures the player's distance from it to decide
    /// when to rescatter.
    /// </summary>
    private Vector3 playerLastPos;

    public int activeEnemy;
    public GameObject enemy;
    private GameObject enemyHolder;
    private GameObject bossHolder;
    private GameObject itemHolder;
    public GameObject[] planetHolder;
    public GameObject Boss1;
    public GameObject Boss2;
    /// <summary>
    /// Set once a boss is spawned; it blocks further boss spawns and switches ZoomOut to the larger
    /// size.
    /// </summary>
    public bool bossSpawned;

    public GameObject[] planet;
    public GameObject[] star;
    public GameObject health;
    public GameObject money;
    public GameObject protection;
    private GameObject item;
    public GameObject[] bosses = new GameObject[2];

    private void Start()
    {
        itemHolder = GameObject.Find("ItemHolder");
        enemyHolder = GameObject.Find("EnemyHolder");
        bossHolder = GameObject.Find("BossHolder");
        player = FindObjectOfType<Control>();
        shield = FindObjectOfType<Shield>();
        wave = 1;
        wavesUntilBoss = 5;
        boss = 1;
        playerLastPos = player.transform.position;
        SpawnPlanet(planetHolder[0]);
        SpawnPlanet(planetHolder[1]);
        SpawnPlanet(planetHolder[2]);
        SpawnPlanet(planetHolder[3]);
        SpawnPlanet(planetHolder[4]);
        // SpawnItem only creates items under the holder; the RepositionItems coroutine activates
        // them and scatters them around the player.
        SpawnItem();
        StartCoroutine(RepositionItems(itemHolder, 0));
        SpawnEnemy();
        // Counts wave 1 at once, so the first Update does not take an empty holder and spawn wave 2.
        CountActiveEnemy();
        Load();


    }

    private void Update()
    {
        ZoomOut();
        EnemySpawnManager();
        // Rescatters once the player is more than nine times the camera's orthographic size from
        // the anchor: 135 units at size 15, 225 at the boss size of 25.
        if (Vector3.Distance(playerLastPos, player.transform.position) > Camera.main.orthographicSize * 9)
        {
            StartCoroutine(RepositionItems(itemHolder, 0));
            // These run 0 to 20 seconds apart, one for each of the 5 holders.
            StartCoroutine(RepositionPlanets(planetHolder[0], 0));
            StartCoroutine(RepositionPlanets(planetHolder[1], 5));
            StartCoroutine(RepositionPlanets(planetHolder[2], 10));
            StartCoroutine(RepositionPlanets(planetHolder[3], 15));
            StartCoroutine(RepositionPlanets(planetHolder[4], 20));
            playerLastPos = player.transform.position;
        }

        CountActiveEnemy();
    }
    private void EnemySpawnManager()
    {
        // Start's spawn leaves wavesUntilBoss at 4. After four more waves it reaches 0, and on the
        // next frame the boss appears and every enemy under the holder is destroyed.
        if (boss == 1 && wavesUntilBoss < 1 && !bossSpawned)
        {
            Instantiate(bosses[0], bossHolder.transform, true);
            foreach (Transform baddie in enemyHolder.transform)
            {
                Destroy(baddie.gameObject);
            }
            bossSpawned = true;
        }
        if (boss == 2 && wavesUntilBoss < 1 && !bossSpawned)
        {
            Instantiate(bosses[1], bossHolder.transform, true);
            foreach (Transform baddie in enemyHolder.transform)
            {
                Destroy(baddie.gameObject);
            }
            bossSpawned = true;
        }

        // Waves continue only while the countdown is positive and no active enemy was counted, so
        // no new waves come during the boss fight.
        if (wavesUntilBoss > 0 && activeEnemy <= 0)
        {
            SpawnEnemy();
            System.GC.Collect();
        }
    }
    private void CountActiveEnemy()
    {

        // Only children whose own active flag is set are counted, but SpawnEnemy's childCount also
        // includes inactive ones.
        activeEnemy = 0;
        foreach (Transform baddie in enemyHolder.transform)
        {
            if (baddie.gameObject.activeSelf == true)
            {
                activeEnemy++;
            }
        }
    }
    public void SetEnemyRandomPos(GameObject instantiatedEnemy)
    {
        // Integer Random.Range excludes its top value, so offsets run -50..50. Values strictly
        // between 0 and ±30 are pushed to ±30: 12 becomes 30 and -7 becomes -30, while 0 stays 0.
        float randX = Random.Range(-50, 51);
        if (randX < 30 && randX > 0) { randX = 30; }
        if (randX > -30 && randX < 0) { randX = -30; }

        float randY = Random.Range(-50, 51);
        if (randY < 30 && randY > 0) { randY = 30; }
        if (randY > -30 && randY < 0) { randY = -30; }

        instantiatedEnemy.transform.position = player.transform.position + new Vector3(randX, randY, 0);

    }
    private void SpawnEnemy()
    {

        // childCount is re-read on every pass and grows with each new child, so both sides move.
        // With an empty holder, wave 1 spawns 1 enemy and wave 4 (limit 5.0) spawns 3.
        for (int i = 0; i < wave * 1.25 - enemyHolder.transform.childCount; i++)
        {
            GameObject instantiatedEnemy = Instantiate(enemy, enemyHolder.transform, true);
            SetEnemyRandomPos(instantiatedEnemy);
        }
        wave++;
        wavesUntilBoss--;
    }
    private void ZoomOut()
    {
        if (bossSpawned)
        {
            // Lerping by 0.1 closes a tenth of the gap each frame, so 15 moving toward 25 becomes
            // 16, then 16.9.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 25, 0.1f);
        }
        if (!bossSpawned)
        {
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 15, 0.1f);
        }
    }
    private IEnumerator RepositionPlanets(GameObject planetHolder, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        foreach (Transform planet in planetHolder.transform)
        {

            planet.gameObject.SetActive(true);
            // Children tagged neither Planet nor Star are only reactivated, not moved.
            if (planet.CompareTag("Planet"))
            {
                SetRandomPlanetPos(planet.gameObject, false);
            }
            if (planet.CompareTag("Star"))
            {
                planet.transform.position = player.transform.position + new Vector3(Random.Range(-150, 151), Random.Range(-150, 151), 0);
            }
        }
    }
    private IEnumerator RepositionItems(GameObject itemHolder, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        foreach (Transform item in itemHolder.transform)
        {
            // Reactivates pickups that Item hid on collection, then moves each one into a ±150
            // square around the player.
            item.gameObject.SetActive(true);
            item.transform.position = player.transform.position + new Vector3(Random.Range(-150, 151), Random.Range(-150, 151), 0);
        }
    }
    private void SetRandomPlanetPos(GameObject iPlanet, bool scale)
    {
        float randX = Random.Range(-150, 151);
        if (randX < 20 && randX > 0) { randX = 20; }
        if (randX > -20 && randX < 0) { randX = -20; }

        float randY = Random.Range(-150, 151);
        if (randY < 20 && randY > 0) { randY = 20; }
        if (randY > -20 && randY < 0) { randY = -20; }


        // Scales 1..69 are kept (69 in 100); otherwise a coin flip picks either 25 or a value in
        // 70..100.
        float randScale = Random.Range(1, 101);
        if (randScale >= 70)
        {
            randScale = Random.Range(0, 2) == 0 ? 25 : Random.Range(70, 101);
        }
        iPlanet.transform.position = player.transform.position + new Vector3(randX, randY, 0);
        iPlanet.transform.localScale = new Vector3(randScale, randScale, 1);
        // The flag only moves the object to z 5: SpawnPlanet passes true and RepositionPlanets
        // passes false, so rescattered planets end at z 0.
        if (scale)
        {
            iPlanet.transform.position = player.transform.position + new Vector3(randX, randY, 5);
        }
    }
    private void SpawnPlanet(GameObject planetHolder)
    {
        // Each holder gets 5 planets and 400 stars, so the five calls in Start make 25 planets and
        // 2000 stars.
        for (int i = 0; i < 5; i++)
        {
            GameObject instantiatedPlanet = Instantiate(planet[Random.Range(0, planet.Length)], planetHolder.transform, true);
            SetRandomPlanetPos(instantiatedPlanet, true);
        }

        for (int i = 0; i < 400; i++)
        {
            GameObject instantiatedStar = Instantiate(star[Random.Range(0, star.Length)], planetHolder.transform, true);
            instantiatedStar.transform.position = player.transform.position + new Vector3(Random.Range(-150, 151), Random.Range(-150, 151), 0);
        }

    }
    private void SpawnItem()
    {
        for (int i = 0; i < 175; i++)
        {
            // Range(0, 7) gives 0..6: 0..4 pick money, 5 picks health and 6 picks protection, so
            // about five of every seven items are money.
            float rand = Random.Range(0, 7);
            if (rand <= 4)
            {
                item = money;
            }
            if (rand == 5)
            {
                item = health;
            }
            if (rand == 6)
            {
                item = protection;
            }
            Instantiate(item, itemHolder.transform, true);
        }
    }
    public void Save()
    {
        SaveSystem.SavePlayer(player);
    }
    public void Load()
    {
        // Load runs after spawning and overwrites the player's upgrade and score fields with the
        // saved values. On a first launch there is no save, and the scene's values stay.
        Savegame iSavegame = SaveSystem.LoadPlayer();
        if (iSavegame == null) { return; }

        player.shieldExistTime = iSavegame.shieldExistTime;
        player.shieldEndurance = iSavegame.shieldEndurance;
        player.maxSatellite = iSavegame.maxSatellite;
        player.maxCompanion = iSavegame.maxCompanion;
        player.money = iSavegame.money;
        player.highScore = iSavegame.highscore;
    }
}
