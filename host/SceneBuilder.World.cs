/*
 * Creates the three worlds the game runs in, the nest, the hex map and the rival nest view, each
 * under its own root object, plus the prefabs they clone. BuildPrefabs must come first: both nest
 * grids instantiate nestCellPrefab, BuildMap hands the cell, nest, sign and biome prefabs to
 * GridBuilder and reads the ant sprites, and the drone holder needs the drone prefabs. Prefabs,
 * sprites, cameras and snow effects are stored on guiLink for the game scripts. The child names
 * and nesting made here are what BuildingGridLogic, AIBuildGrid and GameHost look up with Find.
 */
using System.Collections.Generic;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's worlds: the nest with its rooms and ants, the hex map and the rival nest view, and
/// the prefabs they instantiate.
/// </summary>
public partial class SceneBuilder
{
    /// <summary>
    /// The nest is 13 by 8 cells placed 4 units apart. GameHost prints the nest with these sizes,
    /// while the rival grid is a fixed 14 by 5 in both BuildAINest and GameHost.Screen.
    /// </summary>
    public const int NestWidth = 13;
    public const int NestHeight = 8;
    public const float NestCellSize = 4f;

    // Biome prefabs in the order of the explore popup's pictures; index 11 is water.
    public static readonly string[] Biomes = { "field", "forest", "forest2", "forest3", "grass", "grass2", "grass3", "housewgrain", "mountain", "house2wgrain", "Empty", "Water" };

    /// <summary>
    /// Prefabs made by BuildPrefabs and kept on the builder for the world methods below, unlike the
    /// ant prefabs, which go to guiLink.
    /// </summary>
    GameObject nestCellPrefab;
    GameObject mapCellPrefab;
    GameObject nestPrefab;
    GameObject nestDestroyedPrefab;
    GameObject scoutIconPrefab;
    GameObject fightSignPrefab;
    GameObject[] biomePrefabs;
    GameObject topDronePrefab;
    GameObject flyingDronePrefab;

    void BuildPrefabs()
    {
        guiLink.antPrefab = AntPrefab("WorkerAnt");
        guiLink.soldierPrefab = AntPrefab("SoldierAnt");
        guiLink.dronePrefab = AntPrefab("DroneAnt");
        guiLink.ai_FA_Prefab = AntPrefab("FireAnt");
        guiLink.ai_HC_Prefab = AntPrefab("HoneyPotAnt");
        guiLink.ai_Dr_Prefab = AntPrefab("DriverAnt");
        guiLink.ai_Ca_Prefab = AntPrefab("CarpenterAnt");

        // Map ants move with MapMovement and have only a Sprite child with no Animator, unlike
        // nest ants.
        guiLink.mapAntPrefab = MapAntPrefab("MapAnt");
        guiLink.mapAntFireAntPrefab = MapAntPrefab("MapFireAnt");
        guiLink.mapAntHoneyPotPrefab = MapAntPrefab("MapHoneyPotAnt");
        guiLink.mapAntDriverPrefab = MapAntPrefab("MapDriverAnt");
        guiLink.mapAntCarpenterPrefab = MapAntPrefab("MapCarpenterAnt");
        guiLink.mapSoldierPrefab = MapAntPrefab("MapSoldier");

        // Both drone prefabs get an Animator, enabled on the top drone and disabled on the flying
        // one.
        topDronePrefab = DronePrefab("TopDrone", true);
        flyingDronePrefab = DronePrefab("FlyingDrone", false);

        // GameHost prints a room by the three letters after "int_" in its interior sprite's name,
        // so int_cemetery shows as "cem" and int_maintenance as "mai".
        guiLink.workerSprite = Art("worker");
        guiLink.soldierSprite = Art("soldier");
        guiLink.droneSprite = Art("drone");
        guiLink.int_cemetary = Art("int_cemetery");
        guiLink.int_workers = Art("int_workers");
        guiLink.int_soldiers = Art("int_soldiers");
        guiLink.int_drones = Art("int_drones");
        guiLink.int_food = Art("int_food");
        guiLink.int_material = Art("int_material");
        guiLink.int_guard = Art("int_guard");
        guiLink.int_queen = Art("int_queen");
        guiLink.int_mainten = Art("int_maintenance");
        guiLink.int_lice = Art("int_lice");
        guiLink.int_mush = Art("int_mushroom");
        guiLink.int_nursery = Art("int_nursery");

        nestCellPrefab = NestCellPrefab();
        mapCellPrefab = MapCellPrefab();

        // The ant sign is a child of the nest model, so every clone of this prefab carries it.
        nestPrefab = Engine.CreatePrefab("NestModel", typeof(MeshRenderer));
        GameObject sign = Obj("Rotating Sprite", nestPrefab.transform);
        sign.AddComponent<SpriteRenderer>().sprite = Art("ant sign");
        sign.AddComponent<RoatingAntSign>();
        nestDestroyedPrefab = Engine.CreatePrefab("DestroyedNest", typeof(MeshRenderer));
        scoutIconPrefab = Engine.CreatePrefab("ScoutIcon", typeof(SpriteRenderer));
        fightSignPrefab = Engine.CreatePrefab("FightSign", typeof(SpriteRenderer));
        // One mesh prefab per biome, index for index with Biomes, matching the per-biome material
        // arrays set in BuildMap.
        biomePrefabs = new GameObject[Biomes.Length];
        for (int i = 0; i < Biomes.Length; i++)
        {
            biomePrefabs[i] = Engine.CreatePrefab(Biomes[i], typeof(MeshRenderer));
        }
    }

