using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the scene in Scene.cs. It runs one frame, then reads one
/// command a line, turns it into a button click, a joystick drag or a key, runs a frame (run N runs N)
/// and prints the screen. The first argument, if given, is the folder for the save.
/// </summary>
public static class Program
{
    const string usage = "commands: play | shield | reward | buy companion|satellite|shield | mute music|sound | "
        + "quality high|low|potato | move X Y | look X Y | key Horizontal|Vertical V | press E | run N | quit";

    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length > 0) { Application.persistentDataPath = args[0]; }
        Scene scene = new Scene();
        Engine.Step();
        Print(scene);
        for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) { continue; }
            Console.WriteLine("> " + line.Trim());
            int frames = Command(scene, words);
            if (frames < 0)
            {
                Console.WriteLine(usage);
                continue;
            }
            for (int i = 0; i < frames; i++) { Engine.Step(); }
            Print(scene);
        }
    }

    /// <summary>Carries out one command; answers the frames to run after it, or -1 for an unknown one.</summary>
    static int Command(Scene scene, string[] words)
    {
        string what = string.Join(" ", words.Take(2));
        float x = 0, y = 0;
        bool numbers = words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y);
        switch (what)
        {
            case "play": return Click(scene.playButton, scene.playButton.StartGame);
            case "shield": return Click(scene.shieldButton, scene.shieldButton.Shield);
            case "reward": return Click(scene.rewardButton, scene.rewardButton.ClickRewardAd);
            case "buy companion": return Click(scene.companionUpgrade, scene.companionUpgrade.UpgradeCompanion);
            case "buy satellite": return Click(scene.satelliteUpgrade, scene.satelliteUpgrade.UpgradeSatellite);
            case "buy shield": return Click(scene.shieldTimeUpgrade, scene.shieldTimeUpgrade.UpgradeShield);
            case "mute music": return Click(scene.muteMusic, scene.muteMusic.Mute);
            case "mute sound": return Click(scene.muteSound, scene.muteSound.Mute);
            case "quality high": return Click(scene.quality, scene.quality.HighQuality);
            case "quality low": return Click(scene.quality, scene.quality.LowQuality);
            case "quality potato": return Click(scene.quality, scene.quality.PotatoQuality);
            case "press E": Input.PressKey(KeyCode.E); return 1;
        }
        if ((words[0] == "move" || words[0] == "look") && numbers)
        {
            Joystick stick = words[0] == "move" ? scene.moveJoystick : scene.lookJoystick;
            if (!stick.gameObject.activeInHierarchy) { Console.WriteLine("the " + words[0] + " joystick is not shown"); }
            else if (x == 0 && y == 0) { stick.Release(); }
            else { stick.Drag(new Vector2(x, y)); }
            return 1;
        }
        if (words.Length == 3 && words[0] == "key" && (words[1] == "Horizontal" || words[1] == "Vertical") && float.TryParse(words[2], out float value))
        {
            Input.SetAxis(words[1], value);
            return 1;
        }
        return words.Length == 2 && words[0] == "run" && int.TryParse(words[1], out int frames) && frames >= 0 ? frames : -1;
    }

    /// <summary>A button takes a click only while it is shown.</summary>
    static int Click(MonoBehaviour button, Action click)
    {
        if (button.gameObject.activeInHierarchy) { click(); }
        else { Console.WriteLine(button.gameObject.name + " is not shown"); }
        return 1;
    }

    static void Print(Scene scene)
    {
        Console.WriteLine(string.Join(" | ", scene.labels.Where(l => l.gameObject.activeInHierarchy).Select(l => l.text)));
        Transform ship = scene.player.transform;
        Console.WriteLine($"player at ({ship.position.x:0.0}, {ship.position.y:0.0}) heading {ship.eulerAngles.z:0}, camera size {Camera.main.orthographicSize:0.0}"
            + (scene.player.isOnMenu ? ", on the menu" : ""));
    }
}
