/*
 * Drives the scene that GameTest builds through one scenario per job of the game: each test sets
 * fields, positions or stick input directly, advances whole frames with Run, and then checks
 * positions, counts, labels, audio sources, printed text and the save file. Each test gets a new
 * Scene and save folder after one frame, so the player starts on the menu unless the test calls
 * Play, which starts a run and steps three frames. Enemies(), Children() and Count() read the live
 * holders and the captured console each time they are called, so their results change as frames
 * run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job of the game, through the scene as the start joins it.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Launch_FillsTheWorldAndOpensTheMenu()
    {
        Assert.True(player.isOnMenu && GameObject.Find("PlayButtonParent") != null);
        // Every planet holder must carry exactly 5 Planet-tagged and 400 Star-tagged children
        // after the first frame.
        foreach (GameObject holder in scene.gameManager.planetHolder)
        {
            Assert.Equal(5, holder.transform.Cast<Transform>().Count(t => t.CompareTag("Planet")));
            Assert.Equal(400, holder.transform.Cast<Transform>().Count(t => t.CompareTag("Star")));
        }
        Assert.Equal(175, Children("ItemHolder").Length);
        Assert.NotEmpty(Enemies());
        foreach (Enemy enemy in Enemies())
        {
            Vector3 offset = enemy.transform.position - player.transform.position;
            // Each axis of an enemy's offset from the player must be 0 or between 30 and 50 in
            // size: (0, -42) passes, while (12, 40) fails on x.
            Assert.All(new[] { offset.x, offset.y }, d => Assert.True(d == 0 || Math.Abs(d) >= 30 && Math.Abs(d) <= 50));
        }
        // The save folder is new, so the load on launch has to report a missing file, yet no
        // exception text may reach the output.
        Assert.Contains("does not exist", output.ToString());
        Assert.DoesNotContain("Exception", output.ToString());
        Assert.Equal((1, 1), (player.numOfSatellite, player.numOfCompanion));
        Assert.Single(Children("ShipHolder"));
        // The player's pools are filled up front: 46 bullets and 15 fireworks exist before any
        // shot.
        Assert.Equal((46, 15), (player.bulletHolder.transform.childCount, player.fireworkHolder.transform.childCount));
        Assert.Equal(1, Count("ads: banner shown"));
        // The labels come in a fixed order: six run labels, then three upgrade counters; the Hud
        // test reads indexes 3 and 5, and the Upgrades test skips the first six.
        Assert.Equal("Points: 0|Lives: 5|Coins: 0|High Score: 0|Enemies Left: 1|Time: 0|1 / 5|1 / 10|5 / Infnite",
            string.Join("|", scene.labels.Select(l => l.text)));
    }

    [Fact]
    public void Play_ResetsTheRunAndLeavesTheMenu()
    {
        // Lives, points and the timer are set away from their start values so that the next
        // assertion shows StartGame resets them.
        player.live = 2;
        player.point = 9;
        scene.timer.timer = 7;
        scene.playButton.StartGame();
        Assert.Equal((1, 5, 5, 0), (scene.gameManager.wave, scene.gameManager.wavesUntilBoss, player.live, player.point));
        Assert.True(scene.timer.timer == 0 && scene.timer.start && !player.isOnMenu);
        Assert.True(scene.moveJoystick.gameObject.activeSelf && scene.lookJoystick.gameObject.activeSelf);
        Assert.Equal(1, Count("ads: banner hidden"));
        // StartGame writes a save, so loading must not give null.
        Assert.NotNull(SaveSystem.LoadPlayer());
        Assert.Null(GameObject.Find("PlayButtonParent"));
        // One frame after StartGame the enemies present at launch are gone; Play waits two more
        // frames for the first wave.
        Run(1);
        Assert.Empty(Enemies());
    }

    [Fact]
    public void Move_KeysAndTheMoveStickPushTheShip()
    {
        Play();
        Input.SetAxis("Horizontal", 1);
        Run(30);
        // Thirty frames of full horizontal key input must move x past 1 while y stays exactly 0,
        // so one axis does not leak into the other.
        Assert.True(player.transform.position.x > 1 && player.transform.position.y == 0);
        Input.SetAxis("Horizontal", 0);
        // The move stick alone must drive the ship once the key axis is back at 0.
        scene.moveJoystick.Drag(new Vector2(0, -1));
        Run(30);
        Assert.True(player.transform.position.y < -1);
    }

    [Fact]
    public void Aim_TheLookStickTurnsTheShipAndACentredStickKeepsIt()
    {
        Play();
        scene.lookJoystick.Drag(new Vector2(1, 0));
        Run(1);
        // A stick pushed along +x gives a heading of 270 degrees, so a z angle of 0 points up; the
        // last argument is the number of decimal places compared.
        Assert.Equal(270, player.transform.eulerAngles.z, 1);
        scene.lookJoystick.Drag(new Vector2(-1, 1));
        Run(1);
        Assert.Equal(45, player.transform.eulerAngles.z, 1);
        // A centred stick must leave the heading where it was instead of turning it back to 0.
        scene.lookJoystick.Release();
        Run(1);
        Assert.Equal(45, player.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void Shoot_FiresPooledBulletsAlongTheHeadingAtTheFireRate()
    {
        Play();
        scene.lookJoystick.Drag(new Vector2(1, 0));
        Run(1);
        // The first frame with the look stick pushed fires exactly one pooled bullet and plays the
        // Shoot1 clip.
        GameObject shot = Assert.Single(player.bulletArray, b => b.activeSelf);
        Assert.True(scene.gameManager.GetComponents<AudioSource>().Single(s => s.clip.name == "Shoot1").isPlaying);
        Run(10);
        // The bullet flies along the +x heading: after ten frames it is past x = 5 and has kept y
        // near 0.
        Assert.True(shot.transform.position.x > 5 && Math.Abs(shot.transform.position.y) < 0.01f);
        Run(10);
        // Twenty-one frames after the first push exactly two pooled bullets are active, which pins
        // the fire rate this test checks.
        Assert.Equal(2, player.bulletArray.Count(b => b.activeSelf));
    }

    [Fact]
    public void Enemy_FliesAtThePlayerCostsALifeAndDiesAtZeroHealth()
    {
        Play();
        Enemy enemy = Enemies()[0];
        float distance = Vector3.Distance(enemy.transform.position, player.transform.position);
        Run(30);
        // In 30 frames the enemy must close more than 3 units of its distance to the player.
        Assert.True(Vector3.Distance(enemy.transform.position, player.transform.position) < distance - 3);
        // Placed 2.5 units to the right, the enemy must take one life, from 5 to 4, within ten
        // frames.
        enemy.transform.position = player.transform.position + new Vector3(2.5f, 0, 0);
        Run(10);
        Assert.Equal(4, player.live);
        enemy.health = 0;
        Run(1);
        // Only Unity-style Object equality makes this true once the enemy is destroyed; the C#
        // reference itself is not null.
        Assert.True(enemy == null);
        // The explosion is expected within 2 units of the player, where the enemy died.
        Assert.True(Vector3.Distance(Object.FindObjectOfType<ExplodePartical>().transform.position, player.transform.position) < 2);
    }

    [Fact]
    public void Waves_GrowWithTheWaveNumberAndEveryFifthBringsTheNextBoss()
    {
        Play();
        int[] sizes = new int[5];
        for (int wave = 0; wave < 5; wave++)
        {
            sizes[wave] = Enemies().Length;
            KillWave();
        }
        // The loop's bound takes off each enemy it adds to the holder, so a wave is about half of wave x 1.25.
        Assert.Equal(new[] { 1, 2, 2, 3, 4 }, sizes);
        // After the fifth wave is killed, 60 frames bring exactly one Boss1 and no enemies, and
        // the camera zooms out past an orthographic size of 24.9.
        Run(60);
        Assert.Equal("Boss1(Clone)", Assert.Single(Children("BossHolder")).name);
        Assert.Empty(Enemies());
        Assert.True(Camera.main.orthographicSize > 24.9f);

        // Killing the boss must zoom the camera back under 15.1 and start ordinary waves again;
        // five more waves then bring Boss2.
        Children("BossHolder")[0].GetComponent<Enemy>().health = 0;
        Run(60);
        Assert.True(Camera.main.orthographicSize < 15.1f);
        Assert.NotEmpty(Enemies());
        for (int wave = 0; wave < 5; wave++) { KillWave(); }
        Assert.Equal("Boss2(Clone)", Assert.Single(Children("BossHolder")).name);
    }

    /// <summary>
    /// Sets the health of every live enemy to 0, then steps three frames, the same wait Play uses
    /// for a new wave to come out.
    /// </summary>
    static void KillWave()
    {
        foreach (Enemy enemy in Enemies()) { enemy.health = 0; }
        Run(3);
    }

    [Fact]
    public void Pickups_GivePointsALifeOrSlowMotionAndVanish()
    {
        Play();
        // Each kind gives its own reward: a money item adds 5 points, a health item one life (5 to
        // 6), a protection item halves Time.timeScale.
        Pick(item => item.money);
        Assert.Equal(5, player.point);
        Pick(item => item.health);
        Assert.Equal(6, player.live);
        Pick(item => item.protection);
        Assert.Equal(0.5f, Time.timeScale);
        // The slow motion lasts past 236 frames, counting the pick's own frame, and ends by frame
        // 246.
        Run(235);
        Assert.Equal(0.5f, Time.timeScale);
        Run(10);
        Assert.Equal(1, Time.timeScale);
    }

    void Pick(Func<Item, bool> kind)
    {
        // Picked items are switched off, not destroyed, so only active ones are chosen and the
        // check is on activeSelf.
        Item item = Children("ItemHolder").Select(i => i.GetComponent<Item>()).First(i => kind(i) && i.gameObject.activeSelf);
        item.transform.position = player.transform.position;
        Run(1);
        Assert.False(item.gameObject.activeSelf);
    }

    [Fact]
    public void FarTravel_LaysTheItemsAndAllFivePlanetHoldersAroundThePlayer()
    {
        Vector3 far = new Vector3(1000, 0, 0);
        player.transform.position = far;
        // Two frames after a jump of 1000 units every item must lie within 150 units of the player
        // on each axis, as Near checks x and y apart.
        Run(2);
        Assert.All(Children("ItemHolder"), item => Assert.True(Near(item, far, 150)));
        // The planet holders get 20 × 60 + 5 = 1205 frames to be laid within 200 units of the new
        // position.
        Run(20 * 60 + 5);
        foreach (GameObject holder in scene.gameManager.planetHolder)
        {
            Assert.All(holder.transform.Cast<Transform>(), planet => Assert.True(Near(planet.gameObject, far, 200)));
        }
    }

    [Fact]
    public void Planets_DriftApartOnceTheyOverlap()
    {
        // The two planets are moved to 5000, away from the others; at scale 20 and sqrt(5² + 3²),
        // about 5.8 units apart, they overlap.
        Transform[] planets = scene.gameManager.planetHolder[0].transform.Cast<Transform>().Where(t => t.CompareTag("Planet")).Take(2).ToArray();
        planets[0].position = new Vector3(5000, 5000, 0);
        planets[1].position = new Vector3(5005, 5003, 0);
        foreach (Transform planet in planets) { planet.localScale = new Vector3(20, 20, 1); }
        Run(30);
        // After 30 frames each planet has moved away from the other along both axes.
        Assert.True(planets[0].position.x < 5000 && planets[0].position.y < 5000);
        Assert.True(planets[1].position.x > 5005 && planets[1].position.y > 5003);
    }

    [Fact]
    public void Shield_BoughtWithPointsFollowsTurnsRedAndExpires()
    {
        Play();
        player.point = 25;
        // Buying the shield costs 10 points, from 25 to 15; the shield object appears a frame
        // later.
        scene.shieldButton.Shield();
        Assert.Equal(15, player.point);
        Run(1);
        Shield shield = Object.FindObjectOfType<Shield>();
        SpriteRenderer sprite = shield.GetComponent<SpriteRenderer>();
        player.transform.position = new Vector3(4, 4, 0);
        Run(1);
        // The shield must take the player's position on the frame after the player moves.
        Assert.Equal(player.transform.position, shield.transform.position);
        Enemy enemy = Enemies()[0];
        // Before each placement the colour must still be white: the enemy goes 3.5 units to the
        // right, then 20 away, then 3.5 to the left.
        foreach (float side in new[] { 3.5f, 20, -3.5f })
        {
            Assert.Equal(new Color(1, 1, 1), sprite.color);
            enemy.transform.position = player.transform.position + new Vector3(side, 0, 0);
            Run(1);
        }
        // The expected colour is Color(255, 0, 0), with 255 in the red channel rather than 1.
        Assert.Equal(new Color(255, 0, 0), sprite.color);
        Run(290);
        // The hits fell on the shield, so all five lives remain.
        Assert.Equal(5, player.live);
        Run(15);
        // The shield is gone and isShielded cleared by 310 frames after the purchase.
        Assert.True(shield == null && !player.isShielded);

        // A shield breaks at its last point of endurance.
        player.shieldEndurance = 1;
        // This second purchase takes the points down from 15 to 5.
        scene.shieldButton.Shield();
        Run(1);
        shield = Object.FindObjectOfType<Shield>();
        // Hold stops the enemy so it stays at 3.5 units, touching the shield, for the frame that
        // breaks it.
        Hold(Enemies()[0], player.transform.position + new Vector3(3.5f, 0, 0));
        Run(1);
        Assert.True(shield == null);
    }

    [Fact]
    public void Companion_FollowsThenEscapesShootsAndComesBack()
    {
        Companion companion = Children("ShipHolder")[0].GetComponent<Companion>();
        // The launch enemies are stopped so none reaches the player while the companion settles
        // for 170 frames.
        foreach (Enemy waiting in Enemies()) { waiting.speed = 0; }
        Run(170);
        // The companion must settle within 1 unit of the player plus its distanceToPlayer offset.
        Assert.True(Vector3.Distance(companion.transform.position, player.transform.position + companion.distanceToPlayer) < 1);
        // One frame with an enemy held 4 units to the companion's right must switch on escape
        // mode, make the enemy its target, turn it to 270 degrees (toward +x, the player's
        // convention) and fire a pooled bullet.
        Enemy enemy = Hold(Enemies()[0], companion.transform.position + new Vector3(4, 0, 0));
        Run(1);
        Assert.True(companion.escapeMode);
        Assert.Same(enemy.gameObject, companion.target);
        Assert.Equal(270, companion.transform.eulerAngles.z, 0);
        Assert.Contains(companion.bulletArray, bullet => bullet.activeSelf);
        float distance = Vector3.Distance(companion.transform.position, enemy.transform.position);
        Run(10);
        // In escape mode the companion moves away from its target.
        Assert.True(Vector3.Distance(companion.transform.position, enemy.transform.position) > distance);
        Run(120);
        // The companion's bullets must kill the held enemy within 120 frames; 180 frames later
        // escape mode is off.
        Assert.True(enemy == null);
        Run(180);
        Assert.False(companion.escapeMode);
    }

    [Fact]
    public void Satellite_SpawnsAboveThePlayerAndOrbitsIt()
    {
        Satellite satellite = Object.FindObjectOfType<Satellite>();
        Vector3 spawn = satellite.transform.position;
        // The satellite spawns exactly 10 units above the player.
        Assert.Equal(player.transform.position + new Vector3(0, 10, 0), spawn);
        Run(60);
        Assert.NotEqual(spawn, satellite.transform.position);
        // After 60 frames it has moved but is still 10 units from the player to three decimal
        // places, so it circles the player.
        Assert.Equal(10, Vector3.Distance(satellite.transform.position, player.transform.position), 3);
        Assert.Equal(1, player.numOfSatellite);
    }

    [Fact]
    public void Death_EndsTheRunTurnsPointsIntoCoinsAndOpensTheMenu()
    {
        Play();
        Run(60);
        player.point = 12;
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        // Sixty frames into the run the music has played past half a second, so the restart can be
        // seen.
        Assert.True(music.time > 0.5f);
        player.live = 0;
        Run(1);
        Assert.True(player.isOnMenu);
        // The 12 points become 12 coins, both in memory and in the save.
        Assert.Equal(12, player.money);
        Assert.Equal(12, SaveSystem.LoadPlayer().money);
        // Death empties ShipHolder, plays Explode, leaves an explosion and shows the banner again,
        // the second time counting launch.
        Assert.Empty(Children("ShipHolder"));
        Assert.True(scene.gameManager.GetComponents<AudioSource>().Single(s => s.clip.name == "Explode").isPlaying);
        Assert.NotNull(Object.FindObjectOfType<ExplodePartical>());
        Assert.Equal(2, Count("ads: banner shown"));
        Assert.True(GameObject.Find("PlayButtonParent") != null && GameObject.Find("RewardButton") != null);
        Run(1);
        // One frame after death the music is back under 0.1 seconds, so it restarted.
        Assert.True(music.time < 0.1f);
        Run(60);
        // Within 60 more frames the menu spawns a companion again.
        Assert.Single(Children("ShipHolder"));
    }

    [Fact]
    public void Reward_AsksForAVideoAndPays375Coins()
    {
        scene.rewardButton.ClickRewardAd();
        Assert.Equal(1, Count("ads: showing rewardedVideo"));
        // The reward is 375 coins, saved at once, and the reward button goes away.
        Assert.Equal(375, player.money);
        Assert.Equal(375, SaveSystem.LoadPlayer().money);
        Assert.Null(GameObject.Find("RewardButton"));
    }

    [Fact]
    public void Upgrades_SpendCoinsOnACompanionASatelliteAndShieldTime()
    {
        player.money = 600;
        scene.companionUpgrade.UpgradeCompanion();
        scene.satelliteUpgrade.UpgradeSatellite();
        scene.shieldTimeUpgrade.UpgradeShield();
        Run(1);
        // The three upgrades cost 600 coins in all, leaving 0.
        Assert.Equal((2, 2, 7f, 0), (player.maxCompanion, player.maxSatellite, player.shieldExistTime, player.money));
        // The companion and satellite counters move to 2, while the third label stays "5 /
        // Infnite" even though shieldExistTime moved.
        Assert.Equal(new[] { "2 / 5", "2 / 10", "5 / Infnite" }, scene.labels.Skip(6).Select(l => l.text));
    }

    [Fact]
    public void Hud_ShowsTheRunAndKeepsTheLongestAsHighScore()
    {
        Play();
        // 120 frames make a Time of 2, so the timer counts 60 frames a second, and the high score
        // already follows the running time.
        Run(120);
        player.point = 5;
        Run(1);
        Assert.Equal($"Points: 5|Lives: 5|Coins: 0|High Score: 2|Enemies Left: {scene.gameManager.activeEnemy}|Time: 2",
            string.Join("|", scene.labels.Take(6).Select(l => l.text)));
        player.live = 0;
        Run(60);
        // After death the timer stops: 60 more frames leave Time at 2.
        Assert.Equal("Time: 2", scene.labels[5].text);
        Play();
        Run(60);
        // A new run restarts Time from 0 while the high score of 2 stays.
        Assert.Equal(("High Score: 2", "Time: 1"), (scene.labels[3].text, scene.labels[5].text));
    }

    [Fact]
    public void Save_KeepsTheUpgradesCoinsAndHighScoreForTheNextLaunch()
    {
        // 650 coins less the 600 that the three upgrades cost leaves 50 for the next launch to
        // load.
        player.money = 650;
        player.highScore = 42;
        player.shieldEndurance = 8;
        scene.satelliteUpgrade.UpgradeSatellite();
        scene.companionUpgrade.UpgradeCompanion();
        scene.shieldTimeUpgrade.UpgradeShield();
        // The save folder must hold a single file, with the upgrades written as JSON fields.
        Assert.Contains("\"maxCompanion\":2", File.ReadAllText(Directory.GetFiles(Application.persistentDataPath).Single()));
        Control next = new Scene().player;
        Run(1);
        Assert.Equal((7f, 8, 2, 2, 50, 42f), (next.shieldExistTime, next.shieldEndurance, next.maxSatellite, next.maxCompanion, next.money, next.highScore));
        // The count stays at 1 from the first launch, so the second launch found the file.
        Assert.Equal(1, Count("does not exist"));
    }

    [Fact]
    public void Mute_SilencesMusicOrSoundsAndShowsTheIndicator()
    {
        AudioSource[] music = scene.muteMusic.cameras.Select(c => c.GetComponent<AudioSource>()).ToArray();
        AudioSource[] sounds = scene.gameManager.GetComponents<AudioSource>();
        GameObject[] indicators = { scene.muteMusic.transform.GetChild(0).gameObject, scene.muteSound.transform.GetChild(0).gameObject };
        foreach (float volume in new[] { 0f, 1f })
        {
            // The first call of each Mute sets every source to volume 0 and shows its child
            // indicator; the second sets 1 and hides it.
            scene.muteMusic.Mute();
            scene.muteSound.Mute();
            Run(1);
            Assert.All(music.Concat(sounds), source => Assert.Equal(volume, source.volume));
            Assert.All(indicators, indicator => Assert.Equal(volume == 0, indicator.activeSelf));
        }
    }

    [Fact]
    public void Quality_LeavesOneOfTheThreeCamerasActive()
    {
        GameObject[] cameras = { scene.quality.cameraFullBloom, scene.quality.cameraHalfBloom, scene.quality.cameraNoBloom };
        // The no-bloom camera is the only one active after launch; each quality setting leaves
        // only its own camera on, and Camera.main follows it.
        Assert.Equal(new[] { false, false, true }, cameras.Select(c => c.activeSelf));
        scene.quality.HighQuality();
        Assert.Equal(new[] { true, false, false }, cameras.Select(c => c.activeSelf));
        Assert.Same(cameras[0], Camera.main.gameObject);
        scene.quality.LowQuality();
        Assert.Equal(new[] { false, true, false }, cameras.Select(c => c.activeSelf));
        scene.quality.PotatoQuality();
        Assert.Equal(new[] { false, false, true }, cameras.Select(c => c.activeSelf));
    }

    [Fact]
    public void Effects_CenterEscapesWhatEnteredShadowFollowsAndExplosionFades()
    {
        Vector3 centre = new Vector3(3000, 3000, 0);
        // The centre is moved to 3000, 3000, away from the rest of the world, so only the items
        // placed here enter it.
        scene.center.transform.position = centre;
        GameObject[] items = Children("ItemHolder");
        items[0].transform.position = centre + new Vector3(2, 0, 0);
        Run(30);
        // An item 2 units to the right drives the centre about 1 unit left in 30 frames, with y
        // kept.
        Assert.Equal(2999, scene.center.transform.position.x, 1);
        Assert.Equal(3000, scene.center.transform.position.y, 1);
        // The next one to enter takes the destroyed one's slot and leaves the grown last slot empty.
        items[1].transform.position = scene.center.transform.position + new Vector3(0, 2, 0);
        Run(1);
        Object.Destroy(items[0]);
        Run(1);
        items[2].transform.position = scene.center.transform.position + new Vector3(0, 2, 0);
        Run(1);
        Assert.DoesNotContain("Exception", output.ToString());
        // The last item came in from above, so the escape route points almost straight down.
        Assert.True(scene.center.escapeRoute.normalized.y < -0.9f);

        Play();
        scene.lookJoystick.Drag(new Vector2(1, 0));
        player.transform.position = new Vector3(7, 2, 0);
        Run(1);
        Transform shadow = player.transform.GetChild(0);
        // The shadow, child 0, sits at a fixed offset of (3, -3) from the player and shares its
        // rotation.
        Assert.Equal(player.transform.position + new Vector3(3, -3, 0), shadow.position);
        Assert.Equal(player.transform.rotation, shadow.rotation);

        Enemies()[0].health = 0;
        Run(1);
        ExplodePartical blast = Object.FindObjectOfType<ExplodePartical>();
        Run(295);
        // The explosion still exists 296 frames after it was found and is gone 10 frames later.
        Assert.True(blast != null);
        Run(10);
        Assert.True(blast == null);
    }
}
