using UnityEngine;

/// <summary>
/// Sits on a map tile's collider, where GridBuilder.EnableNeighbors finds it, and reveals that tile.
/// </summary>
public class ColliderTest : MonoBehaviour
{
    public void RemoveShade()
    {
        GetComponentInParent<Tile>().RemoveShade();
    }
}
