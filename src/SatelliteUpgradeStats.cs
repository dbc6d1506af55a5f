using TMPro;
using UnityEngine;

public class SatelliteUpgradeStats : MonoBehaviour
{
    private TextMeshProUGUI text;

    private Control player;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Control>();
        text = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // 10 matches the cap in SatelliteUpgrade.
        text.text = player.maxSatellite + " / 10";
    }
}
