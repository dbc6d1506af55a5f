/*
 * Starts a round. StartGame destroys every child of EnemyHolder and resets wave, boss countdown,
 * lives, points, timer and Control's explode counter, which re-arms Control.Restart. It then
 * clears isOnMenu so firing works, shows both joysticks, hides the banner, saves and deactivates
 * this button's parent. Start keeps the joysticks hidden until then.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{
    private AdManager adManager;
    private GameManager gameManager;
    private Control player;
    private Timer timer;

    public GameObject moveJoystick;
    public GameObject lookJoystick;

    void Start()
    {
        adManager = FindObjectOfType<AdManager>();
        gameManager = FindObjectOfType<GameManager>();
        player = FindObjectOfType<Control>();
        timer = FindObjectOfType<Timer>();

        moveJoystick.SetActive(false);
        lookJoystick.SetActive(false);
    }

    public void StartGame()
    {
        foreach (Transform enemy in GameObject.Find("EnemyHolder").transform)
        {
            Destroy(enemy.gameObject);
        }

        gameManager.wave = 1;
        gameManager.wavesUntilBoss = 5;
        player.live = 5;
        player.point = 0;
        player.isOnMenu = false;
        player.explode = 0;
        timer.timer = 0;
        timer.start = true;
        
        moveJoystick.SetActive(true);
        lookJoystick.SetActive(true);

        adManager.HideBanner();
        gameManager.Save();

        System.GC.Collect();
        
        transform.parent.gameObject.SetActive(false);
    }
}
