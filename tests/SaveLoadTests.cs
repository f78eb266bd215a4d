using System.IO;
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

    [Fact]
    public void SavedGameLoadsFromTheMainMenu()
    {
        Play play = new Play(3).Start().Do("click LayEggs", "click NextTurn", "click NextTurn", "click HatchWorker", "click Save");
        GameLogic saved = GameLogic.instance;
        int workers = saved.WorkerAnts, carbon = saved.FoodCarbon, turn = saved.turn;
        Assert.True(File.Exists(Application.persistentDataPath + SaveLoad.saveName));

        Play again = new Play(4, play.DataDir);
        Assert.Contains("[Load: Load]", again.Screen);
        again.Do("click Load");
        Assert.Equal(workers, GameLogic.instance.WorkerAnts);
        Assert.Equal(carbon, GameLogic.instance.FoodCarbon);
        Assert.Equal(turn, GameLogic.instance.turn);
        Assert.Equal(workers + "/" + GameLogic.instance.WorkerMax, again.Text("Workers"));
    }
}