    // A nest ant: Movement walks it, the Animator sits on a child.
    static GameObject AntPrefab(string name)
    {
        // The prefab's name is also the sprite it looks up with Art.
        GameObject ant = Engine.CreatePrefab(name, typeof(Movement));
        GameObject model = Obj("Model", ant.transform);
        model.AddComponent<SpriteRenderer>().sprite = Art(name);
        model.AddComponent<Animator>();
        return ant;
    }

    static GameObject MapAntPrefab(string name)
    {
        GameObject ant = Engine.CreatePrefab(name, typeof(MapMovement));
        Obj("Sprite", ant.transform).AddComponent<SpriteRenderer>().sprite = Art(name);
        return ant;
    }

    static GameObject DronePrefab(string name, bool animated)
    {
        GameObject drone = Engine.CreatePrefab(name, typeof(DroneMovement));
        GameObject model = Obj("Model", drone.transform);
        model.AddComponent<SpriteRenderer>().sprite = Art(name);
        model.AddComponent<Animator>().enabled = animated;
        return drone;
    }

    // A nest cell as BuildingGridLogic and AIBuildGrid look it up: Sprite, RoomCollection with the
    // base room, its interior, the four links and the nav points, and the two countdown texts.
    GameObject NestCellPrefab()
    {
        // The Sprite starts at alpha 0, which GameHost prints as rock. Once its alpha rises above
        // 0.5 the cell shows as free.
        GameObject cell = Engine.CreatePrefab("NestCell", typeof(TileCell));
        SpriteRenderer sprite = SpriteObj(cell.transform, "Sprite", Vector3.zero);
        sprite.color = new Color(0.513f, 0.403f, 0.243f, 0);
        GameObject rooms = Obj("RoomCollection", cell.transform);
        // BaseRoom and the four links are built with the false flag. GameHost reads an active
        // BaseRoom as a room or an obstacle.
        SpriteRenderer baseRoom = SpriteObj(rooms.transform, "BaseRoom", Vector3.zero, false);
        SpriteObj(baseRoom.transform, "interior", Vector3.zero);
        // Each link sits 2 units out, half of NestCellSize, so it meets the neighbouring cell's
        // opposite link on the shared edge.
        SpriteObj(rooms.transform, "LinkTop", new Vector3(0, 2, 0), false);
        SpriteObj(rooms.transform, "LinkBottom", new Vector3(0, -2, 0), false);
        SpriteObj(rooms.transform, "LinkLeft", new Vector3(-2, 0, 0), false);
        SpriteObj(rooms.transform, "LinkRight", new Vector3(2, 0, 0), false);

        // Nav points are offsets inside one cell. The link points run 1.5 to 2 units out and end
        // on the cell edge, so LinkRightExit at x 2 coincides with the right neighbour's
        // LinkLeftExit at its own x -2.
        GameObject navPoints = Obj("NavPoints", rooms.transform);
        NavPointManager nav = navPoints.AddComponent<NavPointManager>();
        Transform t = navPoints.transform;
        nav.centerPoint = Obj("NavCubeCenter", t, Vector3.zero).transform;
        nav.botLeft = Obj("BotLeft", t, new Vector3(-1, -1, 0)).transform;
        nav.botRight = Obj("BotRight", t, new Vector3(1, -1, 0)).transform;
        nav.botMid = Obj("BotMid", t, new Vector3(0, -1.2f, 0)).transform;
        nav.exitLeft = Obj("ExitLeft", t, new Vector3(-1.5f, 0, 0)).transform;
        nav.exitRight = Obj("ExitRight", t, new Vector3(1.5f, 0, 0)).transform;
        nav.exitTop = Obj("ExitTop", t, new Vector3(0, 1.2f, 0)).transform;
        nav.topLeft = Obj("TopLeft", t, new Vector3(-1, 1, 0)).transform;
        nav.topRight = Obj("TopRight", t, new Vector3(1, 1, 0)).transform;
        nav.linkDownTop = Obj("LinkDownTop", t, new Vector3(0, -1.5f, 0)).transform;
        nav.linkDownMid = Obj("LinkDownMid", t, new Vector3(0, -1.8f, 0)).transform;
        nav.linkDownExit = Obj("LinkDownExit", t, new Vector3(0, -2, 0)).transform;
        nav.linkUpBot = Obj("LinkUpBot", t, new Vector3(0, 1.5f, 0)).transform;
        nav.linkUpMid = Obj("LinkUpMid", t, new Vector3(0, 1.8f, 0)).transform;
        nav.linkUpExit = Obj("LinkUpExit", t, new Vector3(0, 2, 0)).transform;
        nav.linkRightLeft = Obj("LinkRightLeft", t, new Vector3(1.8f, 0, 0)).transform;
        nav.linkRightExit = Obj("LinkRightExit", t, new Vector3(2, 0, 0)).transform;
        nav.linkLeftRight = Obj("LinkLeftRight", t, new Vector3(-1.8f, 0, 0)).transform;
        nav.linkLeftExit = Obj("LinkLeftExit", t, new Vector3(-2, 0, 0)).transform;

        // Both countdown texts are built with the false flag. GameHost reads text_xTurns only
        // while it is active and prints its text in brackets.
        GameObject finishedIn = Obj("text_finishedIn", cell.transform, new Vector3(0, 0.5f, 0), false);
        finishedIn.AddComponent<MeshRenderer>();
        finishedIn.AddComponent<TextMesh>().text = "Finished in";
        GameObject turns = Obj("text_xTurns", cell.transform, new Vector3(0, -0.5f, 0), false);
        turns.AddComponent<MeshRenderer>();
        turns.AddComponent<TextMesh>();
        return cell;
    }

