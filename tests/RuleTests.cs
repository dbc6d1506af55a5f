/*
 * Tests of the game rules on the shared scene and player from GameTest. Each test sets up a state
 * through joysticks, keys, buttons or direct field writes, advances with Run, and then asserts on
 * positions, the bullet pool, health, points or money.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules that the jobs rest on, where a fault would break them.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void MoveStick_IgnoresDeflectionsInsideItsDeadZone()
    {
        Play();
        // This deflection has a length of about 0.283 and must leave the player still. The 0.3
        // push below must move it, so the dead zone edge lies between the two.
        scene.moveJoystick.Drag(new Vector2(0.2f, -0.2f));
        Run(30);
        Assert.Equal(new Vector3(0, 0, 0), player.transform.position);
        scene.moveJoystick.Drag(new Vector2(0.3f, 0));
        Run(30);
        Assert.True(player.transform.position.x > 1);
    }

    [Fact]
    public void Shotgun_FiresThreeBulletsFiveDegreesApart()
    {
        Play();
        player.shotgunBullet = true;
        scene.lookJoystick.Drag(new Vector2(0, 1));
        Run(1);
        GameObject[] volley = player.bulletArray.Where(b => b.activeSelf).ToArray();
        // Angles are rounded and taken modulo 360, so a bullet at -5 degrees reads as 355. The
        // volley is therefore 0, +5 and -5 degrees.
        Assert.Equal(new[] { 0.0, 5, 355 }, volley.Select(b => System.Math.Round(b.transform.eulerAngles.z) % 360).OrderBy(z => z));
        // With a precision of 0, each bullet must start about one unit above the player.
        Assert.All(volley, b => Assert.Equal(1, b.transform.position.y - player.transform.position.y, 0));
    }

    [Fact]
    public void Bullet_GoesBackToThePoolOnAHitOrAfterItsTime()
    {
        Play();
        foreach (GameObject companion in Children("ShipHolder")) { Object.Destroy(companion); }
        Enemy target = Hold(Enemies()[0], player.transform.position + new Vector3(0, 6, 0));
        scene.lookJoystick.Drag(new Vector2(0, 1));
        Run(1);
        scene.lookJoystick.Release();
        GameObject hit = player.bulletArray.Single(b => b.activeSelf);
        Run(15);
        // A single hit must lower the held target's health to 2 and deactivate that bullet.
        Assert.Equal(2, target.health);
        Assert.False(hit.activeSelf);

        scene.lookJoystick.Drag(new Vector2(1, 0));
        Run(1);
        scene.lookJoystick.Release();
        GameObject miss = player.bulletArray.Single(b => b.activeSelf);
        // The missed bullet is still active 116 runs after firing and inactive by 126, which
        // bounds its lifetime between the two.
        Run(115);
        Assert.True(miss.activeSelf);
        Run(10);
        Assert.False(miss.activeSelf);
    }

    [Fact]
    public void EnemyContact_SparesAShieldedPlayerAndHurtsACompanion()
    {
        Play();
        player.isShielded = true;
        Enemy enemy = Hold(Enemies()[0], player.transform.position + new Vector3(1.5f, 0, 0));
        Run(2);
        // While shielded, contact at 1.5 units leaves the player's lives at 5.
        Assert.Equal(5, player.live);
        Companion companion = Children("ShipHolder")[0].GetComponent<Companion>();
        Hold(enemy, companion.transform.position + new Vector3(1.5f, 0, 0));
        Run(2);
        Assert.Equal(2, companion.health);
    }

    [Fact]
    public void ShieldKey_BuysOneShieldAtATimeForItsPrice()
    {
        Play();
        // Nine points cannot buy a shield, but 20 can. Neither the second key press nor the button
        // may charge again, so the price is 10 and the point total ends at 10.
        player.point = 9;
        Input.PressKey(KeyCode.E);
        Run(1);
        Assert.True(Object.FindObjectOfType<Shield>() == null && !player.isShielded);
        player.point = 20;
        Input.PressKey(KeyCode.E);
        Run(1);
        Assert.True(Object.FindObjectOfType<Shield>() != null && player.isShielded);
        Input.PressKey(KeyCode.E);
        Run(1);
        scene.shieldButton.Shield();
        Assert.Equal(10, player.point);
    }

    [Fact]
    public void Companion_AtZeroHealthExplodesAndFreesItsSlot()
    {
        GameObject first = Children("ShipHolder")[0];
        first.GetComponent<Companion>().health = 0;
        Run(1);
        Assert.True(first == null);
        Assert.Equal(0, player.numOfCompanion);
        Assert.NotNull(Object.FindObjectOfType<ExplodePartical>());
        // After 60 more runs, ShipHolder must hold exactly one child again.
        Run(60);
        Assert.Single(Children("ShipHolder"));
    }

    [Fact]
    public void Death_ShowsOneInterstitialForEverySecondDeath()
    {
        for (int death = 1; death <= 2; death++)
        {
            // No interstitial may show before either death. Only the second death, after 30 runs,
            // shows one.
            Assert.Equal(0, Count("ads: showing video"));
            Play();
            player.live = 0;
            Run(1);
        }
        Run(30);
        Assert.Equal(1, Count("ads: showing video"));
    }

    [Fact]
    public void Upgrades_StopAtTheirCapsAndNeedTheFullPrice()
    {
        // Each balance is one short of its price (300, 200, 100), so nothing may change.
        player.money = 299;
        scene.companionUpgrade.UpgradeCompanion();
        player.money = 199;
        scene.satelliteUpgrade.UpgradeSatellite();
        player.money = 99;
        scene.shieldTimeUpgrade.UpgradeShield();
        Assert.Equal((1, 1, 5f, 99), (player.maxCompanion, player.maxSatellite, player.shieldExistTime, player.money));

        player.money = 10000;
        for (int i = 0; i < 12; i++)
        {
            scene.companionUpgrade.UpgradeCompanion();
            scene.satelliteUpgrade.UpgradeSatellite();
            scene.shieldTimeUpgrade.UpgradeShield();
        }
        // Twelve rounds pass every cap. There are 4 companion buys at 300, 9 satellite buys at 200
        // and 5 shield buys at 100 (5 to 15 seconds), which leaves 6500.
        Assert.Equal((5, 10, 15f, 10000 - 4 * 300 - 9 * 200 - 5 * 100), (player.maxCompanion, player.maxSatellite, player.shieldExistTime, player.money));
    }
}
