/*
 * Shows the player's highScore in the attached label, set in Start and then every frame. The "0"
 * format rounds to a whole number, so 123.6 shows as 124.
 */
using TMPro;
using UnityEngine;

public class HighScore : MonoBehaviour
{
    private Timer timer;
    private Control player;
    public TextMeshProUGUI text;
    void Start()
    {
        player = FindObjectOfType<Control>();
        timer = FindObjectOfType<Timer>();
        text = GetComponent<TextMeshProUGUI>();

        text.text = "High Score: " + player.highScore.ToString("0");
    }

    // Update is called once per frame
    void Update()
    {
        text.text = "High Score: " + player.highScore.ToString("0");
    }
}
