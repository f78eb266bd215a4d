/*
 * Spins the object about its own y axis at 20 degrees per second of physics time.
 */
using UnityEngine;

public class RoatingAntSign : MonoBehaviour
{
    void FixedUpdate()
    {
        transform.Rotate(0, 20* Time.deltaTime, 0, Space.Self);
    }
}
