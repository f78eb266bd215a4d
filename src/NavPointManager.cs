/*
 * Defines one nest base's waypoint graph and its links to up to four neighbour bases. neighbours
 * and availableRoutes are parallel four-slot arrays: slot 0 is top, 1 right, 2 down and 3 left, as
 * used by LinkRoutes and GetNextBase. CreateExitRoute combines this base's outbound path with the
 * neighbour's inbound path into a NavObject. Wander builds short random tours that end at the
 * centre.
 */
using UnityEngine;

[System.Serializable]
public class NavPointManager : MonoBehaviour
{
    public Transform centerPoint;

    public Transform botLeft;
    public Transform botRight;
    public Transform botMid;

    public Transform exitLeft;
    public Transform exitRight;
    public Transform exitTop;

    public Transform topLeft;
    public Transform topRight;

    public Transform linkDownTop;
    public Transform linkDownMid;
    public Transform linkDownExit;

    public Transform linkUpExit;
    public Transform linkUpMid;
    public Transform linkUpBot;

    public Transform linkRightLeft;
    public Transform linkRightExit;

    public Transform linkLeftRight;
    public Transform linkLeftExit;

    bool routeTop = false;
    bool routeDown = false;
    bool routeLeft = false;
    bool routeRight = false;

    private void SendOutAnts()
    {
        
    }

    /// <summary>
    /// Keeps drawing until it hits a linked slot, so at least one route must be available or the
    /// loop does not end. The same index selects the neighbour and is cast to Direction.
    /// </summary>
    public NavObject CreateExitRoute()
    {
        NavObject navObject = new NavObject();
        int chosenRoute = UnityEngine.Random.Range(0, 4);
        while (availableRoutes[chosenRoute] != true) {
            chosenRoute = UnityEngine.Random.Range(0, 4);
        }
        navObject.currentDirection = (Direction)chosenRoute;
        navObject.outboundWaypoints = GetOutboundRoute((Direction)chosenRoute);
        // The neighbour is asked with the same direction. Its inbound path for isTop, for
        // instance, enters through its own down links.
        navObject.inboundWaypoints = neighbours[chosenRoute].GetInboundRoute((Direction)chosenRoute);
        navObject.nextBase = neighbours[chosenRoute];

        return navObject;
    }

    public void LinkRoutes(Direction direction, NavPointManager neighbour)
    {
        if (direction == Direction.isTop) {
            neighbours[0] = neighbour;
            availableRoutes[0] = true;
        }
        else if (direction == Direction.isDown) {
            neighbours[2] = neighbour;
            availableRoutes[2] = true;
        }
        else if (direction == Direction.isLeft) {
            neighbours[3] = neighbour;
            availableRoutes[3] = true;
        }
        else if (direction == Direction.isRight) {
            neighbours[1] = neighbour;
            availableRoutes[1] = true;
        }
    }

    /// <summary>
    /// Mirror of LinkRoutes: a neighbour reported as isTop goes into slot 2, the down slot, and
    /// isLeft goes into slot 1, the right slot.
    /// </summary>
    public void AddNeighbour(Direction direction, NavPointManager neighbour)
    {
        if (direction == Direction.isTop) {
            neighbours[2] = neighbour;
            availableRoutes[2] = true;
        }
        else if (direction == Direction.isDown) {
            neighbours[0] = neighbour;
            availableRoutes[0] = true;
        }
        else if (direction == Direction.isLeft) {
            neighbours[1] = neighbour;
            availableRoutes[1] = true;
        }
        else if (direction == Direction.isRight) {
            neighbours[3] = neighbour;
            availableRoutes[3] = true;
        }
    }

    public bool[] availableRoutes = new bool[4];

    /// <summary>
    /// Each direction yields four waypoints. Any other value returns null.
    /// </summary>
    Transform[] GetOutboundRoute(Direction direction)
    {
        Transform[] waypoints;
        if (direction == Direction.isTop) {
            waypoints = new Transform[] { exitTop, linkUpBot, linkUpMid, linkUpExit};
        }
        else if (direction == Direction.isDown) {
            waypoints = new Transform[] { botMid, linkDownTop, linkDownMid, linkDownExit };
        }
        else if (direction == Direction.isLeft) {
            waypoints = new Transform[] { botLeft, exitLeft, linkLeftRight, linkLeftExit};
        }
        else if (direction == Direction.isRight) {
            waypoints = new Transform[] { botRight, exitRight, linkRightLeft, linkRightExit};
        }
        else {
            waypoints = null;
        }
        return waypoints;
    }
    /// <summary>
    /// Paths have five or six points and all end at centerPoint. Any other direction returns null.
    /// </summary>
    public Transform[] GetInboundRoute(Direction direction)
    {
        Transform[] waypoints;
        if (direction == Direction.isTop) {
            waypoints = new Transform[] { linkDownExit, linkDownMid, linkDownTop, botMid, botRight, centerPoint };
        }
        else if (direction == Direction.isDown) {
            waypoints = new Transform[] { linkUpExit, linkUpMid, linkUpBot, topLeft, centerPoint };
        }
        else if (direction == Direction.isLeft) {
            waypoints = new Transform[] { linkRightExit, linkRightLeft, exitRight, botRight, centerPoint };
        }
        else if (direction == Direction.isRight) {
            waypoints = new Transform[] { linkLeftExit, linkLeftRight, exitLeft, botLeft, centerPoint };
        }
        else {
            waypoints = null;
        }
        return waypoints;
    }

    public NavPointManager GetNextBase(Direction direction)
    {
        if (direction == Direction.isDown) {
            return neighbours[2];
        }

        if (direction == Direction.isTop) {
            return neighbours[0];
        }

        if (direction == Direction.isLeft) {
            return neighbours[3];
        }

        if (direction == Direction.isRight) {
            return neighbours[1];
        }
        return null;
    }

    NavPointManager[] neighbours = new NavPointManager[4];

    /// <summary>
    /// routeLength is an int drawn from 1 to 6. Each point is one of eight spots. A repeat of the
    /// previous point becomes centerPoint, and the final point is always centerPoint. A length of 1
    /// therefore gives just the centre.
    /// </summary>
    public Transform[] Wander()
    {
        Transform[] waypoints = new Transform[] {
          topLeft, exitLeft, botRight, topRight, exitTop, exitRight, botMid, botLeft
        };
        int routeLength = UnityEngine.Random.Range(1, 7);
        Transform[] wanderRoute = new Transform[routeLength];
        for (int i = 0; i < routeLength; i ++) {
            wanderRoute[i] = waypoints[UnityEngine.Random.Range(0, waypoints.Length)];
            if (i > 0 && wanderRoute[i - 1] == wanderRoute[i]) {
                // stop wandering
                wanderRoute[i] = centerPoint;
            }
            else if (i == (wanderRoute.Length - 1)) {
                wanderRoute[i] = centerPoint;
            }
        }
        return wanderRoute;
    }
    /// <summary>
    /// Replaces the neighbour array but clears the existing flags array in place.
    /// </summary>
    public void ClearConnections()
    {
        neighbours = new NavPointManager[4];
        for (int i = 0; i < 4; i++) {
            availableRoutes[i] = false;
        }
    }

}

/// <summary>
/// Holds a single trip: the exit path, the entry path into the next base, that base, and the chosen
/// direction.
/// </summary>
public class NavObject
{
    public Transform[] outboundWaypoints;
    public Transform[] inboundWaypoints;
    public NavPointManager nextBase;
    public Direction currentDirection;
}
