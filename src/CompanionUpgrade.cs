/*
 * Buys one more companion slot. When the player has fewer than 5 slots and enough money, it raises
 * maxCompanion by one, charges companionPrice and saves, so the new cap and balance persist.
 */
using UnityEngine;

public class CompanionUpgrade : MonoBehaviour
{
    private Control player;

    public int companionPrice;
    
    private GameManager gameManager;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Control>();
        gameManager = FindObjectOfType<GameManager>();
    }

    public void UpgradeCompanion()
    {
        if (player.maxCompanion < 5 && player.money >= companionPrice)
        {
            player.maxCompanion ++;
            player.money -= companionPrice;
            gameManager.Save();
        }
    }
}
