/*
 * Turns device tilt into a per-frame horizontal delta that other code reads through GetDelta, with
 * the arrow keys overriding it at a fixed 0.1 either way.
 */
using UnityEngine;

/// <summary>
/// handle accelerometer jitter
/// </summary>
public class AccelerometerAxis : MonoBehaviour, IInputAxis
{
    Vector2 delta = new Vector2(0, 0);
    public float sensitivity = 0.1f;

    public static int bugfixMultiplier = 1;

    public Vector2 GetDelta()
    {
        return delta;
    }

    protected void Update()
    {
        delta.x = Input.acceleration.x * sensitivity * bugfixMultiplier;
        if ( Input.GetKey(KeyCode.LeftArrow) )
        {
            delta.x = -0.1f;
        }
        else if ( Input.GetKey(KeyCode.RightArrow) )
        {
            delta.x = 0.1f;
        }
        else
        {
            // This runs after x was set from the tilt, so with no key held the reported x is tilt
            // times sensitivity times multiplier times 0.9, and y stays 0.
            delta *= 0.9f;
        }
    }
}
