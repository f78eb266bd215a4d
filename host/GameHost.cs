/*
 * Runs the game without a real screen. The constructor starts the engine, builds the scene and
 * runs two frames. Execute turns one text command into button presses, slider values or simulated
 * mouse and key input, advances a block of frames and then renders the active UI and world grids
 * as text. Frames is the only place time moves, and it replaces Scene whenever the engine reports
 * a requested scene, so other methods read Scene afresh instead of keeping its objects. Quit is
 * shared state: once set, Frames stops stepping and Execute prints a quit line instead of the
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part that Unity's scene loading and screen would do: builds the scene, runs the
/// frames, takes one typed command a line and prints what is on screen.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Each simulated frame passes 1/30 s to Engine.Frame, so the 30 frames of FramesPerCommand
    /// make one second of game time.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    // A command is followed by a second of frames, about the time between a player's clicks.
    public const int FramesPerCommand = 30;

    /// <summary>
    /// Frames replaces this after a scene request, so callers should not cache its objects across
    /// frames.
    /// </summary>
    public SceneBuilder Scene { get; private set; }
    public bool Quit { get; private set; }

    /// <summary>
    /// The engine is started before the scene is built, and two frames run before Program prints
    /// the first screen.
    /// </summary>
    public GameHost()
    {
        Engine.StartApplication();
        Scene = SceneBuilder.Build();
        Frames(2);
    }

    /// <summary>
    /// Steps at most count frames and stops early once Quit is set; zero or a negative count runs
    /// none. When a quit request and a scene request arrive in the same frame, the quit wins and no
    /// new scene is built.
    /// </summary>
    public void Frames(int count)
    {
        for (int i = 0; i < count && !Quit; i++)
        {
            Engine.Frame(FrameTime);
            if (Engine.QuitRequested)
            {
                Quit = true;
            }
            else if (Engine.RequestedScene != null)
            {
                Scene = SceneBuilder.Build();
            }
        }
    }

    /// <summary>
    /// Rounds up, so any positive time runs at least one frame: 0.05 s / (1/30 s) is about 1.5,
    /// which becomes 2 frames. Zero or a negative time runs none.
    /// </summary>
    public void Wait(float seconds)
    {
        Frames((int)Math.Ceiling(seconds / FrameTime));
    }

    // Runs one command line and returns what the player sees afterwards.
    public string Execute(string line)
    {
        // The log index is taken before Run, so only the lines this command adds are echoed and
        // earlier ones are not repeated.
        int logStart = Engine.Log.Count;
        string message;
        try
        {
            message = Run(line.Trim());
            // show and wait leave the clock as the user asked. Every other command, including
            // usage errors and unknown commands, is followed by the one-second block of frames.
            if (!Quit && !line.Trim().StartsWith("show") && !line.Trim().StartsWith("wait"))
            {
                Frames(FramesPerCommand);
            }
        }
        catch (Exception e)
        {
            // As in Unity, a script's exception is logged and the game goes on.
            Engine.ReportException(e);
            // The message stays null, so the exception reaches the output only through the log
            // lines gathered below.
            message = null;
            Frames(FramesPerCommand);
        }
        StringBuilder sb = new StringBuilder();
        if (message != null)
        {
            sb.AppendLine(message);
        }
        for (int i = logStart; i < Engine.Log.Count; i++)
        {
            sb.AppendLine("log: " + Engine.Log[i]);
        }
        // After a quit the screen is not rendered at all.
        sb.Append(Quit ? "The game has quit." : Screen());
        return sb.ToString();
    }

    /// <summary>
    /// Splits on single spaces and drops empty entries. arg is everything after the first space of
    /// the trimmed line, so "click  Foo Bar" gives arg "Foo Bar". A null result means there is
    /// nothing to print.
    /// </summary>
    string Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#"))
        {
            return null;
        }
        string arg = parts.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : string.Empty;
        switch (parts[0])
        {
            case "show":
                return null;
            case "click":
                return Click(arg);
            case "slide":
                return parts.Length == 3 ? Slide(parts[1], parts[2]) : "usage: slide NAME VALUE";
            case "tile":
                // The two parts are joined back into the grid child's name, so "tile 3 4" looks up
                // the child named "3 4".
                return parts.Length == 3 ? ClickTile(parts[1] + " " + parts[2]) : "usage: tile ROW COL";
            case "cell":
                return parts.Length == 3 ? ClickCell(parts[1], parts[2]) : "usage: cell X Y";
            case "key":
                return parts.Length == 2 ? PressKey(parts[1]) : "usage: key NAME";
            case "wait":
                float seconds;
                // Parsed with the invariant culture so that "0.5" reads the same on every machine
                // locale.
                if (parts.Length != 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    return "usage: wait SECONDS";
                }
                Wait(seconds);
                return null;
            case "drag":
                return parts.Length == 3 ? Drag(parts[1], parts[2]) : "usage: drag DX DY";
            case "quit":
                // Execute sees Quit and skips both the frames and the screen.
                Quit = true;
                return null;
            default:
                return "Unknown command: " + parts[0] + " (show, click, slide, tile, cell, key, wait, drag, quit)";
        }
    }

    // The active component of that type on an object of that name.
    public static T FindActive<T>(string name) where T : Component
    {
        // Returns the first match in Engine.Objects order. Names must match exactly, and an
        // inactive object or one without a T is skipped. null means none was found.
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name == name && go.activeInHierarchy)
            {
                T c = go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
        }
        return null;
    }

    string Click(string name)
    {
        // A button outside an active cover panel is reported as not on screen, the same as one
        // that is missing. Press returning false gives the "can't be pressed" message.
        Button button = FindActive<Button>(name);
        GameObject cover = Cover();
        if (button == null || (cover != null && !IsUnder(button.transform, cover.transform)))
        {
            return "No button " + name + " on screen.";
        }
        if (!button.Press())
        {
            return name + " can't be pressed.";
        }
        return null;
    }

    string Slide(string name, string value)
    {
        // A non-interactable slider counts as absent, so the popups' read-only outcome sliders are
        // printed but cannot be set.
        Slider slider = FindActive<Slider>(name);
        float v;
        if (slider == null || !slider.interactable)
        {
            return "No slider " + name + " on screen.";
        }
        if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
        {
            return "usage: slide NAME VALUE";
        }
        slider.value = v;
        return null;
    }

    string ClickTile(string name)
    {
        // The tile must be a child of the grid and on camera. The mouse is placed over the tile's
        // screen point before RegisterClick, and mouse0 is then held for one frame, so code
        // reading either the position or the button in that frame sees this tile.
        if (!Scene.mapCamera.activeInHierarchy || Cover() != null)
        {
            return "The map is not shown.";
        }
        Transform cell = GridBuilder.instance.transform.Find(name);
        if (cell == null)
        {
            return "No tile " + name + ".";
        }
        if (!InView(cell))
        {
            return "Tile " + name + " is not in view.";
        }
        Input.mousePosition = Scene.mapCamera.GetComponent<Camera>().WorldToScreenPoint(cell.position);
        cell.GetComponent<Tile>().RegisterClick();
        Input.SetKey("mouse0", true);
        Frames(1);
        Input.SetKey("mouse0", false);
        return null;
    }

    string ClickCell(string x, string y)
    {
        // Unlike tiles, nest cells are not checked for being in view. OnClick is called directly
        // with the mouse already placed over the cell, and mouse0 is never pressed.
        if (!Scene.nestCamera.activeInHierarchy || Cover() != null)
        {
            return "The nest is not shown.";
        }
        Transform cell = BuildingGridLogic.buildGridLogic.transform.Find(x + " " + y);
        if (cell == null)
        {
            return "No nest cell " + x + " " + y + ".";
        }
        Input.mousePosition = Scene.nestCamera.GetComponent<Camera>().WorldToScreenPoint(cell.position);
        BuildingGridLogic.buildGridLogic.OnClick();
        return null;
    }

    string PressKey(string name)
    {
        // The key is down for exactly one frame and released after it, so code polling it during
        // Frames sees one press.
        Input.SetKey(name, true);
        Frames(1);
        Input.SetKey(name, false);
        return null;
    }

    // Drags the map with the mouse by DX, DY screen pixels.
    string Drag(string dx, string dy)
    {
        float x, y;
        if (!float.TryParse(dx, NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(dy, NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            return "usage: drag DX DY";
        }
        if (!Scene.mapCamera.activeInHierarchy || Cover() != null)
        {
            return "The map is not shown.";
        }
        // The mouse goes down at a fixed point, one frame runs there, and it then moves in five
        // equal steps with one frame each. For "drag 100 -50" it moves (20, -10) each step and
        // ends at (1060, 490). One more frame runs with the button still down before release.
        Vector3 start = new Vector3(960, 540, 0);
        Input.mousePosition = start;
        Input.SetKey("mouse0", true);
        for (int i = 1; i <= 5; i++)
        {
            Frames(1);
            Input.mousePosition = start + new Vector3(x * i / 5f, y * i / 5f, 0);
        }
        Frames(1);
        Input.SetKey("mouse0", false);
        return null;
    }

    // ---- the screen ----

    public static string Plain(string text)
    {
        // Strips rich-text tags, trims, and turns line breaks into " / " so each label fits one
        // output line: "<b>Food</b>\nLow" becomes "Food / Low". null becomes empty.
        return Regex.Replace(text ?? string.Empty, "<[^>]+>", string.Empty).Trim().Replace("\n", " / ");
    }

    public string Screen()
    {
        // The view name follows a fixed priority: main menu, then rival nest, map and nest. Root
        // UI objects print in Engine.Objects order, skipping the three world roots. A grid is
        // drawn for each active camera, so more than one can appear.
        StringBuilder sb = new StringBuilder();
        string view = GUILink.guiLink.mainMenu.activeInHierarchy ? "Main menu"
            : Scene.aiNestCamera.activeInHierarchy ? "Rival nest"
            : Scene.mapCamera.activeInHierarchy ? "Map"
            : Scene.nestCamera.activeInHierarchy ? "Nest" : "Game";
        sb.AppendLine("== " + view + " ==");
        GameObject cover = Cover();
        if (cover != null)
        {
            PrintUI(cover, sb);
            return sb.ToString().TrimEnd();
        }
        foreach (GameObject go in Engine.Objects)
        {
            if (go.transform.parent == null && go != Scene.nestRoot && go != Scene.mapRoot && go != Scene.aiNestRoot)
            {
                PrintUI(go, sb);
            }
        }
        if (Scene.nestCamera.activeInHierarchy)
        {
            PrintNest(sb, BuildingGridLogic.buildGridLogic.transform, SceneBuilder.NestWidth, SceneBuilder.NestHeight, "nest");
        }
        if (Scene.aiNestCamera.activeInHierarchy)
        {
            PrintNest(sb, AIBuildGrid.instance.transform, 14, 5, "rival nest");
        }
        if (Scene.mapCamera.activeInHierarchy)
        {
            PrintMap(sb);
        }
        return sb.ToString().TrimEnd();
    }

    // A full-screen panel (game over, win) covers the rest: only what is on it is seen and pressed.
    GameObject Cover()
    {
        // When several panels are up, the first active one in fullScreens order wins.
        return Scene.fullScreens.FirstOrDefault(screen => screen.activeInHierarchy);
    }

    static bool IsUnder(Transform t, Transform root)
    {
        // Walks parent links upward from t, and t itself counts as under root.
        for (; t != null; t = t.parent)
        {
            if (t == root)
            {
                return true;
            }
        }
        return false;
    }

    static void PrintUI(GameObject go, StringBuilder sb)
    {
        // Works depth first over active objects. A button prints the first Text found on it or its
        // children as its label and stops the descent, so that label is not printed twice. A
        // slider prints its value to at most two decimals and its children still follow. A text
        // shows only when it is enabled and non-empty after Plain.
        if (!go.activeInHierarchy)
        {
            return;
        }
        Button button = go.GetComponent<Button>();
        Slider slider = go.GetComponent<Slider>();
        Text text = go.GetComponent<Text>();
        if (button != null)
        {
            Text label = go.GetComponentInChildren<Text>();
            sb.AppendLine("[" + go.name + ": " + Plain(label != null ? label.text : string.Empty) + (button.interactable ? "]" : " (locked)]"));
        }
        else if (slider != null)
        {
            sb.AppendLine("<" + go.name + " = " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + ">");
        }
        else if (text != null && text.enabled && Plain(text.text).Length > 0)
        {
            // Objects named just "Text" get their parent's name as a prefix, for example
            // "ResPanel1/Text".
            string name = go.name == "Text" ? go.transform.parent.name + "/Text" : go.name;
            sb.AppendLine(name + ": " + Plain(text.text));
        }
        if (button != null)
        {
            return;
        }
        foreach (Transform child in go.transform)
        {
            PrintUI(child.gameObject, sb);
        }
    }

    // One cell a column: a room by its interior, [n] a room being built, + a free cell, # an
    // obstacle, . rock.
    static void PrintNest(StringBuilder sb, Transform grid, int width, int height, string title)
    {
        // Rows print from height-1 down to 0, so y grows upward. One-digit row labels get a pad
        // space so that "y7 " lines up with "y10".
        sb.AppendLine(title + " (x 0.." + (width - 1) + " left to right, y " + (height - 1) + "..0 top to bottom):");
        for (int y = height - 1; y >= 0; y--)
        {
            StringBuilder row = new StringBuilder("y" + y + (y < 10 ? " " : string.Empty));
            for (int x = 0; x < width; x++)
            {
                row.Append(" " + NestCell(grid.Find(x + " " + y)));
            }
            sb.AppendLine(row.ToString());
        }
    }

    static string NestCell(Transform cell)
    {
        // The checks run in order: a visible countdown text wins, then an active base room, then
        // the cell sprite's alpha decides between free and rock. An obstacle sprite gives ###. An
        // interior named "int_..." gives the three letters after the prefix, so int_food shows as
        // "foo". Every result is four characters wide so the columns align.
        SpriteRenderer sprite = cell.Find("Sprite").GetComponent<SpriteRenderer>();
        Transform baseRoom = cell.Find("RoomCollection/BaseRoom");
        Transform turns = cell.Find("text_xTurns");
        if (turns.gameObject.activeSelf)
        {
            return ("[" + turns.GetComponent<TextMesh>().text + "]").PadRight(4);
        }
        if (baseRoom.gameObject.activeSelf)
        {
            string baseSprite = baseRoom.GetComponent<SpriteRenderer>().sprite.name;
            if (baseSprite.StartsWith("obstacle"))
            {
                return "### ";
            }
            string interior = baseRoom.Find("interior").GetComponent<SpriteRenderer>().sprite.name;
            return (interior.StartsWith("int_") ? interior.Substring(4, 3) : "roo") + " ";
        }
        return sprite.color.a > 0.5f ? " +  " : " .  ";
    }

    // Whether the tile's centre lies on the map camera's screen.
    public bool InView(Transform cell)
    {
        // Tests only the screen x and y, with the bounds inclusive.
        Camera cam = Scene.mapCamera.GetComponent<Camera>();
        Vector3 p = cam.WorldToScreenPoint(cell.position);
        return p.x >= 0 && p.x <= cam.pixelWidth && p.y >= 0 && p.y <= cam.pixelHeight;
    }

    void PrintMap(StringBuilder sb)
    {
        // Skips each tile still under fog that has no scouting child under its shade, and each
        // tile off camera. Fogged but scouted tiles hide their biome. An ant sprite other than the
        // soldier sprite is reported as workers.
        sb.AppendLine("map tiles in view (row col, biome: text):");
        foreach (GameObject cell in GridBuilder.instance.cellList)
        {
            Tile tile = cell.GetComponent<Tile>();
            bool scouted = tile.shade.transform.childCount > 0;
            if (tile.shade.enabled && !scouted || !InView(cell.transform))
            {
                continue;
            }
            StringBuilder line = new StringBuilder("tile " + cell.name);
            line.Append(tile.shade.enabled ? " (fog, scouted)" : " (" + (tile.biome != null ? tile.biome.name : "?") + ")");
            Transform text = cell.transform.Find("TileText");
            if (text.gameObject.activeSelf && Plain(text.GetComponent<TextMesh>().text).Length > 0)
            {
                line.Append(": " + Plain(text.GetComponent<TextMesh>().text));
            }
            if (tile.antsprite.enabled)
            {
                line.Append(tile.antsprite.sprite == MapLogic.instance.soldierAntsOnField ? " [soldiers]" : " [workers]");
            }
            if (cell.transform.Find("FightSign") != null)
            {
                line.Append(" [fight]");
            }
            sb.AppendLine(line.ToString());
        }
    }
}
