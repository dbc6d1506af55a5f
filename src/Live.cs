using TMPro;
using UnityEngine;

public class Live : MonoBehaviour
{
    private Control player;

    TextMeshProUGUI text;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Control>();
        text = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame and shows whatever live holds.
        text.text = "Lives: " + System.Convert.ToString(player.live);
    }
}
