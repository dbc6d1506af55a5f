/*
 * Buys one more satellite slot when maxSatellite is below 10 and money covers satellitePrice, then
 * saves; Control.SpawnSatellite uses the raised cap on its next repeat.
 */
using UnityEngine;

public class SatelliteUpgrade : MonoBehaviour
{
    public int satellitePrice;
        private Control player;
    private GameManager gameManager;
    void Start()
    {
        player = FindObjectOfType<Control>();
        gameManager = FindObjectOfType<GameManager>();
    }

    public void UpgradeSatellite()
    {
        if(player.maxSatellite < 10 && player.money >= satellitePrice)
        {
            player.maxSatellite ++;
            player.money -= satellitePrice;
            gameManager.Save();
        }
    }
}
