/*
 * Keeps two waypoint routes for drone sprites, a ground route built from this object's children
 * and a flying route built from the children of fWaypointHolder, and spawns drones onto them.
 * SpawnDrones clears the current drones and creates GameLogic.instance.Drones new ones, picking
 * the flying route and prefab only when droneStages is 3. Each drone's DroneMovement gets its
 * starting index and a flag naming its route, and GetNewWaypoint later resolves the next waypoint
 * from that same route. Start must have filled the lists before SpawnDrones runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DronesTop : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts reach the single spawner without a reference.
    /// </summary>
    public static DronesTop instance;
    public Sprite droneSprite;
    public GameObject fWaypointHolder;
    public GameObject dronePrefab;
    public GameObject flyingdronePrefab;
    public List<GameObject> waypoints = new List<GameObject>();
    public List<GameObject> flyingWaypoints = new List<GameObject>();
    public List<GameObject> activeDrones = new List<GameObject>();

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        waypoints = new List<GameObject>();
        flyingWaypoints = new List<GameObject>();
        activeDrones = new List<GameObject>();

        // Waypoint order follows the child order in the hierarchy, and GetNewWaypoint moves
        // between neighbours in that order.
        foreach (Transform child in transform)
        {
            waypoints.Add(child.gameObject);
        }

        foreach (Transform child in fWaypointHolder.transform)
        {
            flyingWaypoints.Add(child.gameObject);
        }
    }

    /// <summary>
    /// Managed the instantiation of new drones
    /// </summary>
    public void SpawnDrones()
    {
        //Remove existing drones
        while (activeDrones.Count > 0)
        {
            // Destroy only takes effect later, so the reference is also removed from the list;
            // that removal is what ends the loop.
            Destroy(activeDrones.Last());
            activeDrones.Remove(activeDrones.Last());
        }

        List<GameObject> waypointList = null;
        bool useSlowerWayPoints = true;
        // Any stage other than 3 uses the ground route; the else branch is reached only for stage
        // 3.
        if (GameLogic.instance.droneStages != 3)
        {
            waypointList = waypoints;
        }
        else if (GameLogic.instance.droneStages == 3)
        {
            waypointList = flyingWaypoints;
            useSlowerWayPoints = false;
        }

        // Runs once per drone; a count of zero or less spawns nothing after the old drones are
        // cleared.
        for (int i = GameLogic.instance.Drones; i > 0; i--)
        {
            int randomStart = Random.Range(0, waypointList.Count);
            if (GameLogic.instance.droneStages == 3)
            {
                activeDrones.Add(Instantiate(flyingdronePrefab, waypointList[randomStart].transform.position, Quaternion.Euler(new Vector3(90, 180, 0))));
            }
            else
            {
                activeDrones.Add(Instantiate(dronePrefab, waypointList[randomStart].transform.position, Quaternion.Euler(new Vector3(90, 180, 0))));
            }

            // The spawn index becomes the drone's current index, so its first move goes to a
            // neighbour of where it appeared.
            activeDrones.LastOrDefault().GetComponent<DroneMovement>().targetIndex = randomStart;
            activeDrones.LastOrDefault().GetComponent<DroneMovement>().useslowerwaypoints = useSlowerWayPoints; //if true = move on the "ground"

        }
    }

    /// <summary>
    /// Moves one step left or right from oldIndex at random, bouncing back by two at either end.
    /// Example with 5 waypoints: from 0 going left gives 1; from 4 going right reaches 5, which is
    /// not below Count, so it becomes 3.
    /// </summary>
    public Transform GetNewWaypoint(int oldIndex, bool useslowerwaypoints)
    {
        // The integer Random.Range excludes its upper bound, so this yields only 0 (left) or 1
        // (right).
        int randomDirection = UnityEngine.Random.Range(0, 2);
        int currentWaypointIndex = oldIndex;
        List<GameObject> changeWaypoints = null;
        if (useslowerwaypoints)
        {
            changeWaypoints = waypoints;
        }
        else {
            changeWaypoints = flyingWaypoints;
        }

        if (randomDirection == 0)
        {
            currentWaypointIndex--;
            if (currentWaypointIndex < 0)
            {
                // Only -1 gets here, and adding 2 turns it into 1.
                currentWaypointIndex += 2;
            }
        }
        else
        {
            currentWaypointIndex++;

            if (currentWaypointIndex >= changeWaypoints.Count)
            {
                currentWaypointIndex -= 2;
            }
        }
        return changeWaypoints[currentWaypointIndex].transform;
    }
}
