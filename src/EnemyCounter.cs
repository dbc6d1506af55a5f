/*
 * Refreshes the attached TextMeshPro label every frame with GameManager's activeEnemy count, so
 * the text always mirrors that counter.
 */
using TMPro;
using UnityEngine;

public class EnemyCounter : MonoBehaviour
{
    private GameManager gameManager;
    private GameObject enemyHolder;
    TextMeshProUGUI text;
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        enemyHolder = GameObject.Find("EnemyHolder");
        text = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        text.text = "Enemies Left: " + System.Convert.ToString(gameManager.activeEnemy);
    }
}
