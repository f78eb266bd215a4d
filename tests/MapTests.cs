using System.Linq;
using Xunit;

// The hex map: explore, harvest, fight and scout. With seed 1 the start tiles hold: 14 7 Honey (CHD 100), 16 8 Bug!,
// 17 8 Mantis!; with seed 2: 13 8 Honeydew (CHD 50), 17 8 Construction Material 10.
public class MapTests
{
    /// <summary>
    /// Returns the screen line of a tile, or null when the tile is not listed, as happens when it
    /// is out of the camera's view. The " (" after the name keeps "15 8" from matching "15 80".
    /// </summary>
    static string Line(Play p, string tile)
    {
        return p.Screen.Split('\n').FirstOrDefault(l => l.StartsWith("tile " + tile + " ("));
    }

    [Fact]
    public void TheMapShowsOnlyTheTilesInTheCamerasView()
    {
        Play p = new Play(1).Start().Do("click ToMap");
        Assert.NotNull(Line(p, "15 8"));
        p.Do("drag 3000 0");
        Assert.Null(Line(p, "15 8"));
        // Picking a tile that is not drawn gives this message instead of opening its popup.
        Assert.StartsWith("Tile 15 8 is not in view.", p.Host.Execute("tile 15 8"));
        // A steep camera angle hides the tile as well; with the angle back at 5 it is listed
        // again.
        p.Do("drag -3000 0", "slide CameraAngle 41");
        Assert.Null(Line(p, "15 8"));
        p.Do("slide CameraAngle 5", "tile 15 8");
        Assert.NotNull(Line(p, "15 8"));
    }

    [Fact]
    public void ExploringDiscoversTheTileAndRevealsItsNeighbours()
    {
        Play p = new Play(1).Start().Do("click ToMap", "key f10");
        Assert.Null(Line(p, "12 7"));
        p.Do("tile 14 7", "click ExploreWorkers", "tile 16 8", "click ExploreSoldiers");
        // Exploring takes 10 workers and 5 soldiers. Both come back after one turn.
        Assert.Equal("10/30", p.Text("Workers"));
        Assert.Equal("5/10", p.Text("Soldiers"));
        Assert.Equal("tile 14 7 (forest3) [workers]", Line(p, "14 7"));

        p.NextTurns(1);
        Assert.Equal("20/30", p.Text("Workers"));
        Assert.Equal("10/10", p.Text("Soldiers"));
        Assert.StartsWith("tile 14 7 (forest3): Honey / CHD: 100", Line(p, "14 7"));
        Assert.StartsWith("tile 16 8 (house2wgrain): Bug!", Line(p, "16 8"));
        // 12 7 was not listed before, so discovering 14 7 also reveals its neighbours.
        Assert.NotNull(Line(p, "12 7"));
        Assert.NotNull(Line(p, "18 8"));
    }

    [Fact]
    public void ExploreNeedsTenWorkersOrFiveSoldiersAndABusyTileSaysComeBackLater()
    {
        Play p = new Play(1).Start().Do("click ToMap", "tile 14 7");
        Assert.Contains("[ExploreSoldiers: Not enough Soldiers (locked)]", p.Screen);
        p.Do("click ExploreCancel");
        Assert.Contains("[ToNest: Nest]", p.Screen);
        Assert.Equal("20/30", p.Text("Workers"));
        p.Do("tile 14 7", "click ExploreWorkers", "tile 16 8", "click ExploreWorkers", "tile 13 8");
        // Two worker explorations use all 20 workers, so a third one is locked.
        Assert.Contains("[ExploreWorkers: Not enough Workers (locked)]", p.Screen);
        p.Do("click ExploreCancel", "tile 14 7");
        // A tile that still has explorers on it opens no popup.
        Assert.Equal("Come back later", p.Text("ErrorOther"));
    }

