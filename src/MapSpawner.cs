/*
 * Spawns map ant sprites on the line between a start point and this tile. Harvest ants shuttle
 * between the tile and the nest and are kept for KillAnts. Discovery ants are handed to the ant
 * controller and die when they arrive. The harvest count depends on distance and on how many
 * workers are on the tile.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapSpawner : MonoBehaviour
{
    /// <summary>
    /// Holds only harvest ants, which KillAnts destroys later. Discovery ants are not added here.
    /// </summary>
    private List<GameObject> antObjects = new List<GameObject>();

    public void SpawnHarvestAnts(AntRole type, GameObject aiNest = null)
    {
        Vector3 startPos = GridBuilder.instance.startTile.transform.position;
        Transform target = null;
        GameObject myAnt = null;
        // An AI nest replaces the start tile both as spawn origin and as the nest given to SetUp.
        // Otherwise target stays null and SetUp falls back to the start tile.
        if (aiNest != null) {
            startPos = aiNest.transform.position;
            target = aiNest.transform;
        }
        // Worker and standard share a prefab, and any role not listed here gets the driver prefab.
        if (type == AntRole.Worker) {
            myAnt = GUILink.guiLink.mapAntPrefab;
        }
        else if (type == AntRole.AIFireAnt) {
            myAnt = GUILink.guiLink.mapAntFireAntPrefab;
        }
        else if (type == AntRole.AIHoney) {
            myAnt = GUILink.guiLink.mapAntHoneyPotPrefab;
        }
        else if (type == AntRole.AICarpenter) {
            myAnt = GUILink.guiLink.mapAntCarpenterPrefab;
        }
        else if (type == AntRole.standard) {
            myAnt = GUILink.guiLink.mapAntPrefab;
        }
        else {
            myAnt = GUILink.guiLink.mapAntDriverPrefab;
        }

        // At quality level 0 nothing is spawned.
        if (QualitySettings.GetQualityLevel() == 0) {
            return;
        }

        float dist = Vector3.Distance(transform.position, startPos);
        int number = 10;

        // The count depends on distance: under 200 it comes from the tile, from 200 up to 400 it
        // is 7, from 400 to 600 the default is 10, and above 600 it is 15. Example: at distance
        // 150 with 3 workers and no AI workers, 3 ants spawn. With 0 workers, number is 0 and the
        // loop never runs.
        if (dist < 200) {
            if(GetComponent<Tile>().WorkersOnTile>= 5 || GetComponent<Tile>().AIWorkersOnTile >= 5){
                number = 5;
            }else if(GetComponent<Tile>().AIWorkersOnTile>0) {
                number = 5;
            }
            else {
                number = GetComponent<Tile>().WorkersOnTile;
            }
        }else if(dist < 400) {
            number = 7;
        }else if(dist > 600) {
            number = 15;
        }
        // Ants sit at fractions 0 to (n-1)/n along the line, e.g. 0, 0.2 … 0.8 for five, so none
        // starts on the tile itself.
        float factor = 1f/number;
        for (int i = 0; i < number; i++) {
            antObjects.Add(
                   Instantiate(
                      myAnt,
                      Vector3.Lerp(startPos,transform.position,factor*i),
                      Quaternion.Euler(0, 0, 0)));
            antObjects.Last().GetComponent<MapMovement>().SetUp(transform, i, target);
        }
    }

    /// <summary>
    /// Spawns 3 discovery ants, or 5 if the tile is more than 200 units from the start. They are
    /// spaced in 0.2 steps from the start tile and set to be destroyed on arrival.
    /// </summary>
    public void SpawnDiscoveryAnts(AntRole anttype)
    {
        int number = 3;
        if (Vector3.Distance(transform.position, GridBuilder.instance.startTile.transform.position) > 200) {
            number = 5;
        }
        float factor = 0.2f;
        GameObject template = GUILink.guiLink.mapAntPrefab;
        if (anttype == AntRole.Soldier) {
            template = GUILink.guiLink.mapSoldierPrefab;
        }
        for (int i = 0; i < number; i++) {
            GameObject ant = Instantiate(
                     template,
                     Vector3.Lerp(GridBuilder.instance.startTile.transform.position, transform.position, factor * i),
                     Quaternion.Euler(0, 0, 0));
            ant.GetComponent<MapMovement>().SetUp(transform, 0, null, true);
            GUILink.guiLink.antController.discoveryants.Add(ant);
        }

    }

    /// <summary>
    /// Coroutine that waits the given seconds, then spawns one ant at the start tile that will die
    /// on reaching this tile.
    /// </summary>
    IEnumerator DelayedSpawn(float delay) {
        yield return new WaitForSeconds(delay);
        GameObject ant = Instantiate(
                   GUILink.guiLink.mapAntPrefab,
                   GridBuilder.instance.startTile.transform.position,
                   Quaternion.Euler(0, 0, 0));
        ant.GetComponent<MapMovement>().SetUp(transform, 0, null, true);
    }

    /// <summary>
    /// Removes from the end so the list shrinks each pass. Destroy itself takes effect at the end
    /// of the frame.
    /// </summary>
    public void KillAnts() {
        while (antObjects.Count > 0) {
            Destroy(antObjects.Last());
            antObjects.Remove(antObjects.Last());
        }
    }
}