    // A hex of the map: Tile, MapSpawner and the collider that EnableNeighbors finds.
    GameObject MapCellPrefab()
    {
        // The collider, ColliderTest, the Shade and the AntSprite all live on every hex that
        // GridBuilder clones.
        GameObject cell = Engine.CreatePrefab("Cell", typeof(Tile), typeof(MapSpawner));
        SphereCollider collider = cell.AddComponent<SphereCollider>();
        collider.radius = 100f;
        cell.AddComponent<ColliderTest>();
        SpriteRenderer border = SpriteObj(cell.transform, "Border", Vector3.zero);
        border.color = Color.gray;
        Obj("flathex", cell.transform, false).AddComponent<MeshRenderer>();
        Tile tile = cell.GetComponent<Tile>();
        // Shade and AntSprite sit at z -1 and -2, so the three sprite layers never share a depth.
        // PrintMap treats an enabled Shade as fog and counts its children as scouting marks.
        tile.shade = SpriteObj(cell.transform, "Shade", new Vector3(0, 0, -1));
        GameObject text = Obj("TileText", cell.transform, false);
        text.AddComponent<MeshRenderer>();
        text.AddComponent<TextMesh>();
        tile.antsprite = SpriteObj(cell.transform, "AntSprite", new Vector3(0, 0, -2));
        // The ant marker starts hidden, so no tile shows ants until game code enables it.
        tile.antsprite.enabled = false;
        return cell;
    }

