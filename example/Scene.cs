using TMPro;
using UnityEngine;

/// <summary>
/// The game's scene as the Unity editor would hold it: every object that the scripts find by name or
/// type or get in their fields, every prefab that they instantiate, plain inspector values and blank
/// art. Building it empties the engine first, so each build is a fresh launch.
/// </summary>
public class Scene
{
    public readonly Control player;
    public readonly GameManager gameManager;
    public readonly PlayButton playButton;
    public readonly RewardButton rewardButton;
    public readonly ShieldButton shieldButton;
    public readonly CompanionUpgrade companionUpgrade;
    public readonly SatelliteUpgrade satelliteUpgrade;
    public readonly ShieldTimeUpgrade shieldTimeUpgrade;
    public readonly MuteMusic muteMusic;
    public readonly MuteSound muteSound;
    public readonly Quality quality;
    public readonly Joystick moveJoystick;
    public readonly Joystick lookJoystick;
    public readonly Timer timer;
    public readonly Center center;
    public readonly TextMeshProUGUI[] labels;

    public Scene()
    {
        Engine.Reset();

        // Prefabs
        GameObject explosion = Make("Explosion", prefab: true);
        explosion.AddComponent<ExplodePartical>();

        GameObject bullet = Make("Bullet", prefab: true);
        Bullet bulletScript = bullet.AddComponent<Bullet>();
        bulletScript.speed = 60;
        bulletScript.existTime = 2;
        Collider<CircleCollider2D>(bullet, 0.3f, true);

        GameObject firework = Make("Firework", prefab: true);
        FireworkBullet fireworkScript = firework.AddComponent<FireworkBullet>();
        fireworkScript.speed = 40;
        fireworkScript.existTime = 1.5f;
        Collider<CircleCollider2D>(firework, 0.3f, true);

        GameObject enemy = Enemy("Enemy", 3, 8, 1, false, explosion);
        GameObject boss1 = Enemy("Boss1", 40, 5, 4, true, explosion);
        GameObject boss2 = Enemy("Boss2", 80, 5, 5, true, explosion);

        GameObject[] planets = { Make("Planet1", tag: "Planet", prefab: true), Make("Planet2", tag: "Planet", prefab: true) };
        foreach (GameObject planet in planets)
        {
            planet.AddComponent<Planet>().speed = 2;
            Collider<CircleCollider2D>(planet, 0.5f, true);
        }
        GameObject star = Make("Star", tag: "Star", prefab: true);

        GameObject money = Item("Money");
        money.GetComponent<Item>().money = true;
        GameObject health = Item("Health");
        health.GetComponent<Item>().health = true;
        GameObject protection = Item("Protection");
        protection.GetComponent<Item>().protection = true;

        GameObject satellite = Make("Satellite", prefab: true);
        Satellite satelliteScript = satellite.AddComponent<Satellite>();
        satelliteScript.orbitSpeed = 60;
        satelliteScript.positionX = 1;
        satelliteScript.positionY = 1;

        GameObject companion = Make("Companion", tag: "Companion", prefab: true);
        Make("BulletHolder", companion, prefab: true);
        Make("Shadow", companion, prefab: true).AddComponent<Shadow>();
        Companion companionScript = companion.AddComponent<Companion>();
        companionScript.health = 3;
        companionScript.speed = 600;
        companionScript.escapeSpeed = 10;
        companionScript.fireRate = 0.3f;
        companionScript.bullet = bullet;
        companionScript.explodePartical = explosion;
        companionScript.enemyArray = new GameObject[1];
        companion.AddComponent<Rigidbody2D>().drag = 3;
        Collider<CircleCollider2D>(companion, 12, true);
        Collider<CircleCollider2D>(companion, 1, false);

        GameObject shield = Make("Shield", prefab: true);
        shield.AddComponent<Shield>();
        shield.AddComponent<SpriteRenderer>();
        Collider<CircleCollider2D>(shield, 3, false);

        // Scene
        GameObject[] cameras = { Make("CameraFullBloom", tag: "MainCamera"), Make("CameraHalfBloom", tag: "MainCamera"), Make("CameraNoBloom", tag: "MainCamera") };
        foreach (GameObject camera in cameras)
        {
            camera.AddComponent<Camera>().orthographicSize = 15;
            camera.AddComponent<AudioSource>().clip = new AudioClip { name = "Soundtrack" };
            camera.AddComponent<SoundTrack>();
        }

        AdManager adManager = Make("AdManager").AddComponent<AdManager>();
        adManager.gameId = "0000000";
        adManager.testMode = true;

        GameObject[] planetHolders = new GameObject[5];
        for (int i = 0; i < 5; i++) { planetHolders[i] = Make("PlanetHolder" + i); }
        Make("ItemHolder");
        Make("EnemyHolder");
        Make("BossHolder");
        GameObject shipHolder = Make("ShipHolder");

        GameObject manager = Make("GameManager");
        gameManager = manager.AddComponent<GameManager>();
        gameManager.enemy = enemy;
        gameManager.bosses = new[] { boss1, boss2 };
        gameManager.Boss1 = boss1;
        gameManager.Boss2 = boss2;
        gameManager.planetHolder = planetHolders;
        gameManager.planet = planets;
        gameManager.star = new[] { star };
        gameManager.money = money;
        gameManager.health = health;
        gameManager.protection = protection;
        manager.AddComponent<AudioManager>();
        manager.AddComponent<AudioSource>().clip = new AudioClip { name = "Shoot1" };
        manager.AddComponent<AudioSource>().clip = new AudioClip { name = "Explode" };

        moveJoystick = Make("MoveJoystick").AddComponent<Joystick>();
        lookJoystick = Make("LookJoystick").AddComponent<Joystick>();

        GameObject ship = Make("Player", tag: "Player");
        Make("Shadow", ship).AddComponent<Shadow>();
        player = ship.AddComponent<Control>();
        player.speed = 40;
        player.fireRate = 0.2f;
        player.bullet = bullet;
        player.bulletHolder = Make("BulletHolder");
        player.fireworkBullet = firework;
        player.fireworkHolder = Make("FireworkHolder");
        player.satellite = satellite;
        player.maxSatellite = 1;
        player.satelliteSpawnRate = 1;
        player.companion = companion;
        player.maxCompanion = 1;
        player.companionSpawnRate = 1;
        player.shipHolder = shipHolder;
        player.shield = shield;
        player.shieldPrice = 10;
        player.shieldEndurance = 5;
        player.shieldExistTime = 5;
        player.slowmotionTime = 2;
        player.moveJoystick = moveJoystick;
        player.lookJoystick = lookJoystick;
        player.explodePartical = explosion;
        ship.AddComponent<Rigidbody2D>().drag = 2;
        // The circle is the trigger; the edge is the solid body that items and enemies touch.
        Collider<CircleCollider2D>(ship, 1, true);
        Collider<EdgeCollider2D>(ship, 1, false);

        playButton = Make("PlayButton", Make("PlayButtonParent")).AddComponent<PlayButton>();
        playButton.moveJoystick = moveJoystick.gameObject;
        playButton.lookJoystick = lookJoystick.gameObject;
        rewardButton = Make("RewardButton").AddComponent<RewardButton>();
        rewardButton.adManager = adManager;
        shieldButton = Make("ShieldButton").AddComponent<ShieldButton>();
        shieldButton.shield = shield;
        companionUpgrade = Make("CompanionUpgrade").AddComponent<CompanionUpgrade>();
        companionUpgrade.companionPrice = 300;
        satelliteUpgrade = Make("SatelliteUpgrade").AddComponent<SatelliteUpgrade>();
        satelliteUpgrade.satellitePrice = 200;
        shieldTimeUpgrade = Make("ShieldTimeUpgrade").AddComponent<ShieldTimeUpgrade>();
        shieldTimeUpgrade.shieldUpgradePrice = 100;
        muteMusic = Make("MuteMusic").AddComponent<MuteMusic>();
        muteMusic.cameras = cameras;
        Make("Muted", muteMusic.gameObject);
        muteSound = Make("MuteSound").AddComponent<MuteSound>();
        Make("Muted", muteSound.gameObject).SetActive(false);
        quality = Make("Quality").AddComponent<Quality>();
        quality.cameraFullBloom = cameras[0];
        quality.cameraHalfBloom = cameras[1];
        quality.cameraNoBloom = cameras[2];

        labels = new[]
        {
            Label<Point>("Points"), Label<Live>("Lives"), Label<Money>("Coins"), Label<HighScore>("HighScore"),
            Label<EnemyCounter>("EnemyCounter"), Label<Timer>("Timer"), Label<CompanionUpgradeStats>("CompanionStats"),
            Label<SatelliteUpgradeStats>("SatelliteStats"), Label<ShieldEnduranceStats>("ShieldStats"),
        };
        timer = labels[5].GetComponent<Timer>();

        GameObject centre = Make("Center");
        centre.transform.position = new Vector3(0, -40, 0);
        center = centre.AddComponent<Center>();
        center.speed = 2;
        center.enemyArray = new GameObject[1];
        Collider<CircleCollider2D>(centre, 3, true);
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool prefab = false)
    {
        GameObject made = prefab ? Engine.Prefab(name) : new GameObject(name);
        made.tag = tag;
        made.transform.parent = parent?.transform;
        return made;
    }

