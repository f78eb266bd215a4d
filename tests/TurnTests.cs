/*
 * Drives whole games through the Play helper with scripted clicks, slider moves, key presses,
 * waits and turn advances, then checks GameLogic.instance and the text and panels on screen. Each
 * test builds its own Play, and where it needs a particular case it writes fields on the shared
 * GameLogic.instance directly, after Start and before advancing turns. Some tests snapshot values
 * first so the on-screen reports can be compared against the real change rather than fixed
 * numbers.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class TurnTests
{
    /// <summary>
    /// Returns the material name on a tile's flathex child, which the winter test reads to tell
    /// whether light snow, heavy snow or none is applied.
    /// </summary>
    static string Flat(Play play, string tile)
    {
        return play.Tile(tile).transform.Find("flathex").GetComponent<MeshRenderer>().material.name;
    }

    // A turn moves the month on, matures eggs, feeds the ants, decays the nest and reports.
    [Fact]
    public void NextTurnMaturesEggsFeedsAntsAndReports()
    {
        // Laying eggs twice gives the eggs that have become the 2 larva checked after the second
        // turn, and Build opens the build view for placing a room.
        Play play = new Play(2).Start().Do("click LayEggs", "click LayEggs", "click Build");
        // Every cell is visited, but a cemetery is placed only while roomCounter is still 0, so
        // only the first cell that starts a room is used.
        foreach (string cell in new[] { "5 4", "7 4", "5 3", "7 3" })
        {
            if (BuildLogic.buildLogic.roomCounter == 0)
            {
                play.Do("cell " + cell, "click BuildCemetery");
            }
        }
        // One turn after leaving build view the room is still under construction, which shows as
        // the [1] marker on screen.
        play.Do("click BuildDone").NextTurns(1);
        Assert.Equal("A new room is being constructed", play.Text("BuildingText"));
        Assert.Contains("[1]", play.Screen);
        GameLogic g = GameLogic.instance;
        // Food is recorded before the second turn so the storage report can be checked against the
        // actual change, whatever the turn cost.
        int chd = g.FoodCarbon, prot = g.FoodProtein;
        play.NextTurns(1);
        Assert.Equal("Construction: A new room was built", play.Text("BuildingText"));
        Assert.Contains("cem", play.Screen);
        Assert.Equal("Season: Late Spring", play.Text("SeasonText"));
        Assert.Equal("2", play.Text("Larva"));
        Assert.Equal("0", play.Text("Eggs"));
        Assert.Equal("98", play.Text("NestHealth"));
        Assert.Equal("Storage changed by:  " + (g.FoodCarbon - chd) + " CHD " + (g.FoodProtein - prot) + " P", play.Text("StorageText"));
        Assert.False(string.IsNullOrEmpty(play.Text("EventText")));
        // With no room pending, the third turn reports no construction event.
        play.NextTurns(1);
        Assert.Equal("Construction: no new event", play.Text("BuildingText"));
    }

    [Fact]
    public void ShortFoodStarvesWorkersFirstThenSoldiersAndLarva()
    {
        Play play = new Play(3).Start();
        GameLogic g = GameLogic.instance;
        // A shortage: 5 carbohydrates for the queen and workers, 5 soldiers and 2 larva with only
        // 2 proteins.
        g.FoodCarbon = 5;
        g.SoldierAnts = 5;
        g.Larva = 2;
        g.FoodProtein = 2;
        play.NextTurns(1);
        // The queen eats 1, then 4 carbohydrates feed 11 of 20 workers at 0.35 each.
        Assert.Equal(11, g.WorkerAnts);
        Assert.Equal(0, g.SoldierAnts);
        Assert.Equal(1, g.Larva);
        // The 9 starved workers plus the 5 soldiers make the 14 reported; the lost larva is not in
        // that count.
        Assert.Equal("14 Ants died", play.Text("FrozenAnts"));
        // The queen was fed, so the game goes on.
        Assert.False(play.Shows("GameOverScreen"));
    }

    [Fact]
    public void WinterSnowsFromOctoberAndTheYearEndResetsTheMap()
    {
        Play play = new Play(4).Start();
        GameLogic g = GameLogic.instance;
        // Moves the calendar forward so the next turn enters early winter.
        g.turn = 8;
        play.NextTurns(1);
        Assert.Equal("Season: Early Winter", play.Text("SeasonText"));
        Assert.True(play.Shows("NestSnow"));
        Assert.StartsWith("lightSnow", Flat(play, "14 8"));
        Assert.StartsWith("Winter is coming", play.Text("TutorialText"));

        // Two more winter turns deepen the snow on the same tile to heavySnow.
        play.Do("click TutorialOk").NextTurns(2);
        Assert.StartsWith("heavySnow", Flat(play, "14 8"));
        // Sets more workers than the cap that remains after the explorers below freeze.
        g.WorkerAnts = 35;
        // Sends workers out from tile 14 8 so they are on the map when the year turns.
        play.Do("click ToMap", "tile 14 8", "click ExploreWorkers");
        Assert.Contains("[workers]", play.Screen);
        play.NextTurns(1);
        // 10 workers froze on the map, lowering the cap to 20; the 5 over it leave as well.
        Assert.Equal("Season: Early Spring", play.Text("SeasonText"));
        Assert.Equal(1, g.YearCounter);
        Assert.Equal(20, g.WorkerAnts);
        Assert.Equal("15 Ants died", play.Text("FrozenAnts"));
        Assert.False(play.Shows("NestSnow"));
        Assert.DoesNotContain("lightSnow", Flat(play, "14 8"));
        // The year end resets the map: the snow material and the explorers' marker are both gone.
        Assert.DoesNotContain("[workers]", play.Screen);
    }

    [Fact]
    public void TheGameEndsWhenTheQueenStarvesTheNestCollapsesOrNoAntsAreLeft()
    {
        // Each of the three cases uses a fresh game and forces one cause: no carbohydrates for the
        // queen, nest health that one turn's decay finishes, or no workers.
        Play play = new Play(5).Start();
        GameLogic.instance.FoodCarbon = 0;
        play.NextTurns(1);
        Assert.StartsWith("The Queen starved", play.Text("GameOverCause"));

        play = new Play(5).Start();
        GameLogic.instance.NestHealth = 1;
        play.NextTurns(1);
        Assert.StartsWith("The nest colapsed", play.Text("GameOverCause"));

        play = new Play(5).Start();
        GameLogic.instance.WorkerAnts = 0;
        play.NextTurns(1);
        Assert.Contains("loneliness", play.Text("GameOverCause"));
    }

    [Fact]
    public void KillAntsRemovesOneOfEachAndKillingTheQueenEndsTheGame()
    {
        // One drone and one larva make those kill buttons usable, while the soldier button is
        // already locked.
        Play play = new Play(6).Start();
        GameLogic.instance.Drones = 1;
        GameLogic.instance.Larva = 1;
        play.Do("click KillAnts");
        Assert.Contains("[KillSoldier: Soldier (locked)]", play.Screen);
        play.Do("click KillWorker", "click KillDrone", "click KillLarva");
        Assert.Equal("19/29", play.Text("Workers"));
        // Only the worker kill adds to DeadAnts; killing the drone and larva leaves it at 1.
        Assert.Equal("1", play.Text("DeadAnts"));
        Assert.Equal("0", play.Text("Drones"));
        Assert.Equal("0", play.Text("Larva"));
        // A kill button locks once its count reaches zero, while workers, with 19 left, stay
        // selectable.
        Assert.Contains("[KillDrone: Drone (locked)]", play.Screen);
        Assert.Contains("[KillLarva: Larva (locked)]", play.Screen);
        Assert.Contains("[KillWorker: Worker]", play.Screen);
        play.Do("click KillQueen");
        Assert.StartsWith("The Queen suddenly died", play.Text("GameOverCause"));
    }

    [Fact]
    public void StatsPanelShowsHatchedAnts()
    {
        // Two layings and two turns give larva that can then be hatched as workers.
        Play play = new Play(7).Start().Do("click LayEggs", "click LayEggs").NextTurns(2);
        play.Do("click HatchWorker", "click HatchWorker", "click Stats");
        Assert.Equal("2", play.Text("StatWorkers"));
        Assert.Equal("0", play.Text("StatSoldiers"));
        Assert.Equal("0", play.Text("StatCHD"));
    }

    [Fact]
    public void ErrorPopupClosesItselfTwoSecondsAfterTheLastMessage()
    {
        // Lowering StartProtein before starting makes the four layings run out of protein, raising
        // the error popup that names Proteins.
        Play play = new Play(8).Do("slide StartProtein 10").Start().Do("click LayEggs", "click LayEggs", "click LayEggs", "click LayEggs");
        Assert.Equal("Proteins", play.Text("ErrorResource"));
        // The popup is still up after 0.5 s of waiting and gone after 0.6 s more.
        play.Do("wait 0.5");
        Assert.True(play.Shows("ErrorPopup"));
        play.Do("wait 0.6");
        Assert.False(play.Shows("ErrorPopup"));
        Assert.Null(play.Text("NotEnough"));
    }

    [Fact]
    public void EscapeOpensTheMenuInGameAndDebugKeysAddAnts()
    {
        // Escape on the title screen, before Start, opens no menu.
        Play play = new Play(9).Do("key escape");
        Assert.False(play.Shows("EscapeMenu"));
        play.Start().Do("key escape");
        Assert.True(play.Shows("EscapeMenu"));
        // f9 and f10 add drones and soldiers, and f8 leaves exactly one PNG in the game's data
        // folder.
        play.Do("click EscResume", "key f9", "key f10", "key f8");
        Assert.Equal("10", play.Text("Drones"));
        Assert.Equal("10/10", play.Text("Soldiers"));
        Assert.Single(Directory.GetFiles(play.DataDir, "*.png"));
    }

    [Fact]
    public void EachTutorialIsShownOnce()
    {
        Play play = new Play(10).Do("click Play");
        Assert.StartsWith("Welcome!", play.Text("TutorialText"));
        play.Do("click TutorialOk", "click KillAnts", "click KillWorker");
        Assert.StartsWith("Dead ants", play.Text("TutorialText"));
        // A second worker kill shows no tutorial, as the dead-ants one was already seen.
        play.Do("click TutorialOk", "click KillWorker");
        Assert.False(play.Shows("TutorialPanel"));
        // Nest health 81 is set so that one turn's decay brings up the decaying-nest tutorial,
        // which the next turn does not show again.
        GameLogic.instance.NestHealth = 81;
        play.Do("click KillAntsClose").NextTurns(1);
        Assert.StartsWith("Your nest is decaying", play.Text("TutorialText"));
        play.Do("click TutorialOk").NextTurns(1);
        Assert.False(play.Shows("TutorialPanel"));
    }

    [Fact]
    public void SavingToAMissingSdCardAndAShownAdBringTheirTutorials()
    {
        // A unique temp folder ending in storage/sdcard1/game is given to Play as its data folder;
        // deleting it after Start makes the save fail.
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"), "storage", "sdcard1", "game");
        Play play = new Play(11, dir).Start();
        Directory.Delete(dir, true);
        play.Do("click Save");
        Assert.StartsWith("The game could not be saved", play.Text("TutorialText"));

        play = new Play(11).Start().Do("wait 180");
        // The advertisement stub reports ready with a finished result for this one turn, and the
        // finally block restores not-ready so later code sees no ad even if the turn throws.
        Advertisement.SetReadyForTest(true, ShowResult.Finished);
        try
        {
            play.NextTurns(1);
        }
        finally
        {
            Advertisement.SetReadyForTest(false, ShowResult.Failed);
        }
        Assert.StartsWith("An ad was shown", play.Text("TutorialText"));
    }
}
