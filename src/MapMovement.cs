/*
 * Moves a map ant sprite back and forth between two transforms and fades it in over its first four
 * seconds. SetUp picks the target, the nest and which one to head for first. Each physics step
 * then moves and turns the ant toward that goal on a fixed depth. Within 20 units the ant swaps
 * goals, unless it was set to die on arrival; in that case it fades out and is destroyed near its
 * goal. Until SetUp runs, currentTarget is null and only the fade-in is applied.
 */
using System;
using UnityEngine;

public class MapMovement : MonoBehaviour {
    Transform currentTarget;
    Transform nest;
    Transform target;

    public float speed = 15f;
    public float RotationSpeed = 2f;

    Quaternion _lookRotation;
    Vector3 _direction;
    /// <summary>
    /// Alpha bounds for both fades. minimum keeps its default of 0, so the fades run between fully
    /// transparent and opaque.
    /// </summary>
    float maximum = 1f;

    float minimum;
    float duration = 4f;
    float startTime;
    bool killOnArrival;
    bool fadeOutStarted;
    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        startTime = Time.time;
        speed = UnityEngine.Random.Range(13f, 20f);
    }

    void FixedUpdate() {
        // SmoothStep clamps t, so after four seconds the alpha just stays at maximum. For example,
        // 2 s after start gives t = 0.5 and alpha 0.5.
        float t = (Time.time - startTime) / duration;
        GetComponentInChildren<SpriteRenderer>().color = new Color(1f, 1f, 1f, Mathf.SmoothStep(minimum, maximum, t));
        if(currentTarget != null) {
            // The step size is equal to speed times frame time.
            var step = speed * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, currentTarget.position, step);
            // After every move the depth is reset to a fixed plane, so only the x and y of the
            // step carry over.
            transform.position = new Vector3(transform.position.x, transform.position.y, 1754f);
            _direction = (currentTarget.position - transform.position).normalized;
            if (_direction != Vector3.zero)
            {
                // Vector3.forward is the up hint. When the ant sits exactly on its goal the
                // direction is zero, and the previous look rotation is kept.
                _lookRotation = Quaternion.LookRotation(_direction, Vector3.forward);
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
            float dist = Vector3.Distance(transform.position, currentTarget.position);
            // Ants that are not set to die swap goals each time they come within 20 units, so they
            // shuttle forever.
            if (dist < 20 && !killOnArrival) {
                if (currentTarget == target) {
                    currentTarget = nest;
                }
                else {
                    currentTarget = target;
                }
            }else if (dist < 50 && dist > 4 && killOnArrival) {
                if (!fadeOutStarted) {
                    startTime = Time.time;
                    fadeOutStarted = true;
                }
                
                float t2 = (Time.time - startTime)/duration;
                GetComponentInChildren<SpriteRenderer>().color = new Color(1f, 1f, 1f, Mathf.SmoothStep(maximum, minimum, t2));
            }else if (dist < 5 && killOnArrival) {
                Destroy(gameObject);
            }

        }
    }

    public void SetUp(Transform _target, int index, Transform aiNest = null, bool kill = false) {
        target = _target;

        target.position = new Vector3(target.position.x, target.position.y, target.position.z);
        if(aiNest != null) {
            nest = aiNest;
        }
        else {
            nest = GridBuilder.instance.startTile.transform;
        }
        // This changes the nest transform itself, which may be the grid start tile shared with
        // other ants.
        nest.position = new Vector3(nest.position.x,nest.position.y, target.position.z);
        // Even indices head for the target first and odd ones for the nest, so a spawned batch
        // splits into two opposing streams.
        if (index % 2 == 0) {
            currentTarget = target;
        }
        else {
            currentTarget = nest;
        }
        killOnArrival = kill;
    }
}
