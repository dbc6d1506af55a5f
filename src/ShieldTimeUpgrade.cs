/*
 * Adds 2 seconds of shield time for shieldUpgradePrice coins while shieldExistTime is below 15,
 * then saves. The check comes before the add, so from 13 it reaches 15 and stops, and from 14 it
 * reaches 16.
 */
using TMPro;
using UnityEngine;

public class ShieldTimeUpgrade : MonoBehaviour
{
    private Control player;

    public int shieldUpgradePrice;
    
    private GameManager gameManager;
    void Start()
    {
        player = FindObjectOfType<Control>();
        gameManager = FindObjectOfType<GameManager>();
    }

    public void UpgradeShield()
    {
        if(player.money >= shieldUpgradePrice && player.shieldExistTime < 15)
        {            
            player.shieldExistTime += 2;
            player.money -= shieldUpgradePrice;
            gameManager.Save();
        }
    }
}
