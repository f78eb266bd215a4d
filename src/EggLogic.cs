/*
 * Serializable counter of remaining turns, two by default.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EggLogic
{
    public int turnsUntilFinished = 2;
}
