/*
 * Maps the names red, viol, blue and orange to fixed colours; any other name, including a
 * differently cased one, logs a message and returns black.
 */
using UnityEngine;

public static class CColor
{
    private static Color CRed = Color.red;
    private static Color CViol = new Color(123f/255f, 0f, 195f/255f);
    private static Color CBlue = Color.blue;
    private static Color COrange = new Color(1f, 111f/255f, 0f);

    public static Color GetColor(string name)
    {
        switch (name)
        {
            case "red":
                return CRed;
            case "viol":
                return CViol;
            case "blue":
                return CBlue;
            case "orange":
                return COrange;
            default:
                Debug.Log("no color found");
                return Color.black;
        }
    }
}
