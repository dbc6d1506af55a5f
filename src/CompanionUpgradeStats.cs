using UnityEngine;
using TMPro;

/// <summary>
/// Label shows the bought companion slots against the cap of 5.
/// </summary>
public class CompanionUpgradeStats : MonoBehaviour
{
    private TextMeshProUGUI text;

    private Control player;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        player = FindObjectOfType<Control>();
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame so it tracks purchases; 5 matches the cap in CompanionUpgrade.
        text.text = player.maxCompanion + " / 5";
    }
}
