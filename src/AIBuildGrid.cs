/*
 * Builds and shows an AI colony's nest on a grid of child cells named "x y", 14 cells per row. The
 * static instance gives AI and other code access to it. BuildAIRooms resets builtCells, places the
 * two fixed starting rooms, then activates each named cell from a list of AIRoom records.
 * ActivateCell turns a cell into a room, joins it to already built neighbors with link sprites and
 * NavPointManager connections, and registers its spawn point with the ant controller. ClearRooms
 * undoes visuals, tags and connections for all cells but leaves builtCells to BuildAIRooms. Name
 * lookups only work after Start has filled childCells.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class AIBuildGrid : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so callers can reach it from their own Start. A later instance replaces
    /// an earlier one.
    /// </summary>
    public static AIBuildGrid instance;

    /// <summary>
    /// Direct children in hierarchy order. TransformNames relies on this order to name cells row by
    /// row.
    /// </summary>
    public List<GameObject> childCells = new List<GameObject>();
    
    /// <summary>
    /// The same colour with alpha 0 or 1, used to hide or show a cell's placeholder Sprite.
    /// </summary>
    Color invisibleCol = new Color (0.513f, 0.403f, 0.243f, 0);
    Color visibleCol = new Color(0.513f, 0.403f, 0.243f, 1);
    /// <summary>
    /// Cells activated since the last BuildAIRooms, including obstacles flagged isObstacle.
    /// ActivateCell searches it to find neighbors to link.
    /// </summary>
    List<AIBuildCell> builtCells = new List<AIBuildCell>();
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {

        foreach (Transform child in transform)
        {
            childCells.Add(child.gameObject);
        }
    }
    public void BuildStartingRooms ()
    {
        // Activates the queen room at "7 3" and the food store at "7 4". A new AIBuildCell is made
        // per child but only used on those two names.
        foreach(GameObject i in childCells)
            {
            AIBuildCell cell = new AIBuildCell();
                if (i.name == "7 3")
                {
                    cell.roomType = RoomType.queen;
                    cell.cell = i;
                    ActivateCell(cell);
                }
                if (i.name == "7 4")
                {
                    cell.roomType = RoomType.foodstorage;
                    cell.cell = i;
                    ActivateCell(cell);
                // Runs after ActivateCell, so this top link shows regardless of what neighbor
                // linking set.
                i.transform.Find("RoomCollection/LinkTop").gameObject.SetActive(true);
            }
            }
    }
    public void ActivateCell(AIBuildCell activeCell)
    {
        
        // Every activated cell, obstacles included, gets its centre nav cube tagged "Spawn" and
        // its NavPoints tagged "SpawnNav". ClearRooms resets both to "Untagged".
        activeCell.cell.transform.Find("RoomCollection/NavPoints/NavCubeCenter").gameObject.tag = "Spawn";
        activeCell.cell.transform.Find("RoomCollection/NavPoints/").gameObject.tag = "SpawnNav";

        activeCell.cell.transform.Find("RoomCollection/BaseRoom").GetComponent<SpriteRenderer>().sprite = BuildingGridLogic.buildGridLogic.RandomizeSprite(RoomType.roomBase);
        activeCell.cell.transform.Find("RoomCollection/BaseRoom").gameObject.SetActive(true);
        activeCell.cell.transform.Find("text_finishedIn").gameObject.SetActive(false);
        activeCell.cell.transform.Find("text_xTurns").gameObject.SetActive(false);
        //color roombase base on type
        if (activeCell.roomType == RoomType.cemetery)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_cemetary;
        }
        else if (activeCell.roomType == RoomType.workerbarracks)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_workers;
        }
        else if (activeCell.roomType == RoomType.soldierbarracks)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_soldiers;
        }else if (activeCell.roomType == RoomType.dronebarracks)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_drones;
        }
        else if (activeCell.roomType == RoomType.guardpost)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_guard;
        }
        else if (activeCell.roomType == RoomType.foodstorage)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_food;
        }
        else if (activeCell.roomType == RoomType.licefarm)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_lice;
        }
        else if (activeCell.roomType == RoomType.mushroomfarm)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_mush;
        }
        else if (activeCell.roomType == RoomType.maintenance)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_mainten;
        }
        else if (activeCell.roomType == RoomType.materialstorage)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_material;
        }
        else if (activeCell.roomType == RoomType.nursery)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_nursery;
        }else if (activeCell.roomType == RoomType.queen)
        {
            activeCell.cell.transform.Find("RoomCollection/BaseRoom/interior").GetComponent<SpriteRenderer>().sprite = GUILink.guiLink.int_queen;
        }else if (activeCell.roomType == RoomType.obstacle)
        {
            // Obstacles get an obstacle sprite and are recorded, but return before neighbor
            // linking and spawn registration, so they get no nav links.
            activeCell.cell.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
            activeCell.cell.gameObject.transform.Find("RoomCollection/BaseRoom").GetComponent<SpriteRenderer>().sprite = BuildingGridLogic.buildGridLogic.RandomizeSprite(RoomType.obstacle);
            activeCell.cell.gameObject.transform.Find("RoomCollection/BaseRoom").gameObject.SetActive(true);
            activeCell.isObstacle = true;
            builtCells.Add(activeCell);
            return;
        }

        activeCell.cell.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
        // For each grid neighbor that is already built and not an obstacle, link sprites are shown
        // on facing sides of both cells and the two NavPointManagers are connected both ways.
        List<GameObject> neighbors = GetNeighbors(activeCell.cell);
        foreach (GameObject i in neighbors)
        {
            
            foreach (AIBuildCell cell in builtCells)
            {
                
                if (cell.cell.name == i.name && !cell.isObstacle)
                {
                    // Vertically, dir names where the neighbor lies: isUp when the neighbor's
                    // localPosition.y is higher, so the neighbor shows LinkBottom and the new cell
                    // LinkTop.
                    Direction dir = GetDirectionOfNeighbor(activeCell.cell, cell.cell);
                    if (dir == Direction.isUp)
                    {
                        i.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                        i.gameObject.transform.Find("RoomCollection/LinkBottom").GetComponent<SpriteRenderer>().sprite = BuildingGridLogic.buildGridLogic.RandomizeSprite(RoomType.pathBottom);
                        i.gameObject.transform.Find("RoomCollection/LinkBottom").gameObject.SetActive(true);
                        activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().LinkRoutes(dir, i.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        i.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().AddNeighbour(dir, activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        activeCell.cell.gameObject.transform.Find("RoomCollection/LinkTop").gameObject.SetActive(true);
                    }
                    else if (dir == Direction.isDown)
                    {
                        i.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                        i.gameObject.transform.Find("RoomCollection/LinkTop").GetComponent<SpriteRenderer>().sprite = BuildingGridLogic.buildGridLogic.RandomizeSprite(RoomType.pathTop);
                        i.gameObject.transform.Find("RoomCollection/LinkTop").gameObject.SetActive(true);
                        activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().LinkRoutes(dir, i.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        i.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().AddNeighbour(dir, activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        activeCell.cell.transform.Find("RoomCollection/LinkBottom").gameObject.SetActive(true);
                    }
                    else if (dir == Direction.isLeft)
                    {
                        i.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                        i.gameObject.transform.Find("RoomCollection/LinkLeft").GetComponent<SpriteRenderer>().sprite = BuildingGridLogic.buildGridLogic.RandomizeSprite(RoomType.pathLeft);
                        i.gameObject.transform.Find("RoomCollection/LinkLeft").gameObject.SetActive(true);
                        // Horizontally, dir names where the new cell lies: isLeft means it is left
                        // of the neighbor. The direction is flipped here so NavPointManager
                        // receives where the neighbor lies, matching the vertical branches.
                        activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().LinkRoutes(Direction.isRight, i.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        i.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().AddNeighbour(Direction.isRight, activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        activeCell.cell.transform.Find("RoomCollection/LinkRight").gameObject.SetActive(true);
                    }
                    else if (dir == Direction.isRight)
                    {
                        i.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                        i.gameObject.transform.Find("RoomCollection/LinkRight").GetComponent<SpriteRenderer>().sprite = BuildingGridLogic.buildGridLogic.RandomizeSprite(RoomType.pathRight);
                        i.gameObject.transform.Find("RoomCollection/LinkRight").gameObject.SetActive(true);
                        activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().LinkRoutes(Direction.isLeft, i.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        i.gameObject.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().AddNeighbour(Direction.isLeft, activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>());
                        activeCell.cell.transform.Find("RoomCollection/LinkLeft").gameObject.SetActive(true);
                    }

                    // Hides the neighbor's placeholder whatever dir turned out to be, including
                    // notANeighbor.
                    i.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                }
            }            
        }
        // Registers this room's nav manager and centre point with the ant controller as an AI
        // spawn point, so obstacles never become one.
        GUILink.guiLink.antController.AddNewAIPoint(activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>(), activeCell.cell.transform.Find("RoomCollection/NavPoints/NavCubeCenter").gameObject);
        activeCell.isActive = true;
        activeCell.navPoint = activeCell.cell.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>();
        builtCells.Add(activeCell);

    }
    public void BuildAIRooms (List<AIRoom> rooms)
    {
        // Clears only the record of built cells. Scene visuals and nav links from an earlier build
        // are left to ClearRooms.
        builtCells.Clear();
        BuildStartingRooms();

        foreach (AIRoom room in rooms)
        {
            // Room names with no matching child cell are skipped silently. Names already placed as
            // starting rooms are activated again.
            GameObject obj = childCells.Find(i => i.name == room.name);
            if (obj != null)
            {
                AIBuildCell cell = new AIBuildCell();
                cell.roomType = room.rType;
                cell.cell = obj;
                ActivateCell(cell);
            }
        }
    }
    /// <summary>
    /// Returns existing cells next to start in the order x-1, x+1, y-1, y+1, limited to x 0 to 13
    /// and y 0 to 4. For "0 0" that gives "1 0" and "0 1".
    /// </summary>
    List<GameObject> GetNeighbors (GameObject start)
    {
        List<GameObject> neigbors = new List<GameObject>();
        int[] names = new int[4];
        // Splitting on runs of non-digits turns "7 3" into "7" and "3". Empty pieces from leading
        // or trailing separators are skipped.
        string[] parts = Regex.Split(start.name, @"\D+");
        int i = 0;
        foreach (string z in parts)
        {
            if (!string.IsNullOrEmpty(z))
            {
                names[i] = int.Parse(z);
                i++;
            }
        }
        string fname = string.Empty;
        if (names[0] > 0)
        {
            fname = ((names[0]-1).ToString() + " " + names[1]);
            neigbors.Add(childCells.Find(r => r.name == fname));
        }
        if (names[0] < 13)
        {
            fname = ((names[0] + 1).ToString() + " " + names[1]);
            neigbors.Add(childCells.Find(r => r.name == fname));
        }

        if (names[1] > 0)
        {
            fname = (names[0] + " " + (names[1]-1).ToString());
            neigbors.Add(childCells.Find(r => r.name == fname));
        }
        if (names[1] < 4)
        {
            fname = (names[0] + " " + (names[1]+1).ToString());
            neigbors.Add(childCells.Find(r => r.name == fname));
        }
        return neigbors;
    }
    public string GetRandomNeighbor (string start)
    {
        // Same bounds and parsing as GetNeighbors but works on names alone, without looking up
        // cells. The result is uniform among the 2 to 4 candidates; for "7 3" they are "6 3", "8
        // 3", "7 2" and "7 4".
        List<string> neigbors = new List<string>();
        int[] names = new int[4];
        string[] parts = Regex.Split(start, @"\D+");
        int i = 0;
        foreach (string z in parts)
        {
            if (!string.IsNullOrEmpty(z))
            {
                names[i] = int.Parse(z);
                i++;
            }
        }
        string fname = string.Empty;
        if (names[0] > 0)
        {
            fname = ((names[0]-1).ToString() + " " + names[1]);
            neigbors.Add(fname);
        }
        if (names[0] < 13)
        {
            fname = ((names[0] + 1).ToString() + " " + names[1]);
            neigbors.Add(fname);
        }

        if (names[1] > 0)
        {
            fname = (names[0] + " " + (names[1]-1).ToString());
            neigbors.Add(fname);
        }
        if (names[1] < 4)
        {
            fname = (names[0] + " " + (names[1]+1).ToString());
            neigbors.Add(fname);
        }
        return neigbors[Random.Range(0, neigbors.Count)];
    }
    public void TransformNames ()
    {
        // Renames children in order as "x y", wrapping x to 0 and incrementing y after 14 cells.
        // Child 15 becomes "1 1".
        int x = 0;
        int y = 0;
        foreach(GameObject i in childCells)
        {
            i.name = (x + " " + y);
            x++;
            if (x == 14)
            {
                x = 0;
                y++;
            }
        }
    }
    Direction GetDirectionOfNeighbor (GameObject basePoint, GameObject compareWithPoint)
    {
        // Compares local positions. The y test runs after the x test and overwrites it, so a cell
        // differing on both axes reports a vertical direction. Only identical positions give
        // notANeighbor.
        Direction dn = Direction.notANeighbor;
        if (basePoint.transform.localPosition.x < compareWithPoint.transform.localPosition.x){
            dn = Direction.isLeft;
        }else if (basePoint.transform.localPosition.x > compareWithPoint.transform.localPosition.x)
        {
            dn = Direction.isRight;
        }
        if (basePoint.transform.localPosition.y < compareWithPoint.transform.localPosition.y)
        {
            dn = Direction.isUp;
        }
        else if (basePoint.transform.localPosition.y > compareWithPoint.transform.localPosition.y)
        {
            dn = Direction.isDown;
        }
        return dn;
    }
    void ColorNeighbors (GameObject midPoint)
    {
        // Shows every grid neighbor's placeholder, then hides it again for any neighbor already in
        // builtCells.
        List<GameObject> neighbors = GetNeighbors(midPoint);
        List<GameObject> newlyVisible = new List<GameObject>();
        foreach (GameObject i in neighbors)
        {
            i.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = visibleCol;
            newlyVisible.Add(i);
            foreach (AIBuildCell cell in builtCells)
            {
                if (cell.cell.name == i.name)
                {
                    i.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = invisibleCol;
                    newlyVisible.Remove(i);
                }
            }

        }
    }
	public void ClearRooms ()
    {
        // Resets every cell, not just built ones: tags back to "Untagged", nav connections
        // cleared, base room and all four links hidden, then AI spawns cleared on the ant
        // controller.
        foreach (GameObject i in childCells)
        {
            i.transform.Find("RoomCollection/NavPoints/NavCubeCenter").gameObject.tag = "Untagged";
            i.transform.Find("RoomCollection/NavPoints/").gameObject.tag = "Untagged";
            i.transform.Find("RoomCollection/NavPoints").GetComponent<NavPointManager>().ClearConnections();
            i.transform.Find("RoomCollection/BaseRoom").gameObject.SetActive(false);
            i.transform.Find("RoomCollection/LinkBottom").gameObject.SetActive(false);
            i.gameObject.transform.Find("RoomCollection/LinkTop").gameObject.SetActive(false);
            i.gameObject.transform.Find("RoomCollection/LinkLeft").gameObject.SetActive(false);
            i.transform.Find("RoomCollection/LinkRight").gameObject.SetActive(false);


        }
        GUILink.guiLink.antController.ClearAISpawns();
    }
}
/// <summary>
/// Runtime record of one activated grid cell. The scene object and nav manager are marked
/// NonSerialized, so only the flags and room type serialize.
/// </summary>
public class AIBuildCell
{
    public bool isObstacle;
    public RoomType roomType;
    public bool isActive;
    [System.NonSerialized]
    public NavPointManager navPoint;
    [System.NonSerialized]
    public GameObject cell;
}
/// <summary>
/// Serializable room entry held in AI.roomList: a grid name in "x y" form plus its room type,
/// defaulting to a food store.
/// </summary>
[System.Serializable]
public class AIRoom
{
    public string name = string.Empty;
    public RoomType rType = RoomType.foodstorage;
}
