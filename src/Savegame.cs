/*
 * Serializable snapshot of the persisted player values, copied from Control by the constructor.
 * JsonUtility matches these public fields by name, so renaming one stops older files from
 * restoring that value.
 */
using UnityEngine;

[System.Serializable]
public class Savegame
{
    public float shieldExistTime;
    public int shieldEndurance;
    public int maxSatellite;
    public int maxCompanion;
    public int money;
    public float highscore;

    public Savegame(Control player)
    {
        shieldExistTime = player.shieldExistTime;
        shieldEndurance = player.shieldEndurance;
        maxSatellite = player.maxSatellite;
        maxCompanion = player.maxCompanion;
        money = player.money;
        highscore = player.highScore;
    }
}
