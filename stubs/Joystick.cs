// Stand-in for the on-screen joystick asset's Joystick: Horizontal and Vertical follow the host's touch.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    Vector2 input;

    public float Horizontal => input.x;
    public float Vertical => input.y;

    /// <summary>The host's touch, in radii from the stick's centre; the input stays inside the unit circle.</summary>
    public void Drag(Vector2 offset) => input = offset.magnitude > 1 ? offset.normalized : offset;

    /// <summary>The touch ends and the stick goes back to its centre.</summary>
    public void Release() => input = new Vector2(0, 0);
}
