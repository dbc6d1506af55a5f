/*
 * Shows Control's money in the attached label, set in Start and refreshed every frame so purchases
 * and rewards appear at once.
 */
using TMPro;
using UnityEngine;

public class Money : MonoBehaviour
{
    private Control player;
    public TextMeshProUGUI text;
    void Start()
    {
        player = FindObjectOfType<Control>();
        text = GetComponent<TextMeshProUGUI>();
        text.text = "Coins: " + player.money.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        text.text = "Coins: " + player.money.ToString();
    }
}
