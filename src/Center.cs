using UnityEngine;

public class Center : MonoBehaviour
{
    public float speed;
    public GameObject[] tempArray;
    public GameObject[] enemyArray;
    public Vector3 escapeRoute;



    // Update is called once per frame
    void Update()
    {
        Escape();

    }

    /// <summary>
    /// Adds the entering object to the first empty slot and grows the array by one when the last
    /// slot is already taken.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (enemyArray[enemyArray.Length - 1] != null)
        {
            tempArray = enemyArray;
            enemyArray = new GameObject[tempArray.Length + 1];
            for (int i = 0; i < tempArray.Length; i++)
            {
                enemyArray[i] = tempArray[i];
            }
        }
        for (int i = 0; i < enemyArray.Length; i++)
        {
            if (enemyArray[i] == null)
            {
                enemyArray[i] = collision.gameObject;
                break;
            }
        }
        FindPath();
    }
    private void FindPath()
    {
        // The escape route is the negated sum of the offsets to the tracked objects, so Escape moves
        // away from them; empty or destroyed slots are skipped.
        Vector3 tempVector = new Vector3(0, 0, 0);
        for (int i = 0; i < enemyArray.Length; i++)
        {
            if (enemyArray[i] != null)
            {
                tempVector += (enemyArray[i].transform.position - transform.position);
            }
        }
        escapeRoute = -tempVector;
    }
    private void Escape()
    {
        transform.Translate(escapeRoute.normalized * speed * Time.deltaTime);
    }
}
