/*
 * Manages a rectangular grid of room tiles. Each tile's child "Sprite" overlay also serves as
 * state: at visibleCol it marks a cell that can be built on, and at invisibleCol it marks an
 * occupied or unreached cell. OnClick lets the player pick a visible cell, which is stored in
 * temporaryCell while buildPanel is shown. CellWasSelectedForConstruction marks that cell with a
 * border and a countdown. ActivateCell finishes a room: it links the room visually and through
 * NavPointManager to its built neighbours, records it in MBs and calls ColorNeighbors. MBs is the
 * shared list of rooms and obstacles that every step consults.
 */
using System.Collections.Generic;
using UnityEngine;
using Gamelogic.Grids;
using UnityEngine.EventSystems;

/// <summary>
/// Calculates the current playing field.
/// </summary>
public class BuildingGridLogic : GridBehaviour<RectPoint>
{
    /// <summary>
    /// Static handle assigned in Awake; it holds whichever instance ran Awake last.
    /// </summary>
    public static BuildingGridLogic buildGridLogic;

    /// <summary>
    /// RandomizeSprite samples each of these arrays, so an array must be non-empty whenever its
    /// type is requested; roomBases[0] is also the fallback.
    /// </summary>
    public Sprite[] roomBases;
    public Sprite[] pathsLeft;
    public Sprite[] pathsRight;
    public Sprite[] pathsTop;
    public Sprite[] pathsBottom;
    public Sprite[] obstacles;

    /// <summary>
    /// CellWasSelectedForConstruction puts this on a cell's overlay, and OnClick refuses cells
    /// showing it, so a cell cannot be picked again while it is under construction.
    /// </summary>
    public Sprite underConstructionBorder;

    /// <summary>
    /// Gate for OnClick; it stays false until MakeItInteractable is called.
    /// </summary>
    bool isInteractive;

    /// <summary>
    /// Holds every finished room and every obstacle, each added as a fresh BuildCell by
    /// ActivateCell or ColorNeighbors; both the neighbour search and ColorNeighbors match entries
    /// by mbPoint.
    /// </summary>
    public List<BuildCell> MBs = new List<BuildCell>();


    /// <summary>
    /// The two colours differ only in alpha, and OnClick compares the overlay against visibleCol,
    /// so alpha 1 means buildable and alpha 0 means occupied or not yet reachable.
    /// </summary>
    Color invisibleCol = new Color(0.513f, 0.403f, 0.243f, 0);
    Color visibleCol = new Color(0.513f, 0.403f, 0.243f, 1f);

    public GameObject buildPanel;
    /// <summary>
    /// Holds the cell picked by the last accepted OnClick; only mbCell and mbPoint are filled
    /// there, and roomType and turnsUntilFinished keep their defaults.
    /// </summary>
    public BuildCell temporaryCell;

    GUILink guiLink;

    void Start()
    {
        // By Start every Awake in the scene has run; ActivateCell dereferences guiLink, so it must
        // not be called before this Start.
        guiLink = GUILink.guiLink;
    }

    public void BuildStartingRooms(bool fromSave)
    {
        // One BuildCell is reused for both rooms; ActivateCell copies its fields into a new entry
        // for MBs, so stored rooms do not share this instance.
        var building = new BuildCell();
        foreach (var point in Grid)
        {
            building.mbPoint = point;
            // The queen goes at (6,3) and the food storage at (6,4); every other grid point is
            // skipped.
            if (point.X == 6)
            {
                if (point.Y == 3)
                {
                    building.roomType = RoomType.queen;
                    ActivateCell(building, fromSave);
                    var tile = Grid[point];
                    // Tags this room's NavCubeCenter as "Spawn" and its NavPoints parent as
                    // "SpawnNav"; the food storage branch does the same.
                    tile.gameObject.transform.Find("RoomCollection/NavPoints/NavCubeCenter").gameObject.tag = "Spawn";
                    tile.gameObject.transform.Find("RoomCollection/NavPoints/").gameObject.tag = "SpawnNav";
                } 
                else if (point.Y == 4)
                {
                    building.roomType = RoomType.foodstorage;
                    ActivateCell(building, fromSave);
                    var tile = Grid[point];
                    // LinkTop is switched on here without a sprite change, whether or not a room
                    // already sits above.
                    tile.gameObject.transform.Find("RoomCollection/LinkTop").gameObject.SetActive(true);

                    tile.gameObject.transform.Find("RoomCollection/NavPoints/NavCubeCenter").gameObject.tag = "Spawn";
                    tile.gameObject.transform.Find("RoomCollection/NavPoints/").gameObject.tag = "SpawnNav";
                }
            }
        }
    }

    void Awake()
    {
        buildGridLogic = this;
    }

    public void MakeItInteractable()
    {
        isInteractive = true;
    }

