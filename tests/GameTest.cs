using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the scene of example/ as the start does, with a save folder of its own and what the
/// stand-ins print captured, and runs its first frame.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly Scene scene;
    protected Control player => scene.player;

    protected GameTest()
    {
        Console.SetOut(output);
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        scene = new Scene();
        Run(1);
    }

    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) { Engine.Step(); }
    }

    /// <summary>Clicks Play; two frames later the first wave is out.</summary>
    protected void Play()
    {
        scene.playButton.StartGame();
        Run(3);
    }

    protected int Count(string printed) => Regex.Matches(output.ToString(), Regex.Escape(printed)).Count;

    protected static GameObject[] Children(string holder) =>
        GameObject.Find(holder).transform.Cast<Transform>().Select(t => t.gameObject).ToArray();

    protected static Enemy[] Enemies() => Children("EnemyHolder").Select(e => e.GetComponent<Enemy>()).ToArray();

    protected static Enemy Hold(Enemy enemy, Vector3 at)
    {
        enemy.speed = 0;
        enemy.transform.position = at;
        return enemy;
    }

    protected static bool Near(GameObject thing, Vector3 centre, float reach) =>
        Math.Abs(thing.transform.position.x - centre.x) <= reach && Math.Abs(thing.transform.position.y - centre.y) <= reach;
}