    static void Collider<T>(GameObject owner, float radius, bool isTrigger) where T : Collider2D, new()
    {
        T collider = owner.AddComponent<T>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
    }

    static GameObject Enemy(string name, int health, float speed, float radius, bool isBoss, GameObject explosion)
    {
        GameObject enemy = Make(name, tag: "Enemy", prefab: true);
        Enemy script = enemy.AddComponent<Enemy>();
        script.health = health;
        script.speed = speed;
        script.isBoss = isBoss;
        script.explodePartical = explosion;
        Collider<CircleCollider2D>(enemy, radius, false);
        // Bosses come in at this spot of the field, above the start.
        if (isBoss) { enemy.transform.position = new Vector3(0, 60, 0); }
        return enemy;
    }

    static GameObject Item(string name)
    {
        // Kept off the field until GameManager scatters the copies around the player.
        GameObject item = Make(name, tag: "Item", prefab: true);
        item.transform.position = new Vector3(0, -1000, 0);
        item.AddComponent<Item>();
        Collider<CircleCollider2D>(item, 1, true);
        return item;
    }

    static TextMeshProUGUI Label<T>(string name) where T : Component, new()
    {
        GameObject label = Make(name);
        label.AddComponent<T>();
        return label.AddComponent<TextMeshProUGUI>();
    }
}
