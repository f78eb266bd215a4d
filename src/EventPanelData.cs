/*
 * Serializable per-turn data: a first-turn flag, carbon and protein counts for last turn and this
 * turn, and tempDeadAnts.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EventPanelData
{

    public bool firstTurn = true;

    public int carbonLastTurn;
    public int protLastTurn;
	
    public int carbonThisTurn;
    public int protThisTurn;
	
    public int tempDeadAnts;
}
