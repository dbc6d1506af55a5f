/*
 * Shows Control's shieldEndurance in the attached label every frame, followed by a fixed suffix.
 */
using TMPro;
using UnityEngine;

public class ShieldEnduranceStats : MonoBehaviour
{
    private TextMeshProUGUI text;

    private Control player;
    void Start()
    {
        player = FindObjectOfType<Control>();
        text = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        text.text = player.shieldEndurance + " / Infnite";
    }
}
