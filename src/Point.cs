/*
 * Shows Control's point total in the attached label, refreshed every frame.
 */
using TMPro;
using UnityEngine;

public class Point : MonoBehaviour
{
    private Control player;

    TextMeshProUGUI text;
    void Start()
    {
        player = FindObjectOfType<Control>();
        text = GetComponent<TextMeshProUGUI>();        
    }

    // Update is called once per frame
    void Update()
    {
        text.text = "Points: " + System.Convert.ToString(player.point);
    }
}
