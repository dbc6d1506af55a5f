using TMPro;
using UnityEngine;

/// <summary>
/// Counts the seconds of a run; the high score is the longest run.
/// </summary>
public class Timer : MonoBehaviour
{
    public float timer;
    public bool start;
    private Control player;
    private TextMeshProUGUI text;

    void Start()
    {
        player = FindObjectOfType<Control>();
        text = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Control.Restart puts the player back on the menu, which ends the run.
        if (player.isOnMenu)
        {
            start = false;
        }

        if (start)
        {
            timer += Time.deltaTime;
            // Raised while the run goes on, so the save at death keeps it.
            if (timer > player.highScore)
            {
                player.highScore = timer;
            }
        }

        text.text = "Time: " + timer.ToString("0");
    }
}
