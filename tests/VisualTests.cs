/*
 * Each test snapshots transforms or the nest camera's culling mask, applies input or lets time
 * pass with wait, and compares, so a change or its absence shows which per-frame code ran.
 * Play.With<T> finds the objects carrying a movement component, and taking differences of these
 * lists isolates newly spawned ants.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// What runs each frame, told by what it moves or changes over frames.
public class VisualTests
{
    /// <summary>
    /// Lists are compared element by element, so the objects must keep their order between
    /// snapshots.
    /// </summary>
    static List<Vector3> Places(List<GameObject> objects)
    {
        return objects.Select(g => g.transform.position).ToList();
    }

    [Fact]
    public void TheMapCameraPansDragsAndTiltsUnlessAPopupIsOpen()
    {
        Play p = new Play(1).Start().Do("click ToMap");
        Transform cam = p.Host.Scene.mapCamera.transform;
        p.Do("key left", "key up");
        Assert.Equal(new Vector3(2534, 1450, 0), cam.position);
        // The camera moves opposite to the drag, by 100 and 50.
        p.Do("drag 100 50");
        Assert.Equal(new Vector3(2434, 1400, 0), cam.position);
        p.Do("drag 0 -300");
        Assert.Equal(new Vector3(2434, 1400, 0), cam.position);
        p.Do("slide CameraAngle 30");
        // A tilt of 30 reads back as 330 because eulerAngles is given in the 0 to 360 range.
        Assert.Equal(330f, cam.eulerAngles.x, 2);
        // Selecting tile 14 7 opens a popup, so the key and drag that follow leave the camera
        // where it was.
        p.Do("slide CameraAngle 5", "tile 14 7", "key right", "drag 100 0");
        Assert.Equal(new Vector3(2434, 1400, 0), cam.position);
        Assert.Contains("MouseDown", Engine.Log);
    }

    [Fact]
    public void TheNestShowsTheBuildLayerOnlyInBuildViewAndItsAntsWalkOnlyWhenShown()
    {
        Play p = new Play(1).Start();
        Camera nest = p.Host.Scene.nestCamera.GetComponent<Camera>();
        // Bit 10 of the culling mask is the build layer, seen only in build view.
        Assert.Equal(0, nest.cullingMask & 1 << 10);
        p.Do("click Build");
        Assert.NotEqual(0, nest.cullingMask & 1 << 10);
        p.Do("click BuildDone");
        Assert.Equal(0, nest.cullingMask & 1 << 10);

        // 20 ants walk in the nest at the start.
        List<GameObject> ants = Play.With<Movement>();
        Assert.Equal(20, ants.Count);
        List<Vector3> before = Places(ants);
        p.Do("wait 1");
        Assert.NotEqual(before, Places(ants));
        p.Do("click ToMap");
        before = Places(ants);
        p.Do("wait 1");
        // Once the map is shown the nest ants stop moving.
        Assert.Equal(before, Places(ants));
    }

    [Fact]
    public void LeavingDronesWanderAtTheTopOfTheNest()
    {
        Play p = new Play(1).Start().Do("key f9");
        GameLogic.instance.releaseDroneButton.SetActive(true); // as a finished drone room does
        p.Do("click ReleaseDrones", "click NextTurn");
        List<GameObject> drones = DronesTop.instance.activeDrones;
        Assert.Equal(GameLogic.instance.Drones, drones.Count);
        // Released drones all sit at the height of the DronesTop object.
        Assert.All(drones, d => Assert.Equal(DronesTop.instance.transform.position.y, d.transform.position.y));
        List<Vector3> before = Places(drones);
        p.Do("wait 1");
        Assert.NotEqual(before, Places(drones));
    }

    [Fact]
    public void MapAntsWalkToTheirTilesAndTheNestSignAndHexJitterMove()
    {
        Play p = new Play(1).Start().Do("click ToMap");
        Transform sign = p.Tile("15 8").biome.transform.Find("Rotating Sprite");
        Transform hex = Engine.Objects.First(g => g.name == "HexJitter").transform;
        Quaternion turned = sign.rotation;
        Vector3 jittered = hex.position;
        // Map ants that already exist are recorded so the new explorers can be found by
        // difference.
        List<GameObject> others = Play.With<MapMovement>();
        p.Do("tile 14 7", "click ExploreWorkers");
        Assert.NotEqual(turned, sign.rotation);
        Assert.NotEqual(jittered, hex.position);

        List<GameObject> explorers = Play.With<MapMovement>().Except(others).ToList();
        Assert.Equal(3, explorers.Count);
        Vector3 tile = p.Tile("14 7").transform.position;
        float far = Vector3.Distance(explorers[0].transform.position, tile);
        p.Do("wait 2");
        Assert.True(Vector3.Distance(explorers[0].transform.position, tile) < far);
        // After 15 more seconds the explorers have left the map.
        p.Do("wait 15");
        Assert.Empty(Play.With<MapMovement>().Intersect(explorers));

        // A new turn frees tile 14 7 to receive harvesting workers, 5 of them.
        p.Do("click NextTurn", "tile 14 7");
        others = Play.With<MapMovement>();
        p.Do("click MapSendWorkerButton");
        List<GameObject> harvesters = Play.With<MapMovement>().Except(others).ToList();
        Assert.Equal(5, harvesters.Count);
        List<Vector3> before = Places(harvesters);
        p.Do("wait 1");
        Assert.NotEqual(before, Places(harvesters));
        p.Do("tile 14 7", "click SendHome");
        // SendHome removes the harvesters at once, without waiting.
        Assert.Empty(Play.With<MapMovement>().Intersect(harvesters));
        // The jitter stays around its start.
        Assert.True(Vector3.Distance(jittered, hex.position) <= 0.5f);
    }
}
