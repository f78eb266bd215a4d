/*
 * Serializable room object with its remaining turns and type number.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RoomLogic
{
    public GameObject room;
    public int turnsUntilFinished;
    public int typeOfRoom;
}
