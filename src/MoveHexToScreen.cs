using UnityEngine;
using System;


/// <summary>
/// Jitters this object each frame by up to 0.25 units around its position.
/// </summary>
public class MoveHexToScreen : MonoBehaviour
{
    Transform mainPosition;
    float speed = 1f;
    float amount = 1f;
    public int factor = 3;
    void Start()
    {
        mainPosition = transform;
    }
     void Update() {

        transform.position = mainPosition.position;
        // mainPosition is this same transform, so each frame's offset starts from the last frame's
        // jittered position.
        transform.position = mainPosition.position + UnityEngine.Random.insideUnitSphere * 0.25f;
    }
}