    public void DisableInteractivity()
    {
        isInteractive = false;
    }

    public void OnClick()
    {
        // A click is accepted only when interaction is on, the pointer is off UI, and the tile's
        // overlay is at visibleCol (revealed by ColorNeighbors and not yet built over). The
        // overlay must also not show the construction border.
        if (isInteractive && !EventSystem.current.IsPointerOverGameObject() && Grid[MousePosition].gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color == visibleCol && Grid[MousePosition].gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite != underConstructionBorder)
        {
            temporaryCell = new BuildCell() { mbCell = Grid[MousePosition],mbPoint = MousePosition };
            buildPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Reveals each grid neighbour of midPoint, hides those already in MBs, and, unless fromSave,
    /// may turn one free neighbour into an obstacle.
    /// </summary>
    void ColorNeighbors(RectPoint midPoint, bool fromSave)
    {
        var neighbors = Grid.GetNeighbors(midPoint);
        List<RectPoint> PotentialObstacles = new List<RectPoint>();
        foreach (var neighbor in neighbors)
        {
            var tile = Grid[neighbor];
            tile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = visibleCol;
            PotentialObstacles.Add(neighbor);
            // Checks every MBs entry; a neighbour holding a room or an obstacle is hidden again
            // and dropped from the obstacle candidates.
            foreach(var room in MBs)
            {
                if(room.mbPoint == neighbor)
                {                    
                    // Make tile invisible
                    tile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                    // Safe inside these loops, which run over neighbors and MBs, not
                    // PotentialObstacles.
                    PotentialObstacles.Remove(neighbor);
                }
            }
        }
        // When restoring from a save no random obstacle is placed; this is the only effect of
        // fromSave.
        if (!fromSave)
        {
            if (PotentialObstacles.Count >= 2)
            {
                // Random.Range with ints excludes the upper bound, and an obstacle is placed only
                // for index 0 or 1. So only the first two free neighbours in GetNeighbors order
                // can become obstacles. Example: 4 free neighbours give a 2-in-4 chance, while
                // exactly 2 always produce one.
                int obstacleIndex = Random.Range(0, PotentialObstacles.Count);
                if (obstacleIndex <= 1)
                {
                    var tile = Grid[PotentialObstacles[obstacleIndex]];
                    tile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                    tile.gameObject.transform.Find("RoomCollection/BaseRoom").GetComponent<SpriteRenderer>().sprite = RandomizeSprite(RoomType.obstacle);
                    tile.gameObject.transform.Find("RoomCollection/BaseRoom").gameObject.SetActive(true);
                    // Records the obstacle with isObstacle set, so later ColorNeighbors calls keep
                    // it hidden and ActivateCell never links a room to it.
                    MBs.Add(new BuildCell() { mbCell = tile, mbPoint = PotentialObstacles[obstacleIndex], isObstacle = true, roomType = RoomType.obstacle });
                }
            }
        }
    }

    /// <summary>
    /// Marks a cell as under construction: the border sprite goes on the overlay at sortingOrder 1,
    /// and the two countdown texts show turnsUntilFinished. MBs is not changed.
    /// </summary>
    public void CellWasSelectedForConstruction(BuildCell activatedCell)
    {
        var tile = Grid[activatedCell.mbPoint];
        tile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite = underConstructionBorder;
        tile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().sortingOrder = 1;
        tile.gameObject.transform.Find("text_finishedIn").gameObject.SetActive(true);
        tile.gameObject.transform.Find("text_xTurns").gameObject.SetActive(true);
        tile.gameObject.transform.Find("text_xTurns").GetComponent<TextMesh>().text = activatedCell.turnsUntilFinished.ToString();
    }

    /// <summary>
    /// Turns the cell at activeCellPoint.mbPoint into a built room or obstacle; fromSave is only
    /// forwarded to ColorNeighbors.
    /// </summary>
    public void ActivateCell(BuildCell activeCellPoint, bool fromSave = false)
    {
        var tile = Grid[activeCellPoint.mbPoint];
        // For every type, obstacles included, the base sprite is randomised and the countdown
        // texts are hidden.
        tile.gameObject.transform.Find("RoomCollection/BaseRoom").GetComponent<SpriteRenderer>().sprite = RandomizeSprite(RoomType.roomBase);
        tile.gameObject.transform.Find("RoomCollection/BaseRoom").gameObject.SetActive(true);
        tile.gameObject.transform.Find("text_finishedIn").gameObject.SetActive(false);
        tile.gameObject.transform.Find("text_xTurns").gameObject.SetActive(false);
        // Each listed room type picks its interior sprite from guiLink; any other type keeps the
        // interior sprite the tile already has.
        if(activeCellPoint.roomType == RoomType.cemetery)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_cemetary;
        }
        else if (activeCellPoint.roomType == RoomType.spawningpool)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_workers;
        }
        else if (activeCellPoint.roomType == RoomType.soldierbarracks)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_soldiers;
        }
        else if (activeCellPoint.roomType == RoomType.dronebarracks)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_drones;
        }
        else if (activeCellPoint.roomType == RoomType.guardpost)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_guard;
        }
        else if (activeCellPoint.roomType == RoomType.foodstorage)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_food;
        }
        else if (activeCellPoint.roomType == RoomType.licefarm)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_lice;
        }
        else if (activeCellPoint.roomType == RoomType.mushroomfarm)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_mush;
        }
        else if (activeCellPoint.roomType == RoomType.maintenance)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_mainten;
        }
        else if (activeCellPoint.roomType == RoomType.materialstorage)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_material;
        }
        else if (activeCellPoint.roomType == RoomType.nursery)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_nursery;
        }
        else if (activeCellPoint.roomType == RoomType.queen)
        {
            tile.gameObject.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = guiLink.int_queen;
        }
        else if(activeCellPoint.roomType == RoomType.obstacle)
        {
            // Obstacles return early: they are recorded in MBs but skip the button unlock,
            // neighbour linking, nav registration and ColorNeighbors.
            tile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
            tile.gameObject.transform.Find("RoomCollection/BaseRoom").GetComponent<SpriteRenderer>().sprite = RandomizeSprite(RoomType.obstacle);
            tile.gameObject.transform.Find("RoomCollection/BaseRoom").gameObject.SetActive(true);
            MBs.Add(new BuildCell() { mbCell = tile, mbPoint = activeCellPoint.mbPoint, isObstacle = true, roomType = RoomType.obstacle });
            return;
        }
        // Hiding the overlay makes OnClick reject this cell from now on.
        tile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
        guiLink.UnlockButtons(activeCellPoint.roomType);

        // Check for links for new room
        var neighbors = Grid.GetNeighbors(activeCellPoint.mbPoint);
        // For each neighbour holding a non-obstacle MBs entry, a path sprite is shown on both
        // tiles and the two NavPointManagers are joined.
        foreach (var point in neighbors)
        {
            var targetTile = Grid[point];
            foreach (var building in MBs)
            {
                // Find Room that is completed
                if (building.mbPoint == point && !building.isObstacle )
                {
                    // Check direction of neighbor
                    Direction dir = GetDirectionOfNeighbor(activeCellPoint.mbPoint, building.mbPoint);
                    // GetDirectionOfNeighbor subtracts the neighbour from the new cell. Example:
                    // new cell (6,3) and neighbour (6,4) give dif (0,-1), which is isUp, so the
                    // neighbour shows LinkBottom and the new tile shows LinkTop.
                    if (dir == Direction.isUp)
                    {
                        // Found the open link -> Activate it and make it visible
                        targetTile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                        targetTile.gameObject.transform.Find("RoomCollection/LinkBottom").GetComponent<SpriteRenderer>().sprite = RandomizeSprite(RoomType.pathBottom);
                        targetTile.gameObject.transform.Find("RoomCollection/LinkBottom").gameObject.SetActive(true);

                        // Create waypoints
                        tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().LinkRoutes(dir, targetTile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        targetTile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().AddNeighbour(dir, tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        tile.gameObject.transform.Find("RoomCollection/LinkTop").gameObject.SetActive(true);
                    }
                    else if (dir == Direction.isDown)
                    {
                        // Found the open link -> Activate it and make it visible
                        targetTile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                        targetTile.gameObject.transform.Find("RoomCollection/LinkTop").GetComponent<SpriteRenderer>().sprite = RandomizeSprite(RoomType.pathTop);
                        targetTile.gameObject.transform.Find("RoomCollection/LinkTop").gameObject.SetActive(true);

                        // Create waypoints
                        tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().LinkRoutes(dir, targetTile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        targetTile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().AddNeighbour(dir, tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        tile.gameObject.transform.Find("RoomCollection/LinkBottom").gameObject.SetActive(true);
                    }
                    else if (dir == Direction.isLeft)
                    {
                        // Found the open link -> Activate it and make it visible
                        targetTile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                        // isLeft comes back when the neighbour's X is one higher, for example new
                        // (5,3) and neighbour (6,3). The neighbour then shows LinkLeft, the new
                        // tile shows LinkRight, and both nav calls receive Direction.isRight.
                        targetTile.gameObject.transform.Find("RoomCollection/LinkLeft").GetComponent<SpriteRenderer>().sprite = RandomizeSprite(RoomType.pathLeft);
                        targetTile.gameObject.transform.Find("RoomCollection/LinkLeft").gameObject.SetActive(true);

                        // Create waypoints
                        tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().LinkRoutes(Direction.isRight, targetTile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        targetTile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().AddNeighbour(Direction.isRight, tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        tile.gameObject.transform.Find("RoomCollection/LinkRight").gameObject.SetActive(true);
                    }
                    else if (dir == Direction.isRight)
                    {
                        // Found the open link -> Activate it and make it visible
                        targetTile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                        // Here the neighbour's X is one lower: the neighbour shows LinkRight, the
                        // new tile shows LinkLeft, and the nav calls receive Direction.isLeft.
                        targetTile.gameObject.transform.Find("RoomCollection/LinkRight").GetComponent<SpriteRenderer>().sprite = RandomizeSprite(RoomType.pathRight);
                        targetTile.gameObject.transform.Find("RoomCollection/LinkRight").gameObject.SetActive(true);

                        // Create waypoints
                        tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().LinkRoutes(Direction.isLeft, targetTile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        targetTile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().AddNeighbour(Direction.isLeft, tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        tile.gameObject.transform.Find("RoomCollection/LinkLeft").gameObject.SetActive(true);
                    }
                    targetTile.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                }
            }
        }

        // Add new Waypoint to Waypointmanager so that creatures can spawn from all spawningpools
        guiLink.antController.AddNewPoint(tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>(), tile.gameObject.transform.Find("RoomCollection/NavPoints/NavCubeCenter").gameObject);
        // The room is added only after the foreach over MBs has ended, because changing a List
        // during its enumeration throws. Unlike obstacle entries, this one carries isActive and
        // the NavPointManager.
        MBs.Add(new BuildCell() { mbCell = tile, mbPoint = activeCellPoint.mbPoint, isActive = true, roomType = activeCellPoint.roomType, navPoint = tile.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>() });
        // Reveals the cells around the new room, skipping any already recorded in MBs.
        ColorNeighbors(activeCellPoint.mbPoint, fromSave);


    }

    /// <summary>
    /// Works out where compareWithPoint lies relative to basePoint from basePoint -
    /// compareWithPoint; any difference other than one step on a single axis, such as (1,1) or
    /// (0,2), stays notANeighbor.
    /// </summary>
    private Direction GetDirectionOfNeighbor(RectPoint basePoint, RectPoint compareWithPoint)
    {
        Direction dir = Direction.notANeighbor;

        var dif = basePoint - compareWithPoint;

        if (dif.X == -1 && dif.Y == 0)
        {
            dir = Direction.isLeft;
        }
        if (dif.X == 1 && dif.Y == 0)
        {
            dir = Direction.isRight;
        }

        if (dif.Y == -1 && dif.X == 0)
        {
            dir = Direction.isUp;
        }
        if (dif.Y == 1 && dif.X == 0)
        {
            dir = Direction.isDown;
        }
        return dir;
    }

    /// <summary>
    /// Each sprite of the type's array is equally likely. Unknown types fall back to roomBases[0].
    /// </summary>
    public Sprite RandomizeSprite(RoomType type)
    {
        // roomBases[0] is kept for types not listed; an empty array for a requested type makes
        // Random.Range(0, 0) return 0, and indexing it fails.
        var sprite = roomBases[0];
        if (type == RoomType.roomBase)
        {
            sprite = roomBases[Random.Range(0, roomBases.Length)];
        }
        else if (type == RoomType.pathTop)
        {
            sprite = pathsTop[Random.Range(0, pathsTop.Length)];
        }
        else if (type == RoomType.pathBottom)
        {
            sprite = pathsBottom[Random.Range(0, pathsBottom.Length)];
        }
        else if (type == RoomType.pathLeft)
        {
            sprite = pathsLeft[Random.Range(0, pathsLeft.Length)];
        }
        else if (type == RoomType.pathRight)
        {
            sprite = pathsRight[Random.Range(0, pathsRight.Length)];
        }
        else if (type == RoomType.obstacle)
        {
            sprite = obstacles[Random.Range(0, obstacles.Length)];
        }
        return sprite;
    }

    /// <summary>
    /// Gives other scripts direct access to a grid tile by its point.
    /// </summary>
    public TileCell GetCell(RectPoint argPoint)
    {
        return Grid[argPoint];
    }
}

/// <summary>
/// The scene references mbCell and navPoint are excluded from serialisation, so a deserialised
/// BuildCell has them null; only point, flags, type and countdown survive.
/// </summary>
[System.Serializable]
public class BuildCell
{
    [System.NonSerialized]
    public TileCell mbCell;

    public RectPoint mbPoint;
    public bool isObstacle;
    public RoomType roomType;
    /// <summary>
    /// CellWasSelectedForConstruction shows this in the tile's countdown text; nothing in this
    /// class decrements it.
    /// </summary>
    public int turnsUntilFinished;
    public bool isActive;
    [System.NonSerialized]
    public NavPointManager navPoint;
}
