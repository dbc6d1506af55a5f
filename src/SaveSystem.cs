/*
 * Stores and reads progress as JSON in a file under Application.persistentDataPath. SavePlayer
 * snapshots Control into a Savegame and overwrites the file. LoadPlayer returns the parsed
 * Savegame, or logs an error and returns null when the file is missing, so callers must handle
 * null.
 */
using UnityEngine;
using System.IO;

public static class SaveSystem
{
    public static void SavePlayer (Control player)
    {
        string path = Application.persistentDataPath + "/BloxShooter.savegame";

        Savegame data = new Savegame(player);

        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    public static Savegame LoadPlayer()
    {
        string path = Application.persistentDataPath + "/BloxShooter.savegame";
        if (File.Exists(path))
        {
            Savegame data = JsonUtility.FromJson<Savegame>(File.ReadAllText(path));

            return data;
        }
        else
        {
            Debug.LogError("File does not exist in " + path);
            return null;
        }
    }
}
