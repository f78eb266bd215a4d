/*
 * Plays fights and diplomacy with rival colonies on the map through Play. Game gives the player a
 * fixed number of soldiers, Site reveals the first rival harvest tile, and OpenNest and AttackNest
 * reveal the first rival's nest and click it, with AttackNest also sending an attack. Tests often
 * set soldierStrength to 1000 so that fights are won, and check that soldiers sent out return or
 * die, keeping alive plus dead equal to the number given at the start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RivalTests
{
    // A new game with rival colonies; the player gets soldiers and the map is shown.
    static Play Game(int seed, int soldiers)
    {
        Play play = new Play(seed).Start();
        // Sets the cap and the count together, so the soldiers fit within their limit.
        GameLogic.instance.SoldierMax = GameLogic.instance.SoldierAnts = soldiers;
        return play;
    }

    // The first rival harvest site, revealed as exploring would.
    static Tile Site()
    {
        // Takes the first tile in cell order that a rival is harvesting.
        Tile site = GridBuilder.instance.cellList.Select(c => c.GetComponent<Tile>()).First(t => t.AIHarvest);
        site.DiscoverTile(1);
        return site;
    }

    // The first rival's nest, explored and opened from the map.
    static Tile OpenNest(Play play)
    {
        Tile nest = AIController.instance.ActiveAIs[0].aiNest.GetComponent<Tile>();
        nest.DiscoverTile(1);
        // ToMap is clicked only when it is shown; in the map view it is not.
        if (play.Shows("ToMap"))
        {
            play.Do("click ToMap");
        }
        play.Click(nest);
        return nest;
    }

    // The first rival's nest, explored, then attacked with 5 + 5 x plus soldiers; the turn ends.
    static Tile AttackNest(Play play, int plus)
    {
        Tile nest = OpenNest(play);
        play.Do("click NestAttack");
        // The attack sends 5 soldiers, plus 5 for each click.
        for (int i = 0; i < plus; i++)
        {
            play.Do("click NestKillPlus");
        }
        play.Do("click NestKillSend").NextTurns(1);
        return nest;
    }

    [Fact]
    public void RivalColoniesAreSetOnTheSliderAndHarvestEachTurn()
    {
        Play play = new Play(2).Do("slide StartAI 3").Start();
        Assert.Equal(3, AIController.instance.ActiveAIs.Count);
        // Each new rival's nest tile starts hidden as AINest.
        Assert.All(AIController.instance.ActiveAIs, ai => Assert.Equal(TileState.AINest, ai.aiNest.GetComponent<Tile>().tileState));

        play.NextTurns(2);
        foreach (AI ai in AIController.instance.ActiveAIs)
        {
            Assert.Contains(GridBuilder.instance.cellList, c => c.GetComponent<Tile>().AiID == ai.id && c.GetComponent<Tile>().AIHarvest);
            // After two turns every rival has a harvest tile and collects carbon each turn.
            Assert.True(ai.PerturnCHDCollector > 0);
        }
    }

    [Fact]
    public void StarvingColonyDiesAndDroneChamberFoundsAColony()
    {
        Play play = new Play(1).Start();
        AI starving = AIController.instance.ActiveAIs[0], founder = AIController.instance.ActiveAIs[1];
        Tile nest = starving.aiNest.GetComponent<Tile>();
        // A rival with no CHD and 4 workers dies on the next turn, and its nest tile becomes
        // forbidden.
        starving.CHD = 0;
        starving.TotalWorkers = starving.WorkerAnts = 4;
        founder.droneChamberIsActive = true;

        play.NextTurns(1);
        Assert.DoesNotContain(starving, AIController.instance.ActiveAIs);
        Assert.Equal(TileState.Forbidden, nest.tileState);

        // The player is kept fed while the rival's drones take their chance.
        for (int i = 0; i < 40 && AIController.instance.ActiveAIs.Count < 2; i++)
        {
            GameLogic.instance.FoodCarbon = 100;
            play.NextTurns(1);
        }
        AI drones = AIController.instance.ActiveAIs.Last();
        Assert.NotSame(founder, drones);
        // The new colony has the founder's ant type.
        Assert.Equal(founder.AntType, drones.AntType);
        Assert.Equal(TileState.AINest, drones.aiNest.GetComponent<Tile>().tileState);

        // Colonies founded in the same turn all join.
        int count = AIController.instance.ActiveAIs.Count;
        AIController.instance.AddDroneAI(true);
        AIController.instance.AddDroneAI(false, AntRole.AIHoney);
        play.NextTurns(1);
        // Both colonies added in one turn join the active list.
        Assert.Equal(count + 2, AIController.instance.ActiveAIs.Count);
    }

    [Fact]
    public void AttackedRivalSiteIsSettledAndTheSurvivorsComeHome()
    {
        Play play = Game(1, 40).NextTurns(1);
        GameLogic.instance.soldierStrength = 1000;
        Tile site = Site();
        AI ai = AIController.instance.GetAIColony(site.AiID);
        int rivalWorkers = ai.TotalWorkers;
        // Plus, plus, minus changes the base of 5 to 10.
        play.Do("click ToMap").Click(site).Do("click AIAttack", "click AIKillPlus", "click AIKillPlus", "click AIKillMinus");
        Assert.Equal("10", play.Text("AIKillAmount"));
        float odds = MapLogic.instance.linkToAIFightPopup.attack_outcome.value;
        play.Do("click AIKillSend");
        // The tile keeps the odds shown on the slider, in percent.
        Assert.True(odds > 0.9f);
        // The tile stores the odds as a whole percent, truncated.
        Assert.Equal((int)(odds * 100), site.ChanceOfWinning);
        play.NextTurns(1);
        // The 10 soldiers sent leave 30 at home.
        Assert.Equal(30, GameLogic.instance.SoldierAnts);
        Assert.Contains("[fight]", play.Screen);

        play.Click(site);
        Assert.StartsWith("Victory! / ", play.Text("LiveFightResult"));
        int dead = GameLogic.instance.DeadSoldierAnts;
        Assert.True(ai.TotalWorkers < rivalWorkers);
        play.Do("click LiveFightClose").NextTurns(1);
        // The survivors come home the next turn, so soldiers equal 40 minus the dead.
        Assert.Equal(40 - dead, GameLogic.instance.SoldierAnts);
        Assert.Equal(TileState.HasFood, site.tileState);
        // The won site holds food and is no longer harvested by the rival.
        Assert.False(site.AIHarvest);
    }

    [Fact]
    public void ScareAndCaptureOfRivalSites()
    {
        Play play = Game(3, 30).NextTurns(1);
        Tile site = Site();
        AI ai = AIController.instance.GetAIColony(site.AiID);
        int idle = ai.WorkerAnts, onSite = site.AIWorkersOnTile;
        play.Do("click ToMap").Click(site).Do("click AIScare");
        // The scare needs one soldier per 5 rival workers on the site, rounded down: 12 workers
        // need 2.
        Assert.Equal((onSite / 5).ToString(), play.Text("ScareSoldiers"));
        play.Do("click ScareSend").NextTurns(1);
        Assert.Equal(30, GameLogic.instance.SoldierAnts);
        Assert.Equal(TileState.HasFood, site.tileState);
        // After the scare the soldiers are home, and the site is freed with no owner.
        Assert.True(site.Liberated && site.AiID == 0);
        // The scared workers return to the rival as idle workers.
        Assert.True(ai.WorkerAnts >= idle + onSite - ai.TotalWorkers);

        play.NextTurns(1);
        Tile other = Site();
        int workers = GameLogic.instance.WorkerAnts;
        GameLogic.instance.WorkerAnts = 0;
        play.Click(other).Do("click AICapture");
        // With no workers the capture cannot be sent.
        Assert.Contains("[CaptureSend: Not enough Workers (locked)]", play.Screen);
        GameLogic.instance.WorkerAnts = workers;
        play.Do("click CaptureBack", "click AICapture", "click CaptureSend");
        Assert.Equal(TileState.Capturing, other.tileState);
        play.NextTurns(1);
        // The capture ends as either captured or failed, and both are accepted.
        Assert.Matches("captured|Failed", GameHost.Plain(other.transform.Find("TileText").GetComponent<TextMesh>().text));
        play.NextTurns(1);
        // Every soldier from the capture is home or dead.
        Assert.Equal(30, GameLogic.instance.SoldierAnts + GameLogic.instance.DeadSoldierAnts);

        // A site whose colony is gone can still be attacked.
        Tile orphan = Site();
        AIController.instance.ActiveAIs.Remove(AIController.instance.GetAIColony(orphan.AiID));
        int soldiers = GameLogic.instance.SoldierAnts;
        play.Click(orphan).Do("click AIAttack", "click AIKillSend");
        // The attack still sends its 5 soldiers when the site's colony is gone.
        Assert.Equal(5, orphan.SoldiersOnTile);
        Assert.Equal(soldiers - 5, GameLogic.instance.SoldierAnts);
    }

    [Fact]
    public void RivalNestIsBeatenThenEnslavedAndPaysAFifthOfEachHarvest()
    {
        Play play = Game(5, 60).NextTurns(1);
        GameLogic.instance.soldierStrength = 1000;
        AI ai = AIController.instance.ActiveAIs[0];
        // Keeps only the first three rival rooms, so the nest grid checked below holds just those.
        ai.roomList.RemoveRange(3, ai.roomList.Count - 3);
        Tile nest = OpenNest(play);
        // The screen's first line is the title, with its frame of '=' and spaces trimmed.
        Assert.Equal("Rival nest", play.Screen.Split('\n')[0].Trim('=', ' '));
        // The soldier room 6 4 lies left of the food storage 7 4, which lies above the queen.
        Assert.Equal(new[] { false, true, false, false }, Play.Nav(AIBuildGrid.instance, "6 4").availableRoutes);
        Assert.Equal(new[] { false, false, true, true }, Play.Nav(AIBuildGrid.instance, "7 4").availableRoutes);
        Assert.Equal(ai.AiName + " Ant Colony", play.Text("NestName"));
        Assert.Equal(ai.TotalSoldiers + "/" + ai.soldierAntsMax, play.Text("NestSoldiers"));
        // The queen chamber appears after the rival nest part of the screen.
        Assert.Contains("que", play.Screen.Substring(play.Screen.IndexOf("rival nest")));
        // Enslave stays locked until the nest is beaten.
        Assert.Contains("[NestEnslave: Enslave (locked)]", play.Screen);
        play.Do("click NestBack");

        // Seven extra clicks send 5 + 35 = 40 soldiers.
        AttackNest(play, 7);
        play.Click(nest);
        Assert.StartsWith("Victory!", play.Text("LiveFightResult"));
        // Victory leaves the nest without soldiers, and the turn counter reads 3.
        Assert.Equal("0/" + ai.soldierAntsMax, play.Text("NestSoldiers"));
        Assert.Equal("3", play.Text("NestTurnCounter"));
        play.Do("click LiveFightClose", "click NestEnslave", "click EnslaveConfirm", "click NestBack");
        Assert.Contains("tile " + nest.name + " (AINest): Ant Colony / enslaved", play.Screen);

        // This turn's harvest: a unit per worker on each of the colony's carbon sites.
        int harvest = GridBuilder.instance.cellList.Select(c => c.GetComponent<Tile>())
            .Where(t => t.AiID == ai.id && t.AIHarvest && t.TileContentCarbon > 0).Sum(t => System.Math.Min(t.TileContentCarbon, t.AIWorkersOnTile));
        play.NextTurns(1);
        // The enslaved colony pays a fifth of that harvest, in integer division: 23 pays 4.
        Assert.Equal(harvest / 5, ai.PerTurnCHDIncome);
        // One enslaved turn leaves the timer at 11.
        Assert.Equal(11, ai.EnslavedTimer);
        play.Click(nest);
        Assert.Equal((harvest / 5).ToString(), play.Text("NestCHDIncome"));

        // New chambers grow on any free side: the corner cell 0 0 has two.
        Assert.Equal(2, Enumerable.Range(0, 40).Select(i => AIBuildGrid.instance.GetRandomNeighbor("0 0")).Distinct().Count());
    }

    [Fact]
    public void WonNestGivesFoodOnceASecondAttackKeepsTheSurvivorsAndDestroyReturnsThemOnce()
    {
        Play play = Game(5, 60).NextTurns(1);
        GameLogic.instance.soldierStrength = 1000;
        Tile nest = AttackNest(play, 7);
        play.Click(nest).Do("click LiveFightClose");
        int dead = GameLogic.instance.DeadSoldierAnts, carbon = GameLogic.instance.FoodCarbon;
        AI ai = AIController.instance.FindAIByTile(nest.name);
        int rivalCarbon = ai.CHD;

        play.Do("click NestTakeFood", "click TakeFoodConfirm");
        // Taking food gives half the rival's CHD, rounded down: 45 gives 22.
        Assert.Equal(carbon + rivalCarbon / 2, GameLogic.instance.FoodCarbon);
        Assert.Equal("The fight is over. / Your soldiers come home next turn.", play.Text("LiveFightResult"));
        // Taking food costs no soldiers.
        Assert.Equal(dead, GameLogic.instance.DeadSoldierAnts);
        Assert.Contains("[NestAttack: Attack]", play.Screen);

        // The second attack joins the survivors on the tile and is fought the next turn.
        int survivors = nest.SoldiersOnTile;
        play.Do("click LiveFightClose", "click NestAttack", "click NestKillSend").NextTurns(1);
        // The 5 new soldiers join the survivors already on the tile.
        Assert.Equal(survivors + 5, nest.SoldiersOnTile);
        play.Click(nest);
        Assert.StartsWith("Victory!", play.Text("LiveFightResult"));
        play.Do("click LiveFightClose");
        play.Do("click NestDestroy", "click DestroyConfirm");
        // Destroying the nest keeps all 60 soldiers counted as alive or dead.
        Assert.Equal(60, GameLogic.instance.SoldierAnts + GameLogic.instance.DeadSoldierAnts);
        Assert.DoesNotContain(ai, AIController.instance.ActiveAIs);
        Assert.False(play.Shows("NestDestroyPanel"));
        Assert.Contains("[NestTakeFood: Take food (locked)]", play.Screen);
        Assert.Contains("[NestEnslave: Enslave (locked)]", play.Screen);
        play.Do("click NestBack").NextTurns(1);
        // The total is still 60 a turn later, so the survivors are not returned twice.
        Assert.Equal(60, GameLogic.instance.SoldierAnts + GameLogic.instance.DeadSoldierAnts);
        Assert.Equal(TileState.AINestDestroyed, nest.tileState);
        // The destroyed nest stays on the map, marked as destroyed.
        Assert.Contains("tile " + nest.name + " (AINestDestroyed): Ant Colony / destroyed", play.Screen);
    }

    [Fact]
    public void NestAttackNeedsFiveSoldiersAndALostFightKillsThemAll()
    {
        Play play = Game(2, 4);
        Tile nest = OpenNest(play);
        play.Do("click NestAttack");
        Assert.Contains("[NestKillSend: Not enough Soldiers (locked)]", play.Screen);
        // With 4 soldiers both sending and adding more are locked.
        Assert.Contains("[NestKillPlus: +5 (locked)]", play.Screen);
        play.Do("click NestKillBack", "click NestBack");

        GameLogic.instance.SoldierAnts = 5;
        AIController.instance.ActiveAIs[0].TotalSoldiers = 30;
        AttackNest(play, 0);
        play.Click(nest);
        // 5 soldiers against 30 defenders lose, and all 5 die.
        Assert.Equal("Defeat! / 5 Soldiers died", play.Text("LiveFightResult"));
        // The nest's ant sprite is hidden after the lost fight.
        Assert.False(nest.antsprite.enabled);
        Assert.Contains("[NestEnslave: Enslave (locked)]", play.Screen);
        play.Do("click NestBack");
        Assert.False(play.Shows("LiveFightPopup"));
        play.NextTurns(1);
        Assert.Equal(0, GameLogic.instance.SoldierAnts);
        // After the next turn the 5 dead are counted and none return home.
        Assert.Equal(5, GameLogic.instance.DeadSoldierAnts);
    }
}
