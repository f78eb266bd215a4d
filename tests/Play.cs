using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game played through the host as a player does: the scene is built by the host's own code in a
/// fresh data folder, with a seeded Random so the game repeats.
/// </summary>
public class Play
{
    public readonly GameHost Host;
    public readonly string DataDir;
    public string Screen;

    public Play(int seed = 1, string dataDir = null)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = DataDir;
        UnityEngine.Random.InitState(seed);
        Host = new GameHost();
        Screen = Host.Screen();
    }

    // Runs the commands in order and keeps the last screen; any script exception fails the test.
    public Play Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Screen = Host.Execute(command);
            Assert.True(Engine.Errors.Count == 0, command + " raised " + string.Join("\n", Engine.Errors));
            Assert.False(Screen.StartsWith("No ") || Screen.StartsWith("usage") || Screen.Contains(" is not shown.") || Screen.Contains(" is not in view."), command + ": " + Screen.Split('\n')[0]);
        }
        return this;
    }

    // A new game from the main menu with the tutorial closed.
    public Play Start()
    {
        return Do("click Play", "click TutorialOk");
    }

    public Play NextTurns(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Do("click NextTurn");
        }
        return this;
    }

    // The text shown by the active Text of that name.
    public string Text(string name)
    {
        UnityEngine.UI.Text t = GameHost.FindActive<UnityEngine.UI.Text>(name);
        return t == null ? null : GameHost.Plain(t.text);
    }

    public bool Shows(string name)
    {
        return Engine.Objects.Any(go => go.name == name && go.activeInHierarchy);
    }

    // The active scene objects that hold a T.
    public static List<GameObject> With<T>() where T : Component
    {
        return Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<T>() != null).ToList();
    }

    // Clicks the map tile, first dragging the map to bring it into view when it is not.
    public Play Click(Tile tile)
    {
        if (!Host.InView(tile.transform))
        {
            Camera cam = Host.Scene.mapCamera.GetComponent<Camera>();
            Vector3 s = cam.WorldToScreenPoint(tile.transform.position);
            Do(FormattableString.Invariant($"drag {cam.pixelWidth / 2 - s.x} {cam.pixelHeight / 2 - s.y}"));
        }
        return Do("tile " + tile.name);
    }

    // The ant routes of a room in the nest grid or the rival nest grid.
    public static NavPointManager Nav(Component grid, string cell)
    {
        return grid.transform.Find(cell + "/RoomCollection/NavPoints").GetComponent<NavPointManager>();
    }

    public Tile Tile(string name)
    {
        return GridBuilder.instance.transform.Find(name).GetComponent<Tile>();
    }
}
