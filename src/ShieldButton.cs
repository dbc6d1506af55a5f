/*
 * On-screen shield purchase. If no shield is active and points cover shieldPrice, it spawns the
 * shield as a child of the player, deducts the points, sets isShielded and clears it after
 * shieldExistTime through this object's own coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldButton : MonoBehaviour
{
    public GameObject shield;
    private Control player;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Control>();
    }

    public void Shield()
    {
        if(!player.isShielded && player.point >= player.shieldPrice)
        {
            Instantiate(shield, player.transform, true).transform.position = player.transform.position;
            player.isShielded = true;
            player.point -= player.shieldPrice;
            StartCoroutine("ShieldTime");
        }
    }

    IEnumerator ShieldTime()
    {
        yield return new WaitForSeconds(player.shieldExistTime);
        player.isShielded = false;
    }
}