    [Fact]
    public void HarvestersBringFoodEachTurnAndComeHomeWhenCalled()
    {
        Play p = new Play(1).Start().Do("click ToMap", "tile 14 7", "click ExploreWorkers", "click NextTurn", "tile 14 7");
        // Harvest turns are the tile's CHD divided by the amount, rounded up: 100/10 = 10, 100/20
        // = 5, 100/9 = 11.1, shown as 12.
        Assert.Equal("10", p.Text("HarvestTurns"));
        p.Do("click HarvestPlus10");
        Assert.Equal("20", p.Text("HarvestAmount"));
        Assert.Equal("5", p.Text("HarvestTurns"));
        p.Do("click HarvestMinus10", "click HarvestMinus");
        Assert.Equal("9", p.Text("HarvestAmount"));
        Assert.Equal("12", p.Text("HarvestTurns"));
        p.Do("click HarvestPlus", "click MapSendWorkerButton");
        // The amount is back at 10, and these 10 workers leave the nest.
        Assert.Equal("10/30", p.Text("Workers"));

        p.NextTurns(2);
        Assert.StartsWith("tile 14 7 (forest3): Harvesting / CHD: 80 [workers]", Line(p, "14 7"));
        // Two turns at 10 a turn: the tile falls from 100 to 80 and 20 are collected.
        Assert.Equal(20, GameLogic.instance.gameStats.collectedCHD);
        p.Do("tile 14 7", "click KeepHarvesting", "tile 14 7", "click SendHome");
        Assert.StartsWith("tile 14 7 (forest3): Returning", Line(p, "14 7"));
        p.NextTurns(1);
        Assert.Equal("20/30", p.Text("Workers"));
        // Workers on their way home bring nothing more.
        Assert.Equal(20, GameLogic.instance.gameStats.collectedCHD);
        Assert.StartsWith("tile 14 7 (forest3): Honey / CHD: 80", Line(p, "14 7"));

        // Ten workers take what is left of the carbon while protein remains.
        Tile honey = p.Tile("14 7");
        honey.TileContentCarbon = 3;
        honey.TileContentProt = 50;
        p.Do("tile 14 7", "click MapSendWorkerButton").NextTurns(1);
        // Only the 3 carbon left are taken, not the full 10, and the tile stops at 0.
        Assert.Equal(23, GameLogic.instance.gameStats.collectedCHD);
        Assert.Equal(0, honey.TileContentCarbon);
    }

    [Fact]
    public void AMaterialTileCalledHomeCanBeHarvestedAgainUntilCleaned()
    {
        Play p = new Play(2).Start().Do("click ToMap", "key f10", "tile 17 8", "click ExploreWorkers", "tile 13 8", "click ExploreSoldiers", "click NextTurn");
        p.Do("tile 17 8", "click HarvestMinus10", "click MapSendWorkerButton", "click NextTurn");
        Assert.Equal("11/20", p.Text("Material"));
        p.Do("tile 17 8", "click SendHome", "click NextTurn", "tile 17 8");
        Assert.Equal("1", p.Text("HarvestTurns"));
        p.Do("click HarvestPlus10", "click HarvestPlus10");
        Assert.Equal("20", p.Text("HarvestAmount"));
        p.Do("click MapSendWorkerButton", "tile 13 8");
        // After this send no workers are left for a second tile.
        Assert.Contains("[MapSendWorkerButton: Not /  enough Workers (locked)]", p.Screen);

        p.Do("click HarvestCancel", "click NextTurn");
        // HarvestCancel closes the second popup. After one more turn the rest of the material is
        // home and the tile is cleaned.
        Assert.Equal("20/20", p.Text("Material"));
        Assert.Equal("20/30", p.Text("Workers"));
        Assert.Contains("Area cleaned", Line(p, "17 8"));
    }

