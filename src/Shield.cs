/*
 * A shield bubble that moves to the player's position every frame and ignores collisions with the
 * player's EdgeCollider2D. It starts with the player's shieldEndurance and loses one point per
 * enemy collision. It is destroyed when endurance reaches 0 or after shieldExistTime, whichever
 * comes first, and turns red at 3 or less. Control.isShielded is cleared by a separate timer, not
 * by this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shield : MonoBehaviour
{
    private int endurance;
    private Control player;    
    
    void Start()
    {
        Physics2D.IgnoreCollision(FindObjectOfType<Control>().GetComponent<EdgeCollider2D>(), GetComponent<CircleCollider2D>());
        player = FindObjectOfType<Control>();
        endurance = player.shieldEndurance;
        StartCoroutine(Exist());
    }
    
    void Update()
    {
        FollowPlayer();        
        ChangeColor();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            // Each contact with an enemy costs one point of endurance; at 0 the shield breaks.
            endurance --;
            if (endurance <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    private void FollowPlayer()
    {
        transform.position = player.transform.position;
    }

    
    void ChangeColor()
    {
        if(endurance <= 3)
        {
            GetComponent<SpriteRenderer>().color = new Color(255, 0, 0);
        }
    }

    private IEnumerator Exist()
    {
        yield return new WaitForSeconds(player.shieldExistTime);
        Destroy(gameObject);
    }

}
