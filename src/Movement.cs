/*
 * Walks an ant through nest bases built from NavPointManager waypoints. It wanders inside a base,
 * exits through the outbound waypoints, and enters the neighbour base along that base's inbound
 * waypoints. It then adopts the neighbour as its new base and repeats. Another component starts
 * this by assigning navPoint and setting navAvailable. Movement and animation run only while the
 * nest camera is active or the ant is AI-driven.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public NavObject nav = new NavObject();
    public NavPointManager navPoint;
    /// <summary>
    /// One-shot request: the next physics step builds a route from navPoint and clears it.
    /// </summary>
    public bool navAvailable;
    bool isOutbound = true;

    Transform currentTarget;
    Transform[] wanderRoute;

    int waypointIndex = 0;
    int wanderIndex = 0;
    bool hasArrived = false;
    Quaternion _lookRotation;
    Vector3 _direction;

    public float speed = 2f;
    public float RotationSpeed = 2f;
    Animator anim;
    public bool isAI = false;
    Camera nestCamera;

    void Start()
    {
        speed = Random.Range(1f, 3f);
        nestCamera = GUILink.guiLink.nestCamera.GetComponent<Camera>();
        anim = GetComponentInChildren<Animator>();
    }

    void FixedUpdate()
    {
        // When the ant is not being shown, movement stops and the animator is frozen, rather than
        // the ant being simulated off-screen.
        if (nestCamera.isActiveAndEnabled || isAI) {
            anim.speed = 1;
            if (navAvailable) {
                nav = navPoint.CreateExitRoute();
                wanderRoute = navPoint.Wander();
                isOutbound = true;
                // hasArrived true means the ant is in its wander phase inside a base.
                hasArrived = true;
                currentTarget = wanderRoute[wanderIndex];
                navAvailable = false;
            }
            if (navPoint != null) {
                Move();
            }
        }
        else {
            anim.speed = 0;
        }

    }

    void Move()
    {
        if (hasArrived) {
            Wander();
        }
        else {
            CalculateTargetPosition();
        }

        // The step size is equal to speed times frame time.
        var step = speed * Time.deltaTime;

        // The goal is chosen before stepping, so a change of waypoint takes effect in the same
        // step.
        transform.position = Vector3.MoveTowards(transform.position, currentTarget.position, step);
        _direction = (currentTarget.position - transform.position).normalized;
        if (_direction != Vector3.zero)
        {
            _lookRotation = Quaternion.LookRotation(_direction);
        }
        transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
    }

    void CalculateTargetPosition()
    {
        if (isOutbound) {
            // An ant counts as arriving at a route waypoint within 0.2 units. Wander points use a
            // tighter 0.05.
            if (Vector3.Distance(transform.position, currentTarget.position) < 0.2f) {
                if (waypointIndex + 1 < nav.outboundWaypoints.Length) {
                    waypointIndex ++;
                    currentTarget = nav.outboundWaypoints[waypointIndex];
                }
                else {
                    // waypointIndex serves both routes, so it is reset before inbound starts.
                    waypointIndex = 0;
                    isOutbound = false;
                    currentTarget = nav.inboundWaypoints[waypointIndex];
                }
            }
        }
        else {
            if (Vector3.Distance(transform.position, currentTarget.position) < 0.2f) {
                if (waypointIndex + 1 < nav.inboundWaypoints.Length) {
                    waypointIndex ++;
                    currentTarget = nav.inboundWaypoints[waypointIndex];
                }
                else {
                    // jump to the next base and repeat
                    wanderRoute = nav.nextBase.Wander();
                    nav = nav.nextBase.CreateExitRoute();
                    isOutbound = true;
                    hasArrived = true;
                    waypointIndex = 0;
                    // wanderIndex is already 0 here, because Wander resets it before leaving for
                    // the exit route.
                    currentTarget = wanderRoute[wanderIndex];
                }
            }
        }
    }

    void Wander()
    {
        if (Vector3.Distance(transform.position, wanderRoute[wanderIndex].position) < 0.05f) {
            if (wanderIndex + 1 < wanderRoute.Length) {
                wanderIndex ++;
                currentTarget = wanderRoute[wanderIndex];
            }
            else {
                // The last wander point is reached, so the ant switches from wandering to
                // following the exit route.
                wanderIndex = 0;
                hasArrived = false;
                // waypointIndex is 0 here after a reset, so the exit route starts at its first
                // waypoint.
                currentTarget = nav.outboundWaypoints[waypointIndex];
            }
        }
    }
}