    // ---- the nest ----

    void BuildNest()
    {
        // The nest root sits at y -1000 and the rival nest root at y -2000. The cameras are built
        // with the false flag, and GameHost picks the view name by whichever camera is active.
        nestRoot = Obj("Nest", null, new Vector3(0, -1000, 0));
        Transform n = nestRoot.transform;

        nestCamera = Obj("NestCamera", n, new Vector3(24, 14, -10), false);
        Camera cam = nestCamera.AddComponent<Camera>();
        cam.orthographicSize = 20f;
        // The build layer (10) shows only in the build view, as CameraControl leaves it.
        cam.cullingMask = ~(1 << 10);
        cameraControl = nestCamera.AddComponent<CameraControl>();
        guiLink.nestCamera = nestCamera;

        GameObject grid = Obj("NestGrid", n);
        buildingGrid = grid.AddComponent<BuildingGridLogic>();
        guiLink.buildingGridLogic = buildingGrid;
        buildingGrid.renderCamera = cam;
        buildingGrid.buildPanel = guiLink.holdsBuildButtons;
        buildingGrid.roomBases = Arts("roomBase", 3);
        buildingGrid.pathsLeft = Arts("pathLeft", 3);
        buildingGrid.pathsRight = Arts("pathRight", 3);
        buildingGrid.pathsTop = Arts("pathTop", 3);
        buildingGrid.pathsBottom = Arts("pathBottom", 3);
        buildingGrid.obstacles = Arts("obstacle", 3);
        buildingGrid.underConstructionBorder = Art("underConstruction");
        // Each clone is named "X Y", the key used both by Find in GameHost and by the cell
        // command. Clones are placed NestCellSize apart, so point (3, 2) sits at local (12, 8).
        // Grid is assigned only after every cell is filled.
        RectGrid<TileCell> cells = new RectGrid<TileCell>(NestWidth, NestHeight);
        foreach (RectPoint p in cells)
        {
            GameObject cell = Object.Instantiate(nestCellPrefab, Vector3.zero, Quaternion.identity);
            cell.name = p.X + " " + p.Y;
            cell.transform.parent = grid.transform;
            cell.transform.localPosition = new Vector3(p.X * NestCellSize, p.Y * NestCellSize, 0);
            cells[p] = cell.GetComponent<TileCell>();
        }
        buildingGrid.Grid = cells;

        Ant antController = Obj("AntController", n).AddComponent<Ant>();
        antController.guiLink = guiLink;
        guiLink.antController = antController;

        // Six waypoints named 1 to 6 sit 7 units apart on top of the grid, at y = 8 × 4 = 32. The
        // flying set sits 6 units higher and alternates between 0 and 3 in height, so waypoint 3
        // sits at local (21, 3).
        GameObject dronesTop = Obj("DronesTop", n, new Vector3(0, NestHeight * NestCellSize, 0));
        GameObject flying = Obj("FlyingWaypoints", n, new Vector3(0, NestHeight * NestCellSize + 6, 0));
        for (int i = 1; i <= 6; i++)
        {
            Obj(i.ToString(), dronesTop.transform, new Vector3(i * 7, 0, 0));
            Obj(i.ToString(), flying.transform, new Vector3(i * 7, i % 2 * 3, 0));
        }
        DronesTop top = dronesTop.AddComponent<DronesTop>();
        top.fWaypointHolder = flying;
        top.dronePrefab = topDronePrefab;
        top.flyingdronePrefab = flyingDronePrefab;
        top.droneSprite = guiLink.droneSprite;

        GameObject snow = Obj("NestSnow", n, false);
        guiLink.snowNest = snow;
        guiLink.snowEffect = snow.AddComponent<SpriteRenderer>();
        // The snow starts fully transparent.
        guiLink.snowEffect.color = new Color(1, 1, 1, 0);
    }

    // ---- the map ----