    [Fact]
    public void AWonFightIsSettledOnTheTileAndTheSurvivorsComeHome()
    {
        Play p = new Play(1).Start().Do("click ToMap", "key f10", "key f10", "key f10", "tile 16 8", "click ExploreSoldiers", "click NextTurn", "tile 16 8");
        Assert.Equal("Chance of winning:", p.Text("ChanceOfWin"));
        Assert.Equal("5", p.Text("FightAmount"));
        // The fight amount starts at 5 and cannot go lower. Each FightPlus adds 5, so three give
        // 20.
        Assert.Contains("[FightMinus: -5 (locked)]", p.Screen);
        p.Do("click FightPlus", "click FightPlus", "click FightPlus");
        Assert.Equal("20", p.Text("FightAmount"));
        Assert.Equal("Likely Victory", p.Text("FightChance"));
        p.Do("click MapSendSoldiersButton", "tile 16 8");
        // A tile with soldiers still on it opens no popup.
        Assert.Equal("Come back later", p.Text("ErrorOther"));

        p.Do("click NextTurn");
        Assert.EndsWith("[soldiers] [fight]", Line(p, "16 8"));
        p.Do("tile 16 8");
        Assert.Equal("Victory! / 8 Soldiers died / Gained 75 Proteins", p.Text("LiveFightResult"));
        Assert.Equal("95/150", p.Text("Protein"));
        Assert.Equal(1, GameLogic.instance.gameStats.wonBattles);
        p.Do("click LiveFightClose", "tile 16 8");
        // The result is shown once. Opening the tile again only says the fight is over.
        Assert.StartsWith("The fight is over.", p.Text("LiveFightResult"));
        p.Do("click LiveFightClose", "click NextTurn");
        Assert.Equal("22/22", p.Text("Soldiers"));
        Assert.Contains("Area cleaned", Line(p, "16 8"));
    }

    [Fact]
    public void ALostFightCostsEverySoldierAndTheEnemyComesBack()
    {
        Play p = new Play(1).Start().Do("click ToMap", "key f10", "tile 17 8", "click ExploreSoldiers", "click NextTurn", "tile 17 8");
        Assert.Equal("Sure Defeat", p.Text("FightChance"));
        p.Do("click MapSendSoldiersButton", "click NextTurn", "tile 17 8");
        Assert.Equal("Defeat! / 5 Soldiers died", p.Text("LiveFightResult"));
        p.Do("click LiveFightClose", "click NextTurn");
        // All 5 soldiers sent died. The tile shows its enemy again and still opens the fight
        // popup.
        Assert.Equal("5/5", p.Text("Soldiers"));
        Assert.Equal(5, GameLogic.instance.DeadSoldierAnts);
        Assert.Equal("tile 17 8 (grass3): Mantis!", Line(p, "17 8"));
        p.Do("tile 17 8");
        Assert.True(p.Shows("FightPopup"));
    }

    [Fact]
    public void CapturedLiceGoToTheNestAndTheAreaIsCleaned()
    {
        Play p = new Play(1).Start();
        Tile lice = p.Tile("16 8");
        // Clears every other content so that the tile holds only lice.
        lice.TileContentCarbon = lice.TileContentProt = lice.TileContentMaterial = 0;
        lice.TileHasEnemy = false;
        lice.TileHasLice = true;
        lice.TileContentName = lice.TileContentNameOriginal = "Lice";
        lice.EnemyDifficulty = 100;
        lice.EnemyCount = 3;
        p.Do("click ToMap", "key f10", "key f10", "key f10", "tile 16 8", "click ExploreSoldiers", "click NextTurn", "tile 16 8");
        // For lice the popup speaks of capture instead of winning.
        Assert.Equal("Chance of capture", p.Text("ChanceOfWin"));
        p.Do("click FightPlus", "click FightPlus", "click FightPlus", "click MapSendSoldiersButton", "click NextTurn", "tile 16 8");
        Assert.StartsWith("Victory!", p.Text("LiveFightResult"));
        // The number captured equals the tile's EnemyCount.
        Assert.EndsWith("Captured 3 Lice", p.Text("LiveFightResult"));
        Assert.Equal("3", p.Text("Lice"));
        p.Do("click LiveFightClose", "click NextTurn");
        Assert.Contains("Area cleaned", Line(p, "16 8"));
        Assert.Equal(0, lice.SoldiersOnTile);
    }

