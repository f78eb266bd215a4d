/*
 * Serializable counters of hatched ants, collected food and won battles.
 */
using UnityEngine;
using System;

[Serializable]
public class Stats
{

    public int hatchedWorkers;
    public int hatchedSoldiers;
    public int hatchedDrones;

    public int collectedCHD;
    public int collectedProt;

    public int wonBattles;

}
