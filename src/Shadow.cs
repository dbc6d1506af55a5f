using UnityEngine;

public class Shadow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so it overrides any scale set in the Inspector.
        transform.localScale = new Vector3(1.5f, 1.5f, 1);
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the parent at a fixed (3, -3) world offset each frame and copies its rotation.
        transform.position = transform.parent.position + new Vector3(3, -3, 0);
        transform.rotation = transform.parent.rotation;
    }
}
