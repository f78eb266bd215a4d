/*
 * Moves a drone between waypoints supplied by DronesTop, turning smoothly toward each one, with a
 * random speed and, when droneStages is 3, an animator that starts after a random delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the drone around the dronebarracks/foodstorage and applies randomizers
/// </summary>
public class DroneMovement : MonoBehaviour
{
    public float speed = 2f;
    Transform currentTarget;
    public float RotationSpeed = 5f;
    public bool useslowerwaypoints = true;
    public int targetIndex;
    Quaternion _lookRotation;
    Vector3 _direction;
    public int direction;

    public bool isWorker;

    void Start()
    {
        speed = Random.Range(1.8f, 4f);
        if(GameLogic.instance.droneStages == 3)
        {
            StartCoroutine(AnimWait());
        }
    }

    private IEnumerator AnimWait()
    {
        float wait = Random.Range(0f, 0.5f);
        yield return new WaitForSeconds(wait);
        GetComponentInChildren<Animator>().enabled = true;
    }

    void FixedUpdate()
    {
        if (currentTarget == null || Vector3.Distance(transform.position, currentTarget.position) < 1)
        {           
            currentTarget = DronesTop.instance.GetNewWaypoint(targetIndex, useslowerwaypoints);
            // Waypoint names must be integers; the index is the name minus 1 (waypoint "3" gives
            // 2) and is passed to the next GetNewWaypoint call.
            targetIndex = System.Convert.ToInt32(currentTarget.name)-1;
        }
        else
        {
            Move();
        }
    }
    private void Move()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the drone moves by
        // speed times one physics tick.
        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, currentTarget.position, step);
        _direction = (currentTarget.position - transform.position).normalized;
        // A zero direction keeps the previous target rotation, because LookRotation needs a
        // non-zero vector.
        if (_direction != Vector3.zero)
        {
            _lookRotation = Quaternion.LookRotation(_direction, Vector3.back);
        }
        transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
    }
}