    [Fact]
    public void ScoutingChancesMatchWhatEachBiomeHolds()
    {
        // A fixed seed keeps the 1000 draws per biome the same on every run.
        UnityEngine.Random.InitState(1);
        foreach (string biome in new[] { "forest", "forest2", "forest3", "grass", "grass2", "grass3", "mountain", "house2wgrain", "housewgrain", "field", "Empty" })
        {
            // Carbon, protein, material, lice, mushroom, enemy, as in expectedContent.
            int[] rolled = new int[6];
            int[] expected = null;
            for (int i = 0; i < 1000; i++)
            {
                TileContent c = new TileContent(biome, 0, TileState.None);
                expected = c.expectedContent;
                // Each tile is counted once, under its first flag in the order enemy, mushroom,
                // lice, material, protein, carbon. A tile with none of them is not counted.
                int kind = c.tileHasEnemy ? 5 : c.tileHasMushroom ? 4 : c.tileHasLice ? 3 : c.tileContentMaterial > 0 ? 2 : c.tileContentProt > 0 ? 1 : c.tileContentCarbon > 0 ? 0 : -1;
                if (kind >= 0)
                {
                    rolled[kind]++;
                }
            }
            for (int k = 0; k < 6; k++)
            {
                // rolled[k] / 10 is the share in whole percent. It must be within 5 points of the
                // expected percent.
                Assert.InRange(rolled[k] / 10, expected[k] - 5, expected[k] + 5);
            }
        }
    }

    [Fact]
    public void ScoutsFromTheNestMarkTheNearestFogTile()
    {
        Play p = new Play(1).Start().Do("click ToMap", "tile 15 8");
        Assert.Equal("5", p.Text("ScoutAmount"));
        // Accuracy is 10% per scout: 5 scouts give 50%, 10 give 100%, and 10 is the most.
        Assert.Equal("50%", p.Text("ScoutAccuracy"));
        p.Do("click ScoutPlus", "click ScoutPlus", "click ScoutPlus", "click ScoutPlus", "click ScoutPlus");
        Assert.Equal("100%", p.Text("ScoutAccuracy"));
        Assert.Contains("[ScoutPlus: +1 (locked)]", p.Screen);
        p.Do("click ScoutMinus", "click MapSendWorkerButton");
        // One ScoutMinus leaves 9 scouts, so 20 - 9 = 11 workers stay home.
        Assert.Equal("11/30", p.Text("Workers"));
        Assert.DoesNotContain("(fog, scouted)", p.Screen);

        p.Do("click NextTurn");
        Assert.Equal("20/30", p.Text("Workers"));
        Assert.Single(p.Screen.Split('\n'), l => l.EndsWith("(fog, scouted)"));
    }

    [Fact]
    public void ScoutingTakesOneToTenWorkersAndEachScoutMarksAnotherTile()
    {
        Play p = new Play(1).Start().Do("click ToMap");
        GameLogic.instance.WorkerAnts = 0;
        p.Do("tile 15 8");
        // With no workers, nothing can be sent.
        Assert.Contains("[MapSendWorkerButton: Not /  enough Workers (locked)]", p.Screen);
        p.Do("click ScoutCancel");
        GameLogic.instance.WorkerAnts = 2;
        p.Do("tile 15 8");
        // The default amount is cut to the 2 workers there are, and the lowest amount is 1, which
        // gives 10%.
        Assert.Equal("2", p.Text("ScoutAmount"));
        Assert.Contains("[ScoutPlus: +1 (locked)]", p.Screen);
        p.Do("click ScoutMinus");
        Assert.Equal("10%", p.Text("ScoutAccuracy"));
        Assert.Contains("[ScoutMinus: -1 (locked)]", p.Screen);
        p.Do("click MapSendWorkerButton", "click NextTurn", "tile 15 8", "click MapSendWorkerButton", "click NextTurn");
        // Each of the two sends marks a different fog tile.
        Assert.Equal(2, p.Screen.Split('\n').Count(l => l.EndsWith("(fog, scouted)")));
    }
}
