/*
 * Checks that two map tiles in a fresh game hold separate content objects, so setting carbon on
 * one tile leaves the other tile's carbon unchanged.
 */
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
    [Fact]
    public void EveryMapTileHasItsOwnContent()
    {
        Play play = new Play().Start();
        Tile a = play.Tile("14 8");
        Tile b = play.Tile("16 8");
        Assert.NotSame(a.Content, b.Content);
        a.TileContentCarbon = 77;
        Assert.NotEqual(77, b.TileContentCarbon);
    }
}
