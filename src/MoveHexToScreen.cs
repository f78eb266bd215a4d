/*
 * Shakes the object each frame to a random point within 0.25 units of where it was at Start, so it
 * never drifts.
 */
using UnityEngine;
using System;


public class MoveHexToScreen : MonoBehaviour
{
    Vector3 mainPosition;
    float speed = 1f;
    float amount = 1f;
    public int factor = 3;
    void Start()
    {
        mainPosition = transform.position;
    }
     void Update() {

        transform.position = mainPosition;
        transform.position = mainPosition + UnityEngine.Random.insideUnitSphere * 0.25f;
    }
}