    void BuildMap()
    {
        // BuildPrefabs and the GUI must come first: mapToNest, mapButtons, seasonWarning,
        // eventPanel and the ant sprites are read here.
        mapRoot = Obj("Map", null);
        Transform m = mapRoot.transform;

        mapCamera = Obj("MapCamera", m, new Vector3(2584, 1400, 0), false);
        // The MainCamera tag makes Camera.main resolve to the map camera.
        mapCamera.tag = "MainCamera";
        mapCamera.AddComponent<Camera>();
        mapCamera.AddComponent<CamControl>();
        mapCamera.AddComponent<Raycaster>();

        GameObject grid = Obj("Grid", m, new Vector3(0, 0, 1754));
        GridBuilder builder = grid.AddComponent<GridBuilder>();
        builder.baseCell = mapCellPrefab;
        builder.nest = nestPrefab;
        builder.nestDestroyed = nestDestroyedPrefab;
        builder.nestMaterial = new Material("nest");
        builder.nestMaterialSnow = Mats("nestSnow", 3);
        builder.biomeMeshes = biomePrefabs;
        // Each material set is sized by Biomes.Length, so every biome index has a base material
        // and light, medium and heavy snow.
        builder.biomeMaterials = Mats("biome", Biomes.Length);
        builder.LsnowMaterials = Mats("lightSnow", Biomes.Length);
        builder.MsnowMaterials = Mats("mediumSnow", Biomes.Length);
        builder.HsnowMaterials = Mats("heavySnow", Biomes.Length);
        builder.scoutIcons = new[] { scoutIconPrefab };
        builder.plantMaterial = new Material("plants");
        builder.fightSign = fightSignPrefab;
        guiLink.grid = grid;
        gameLogic.grid = grid;

        GameObject logic = Obj("MapLogic", m);
        mapLogic = logic.AddComponent<MapLogic>();
        mapLogic.gameLogic = game;
        mapLogic.gameLink = gameLogic;
        mapLogic.forageCamera = mapCamera;
        mapLogic.buttonBackToNest = mapToNest;
        mapLogic.goBackButton = mapToNest.gameObject;
        mapLogic.Buttons = mapButtons;
        mapLogic.seasonWarning = seasonWarning;
        mapLogic.workerAntsOnField = guiLink.workerSprite;
        mapLogic.soldierAntsOnField = guiLink.soldierSprite;
        mapLogic.nest = Art("nest");
        mapLogic.eventTextHandler = eventPanel;
        guiLink.gridLink = mapLogic;

        GameObject snow = Obj("MapSnow", m, false);
        snow.AddComponent<SpriteRenderer>();
        guiLink.snow = snow;

        Obj("HexJitter", m, new Vector3(2584, 1402, 1700)).AddComponent<MoveHexToScreen>();
    }

    // ---- the rival nest view ----

    void BuildAINest()
    {
        // The rival grid is 14 by 5 cells cloned from the player's cell prefab and named "X Y" the
        // same way. No RectGrid is built for it, and AIBuildGrid is added only after all the cells
        // are parented under the grid.
        aiNestRoot = Obj("AINest", null, new Vector3(0, -2000, 0));
        Transform a = aiNestRoot.transform;

        aiNestCamera = Obj("AINestCamera", a, new Vector3(26, 8, -10), false);
        aiNestCamera.AddComponent<Camera>().orthographicSize = 20f;

        Obj("AIController", a).AddComponent<AIController>();

        GameObject grid = Obj("AINestGrid", a);
        // Rows go in the outer loop, so cells are created row by row, but the names are still "x
        // y" for the Find lookups.
        for (int y = 0; y < 5; y++)
        {
            for (int x = 0; x < 14; x++)
            {
                GameObject cell = Object.Instantiate(nestCellPrefab, Vector3.zero, Quaternion.identity);
                cell.name = x + " " + y;
                cell.transform.parent = grid.transform;
                cell.transform.localPosition = new Vector3(x * NestCellSize, y * NestCellSize, 0);
            }
        }
        grid.AddComponent<AIBuildGrid>();

        GameObject snow = Obj("AINestSnow", a, false);
        guiLink.snowAINest = snow;
        guiLink.snowAIEffect = snow.AddComponent<SpriteRenderer>();
        guiLink.snowAIEffect.color = new Color(1, 1, 1, 0);
    }
}
