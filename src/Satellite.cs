using UnityEngine;

public class Satellite : MonoBehaviour
{
    public float angularSpeed;

    public float positionX, positionY;
    public float orbitSpeed;

    private Control player;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Control>();
    }

    // Update is called once per frame
    void Update()
    {
        StartOrbit();
    }

    private void Rotate()
    {
        transform.RotateAround(player.transform.position, Vector3.forward, angularSpeed * Time.deltaTime);
    }

    private void StartOrbit()
    {
        // The axis (positionX, positionY, 0) through the player lies in the screen plane, so the
        // orbit tilts out of that plane.
        transform.RotateAround(player.transform.position, new Vector3(positionX, positionY), orbitSpeed * Time.deltaTime);
    }
}
