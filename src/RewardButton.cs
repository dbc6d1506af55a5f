/*
 * ClickRewardAd asks AdManager to show a video, adds 375 coins to the player, saves the new
 * balance and hides this button.
 */
using UnityEngine;

public class RewardButton : MonoBehaviour
{
    private Control player;
    private GameManager gameManager;

    public AdManager adManager;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Control>();
        gameManager = FindObjectOfType<GameManager>();
    }

    public void ClickRewardAd()
    {
        adManager.DisplayVideo();
        player.money += 375;
        gameManager.Save();
        gameObject.SetActive(false);
    }

    
}
