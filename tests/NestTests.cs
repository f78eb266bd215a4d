/*
 * Plays nest scenarios through Play and checks resources, labels and buttons on the rendered
 * screen. Most tests begin with WithMaterial, which raises the construction material and its cap,
 * and then issue build, egg, hatch and maintenance commands, with NextTurns passing the turns.
 * Error reads the popup that a refused click shows, so expected errors are compared as plain
 * strings. Values on GameLogic are set directly between commands to reach edge cases such as too
 * little food or full worker space.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The nest: eggs, hatching, drone release, maintenance, building rooms and the room overlays.
public class NestTests
{
    /// <summary>
    /// Short access to the GameLogic singleton that each Play recreates.
    /// </summary>
    static GameLogic G { get { return GameLogic.instance; } }

    // Waits until any earlier error popup has closed, clicks and returns the error shown.
    static string Error(Play p, string command)
    {
        p.Do("wait 2", command);
        // Returns the resource error if one is shown, otherwise the other error, and null when
        // neither popup is active, because Text returns null for a missing label.
        return p.Text("ErrorResource") ?? p.Text("ErrorOther");
    }

    static Play WithMaterial(int seed, int material)
    {
        Play p = new Play(seed).Start();
        // The cap is set before the stock, so the stock never sits above its limit.
        G.ConstructionMaterialMax = material;
        G.ConstructionMaterial = material;
        return p;
    }

    [Fact]
    public void LaidEggsShowAsSpritesAndBecomeLarvaAfterTwoTurns()
    {
        Play p = new Play().Start().Do("click LayEggs", "click LayEggs");
        Assert.Equal("2", p.Text("Eggs"));
        // At 4 protein per egg, two eggs take the stock from 20 down to 12.
        Assert.Equal("12/150", p.Text("Protein"));
        // One egg sprite is shown per egg, so a third sprite stays hidden.
        Assert.True(p.Shows("Egg1") && p.Shows("Egg2") && !p.Shows("Egg3"));
        p.NextTurns(1);
        Assert.Equal("0", p.Text("Larva"));
        p.NextTurns(1);
        // Eggs become larva on the second turn and not the first, and their sprites go away.
        Assert.Equal("2", p.Text("Larva"));
        Assert.Equal("0", p.Text("Eggs"));
        Assert.False(p.Shows("Egg1"));
        Assert.Contains("[HatchWorker: Hatch Worker]", p.Screen);
    }

    [Fact]
    public void EggsCostFourProteinOrTwoWithANursery()
    {
        Play p = WithMaterial(1, 20);
        G.FoodProtein = 3;
        // With 3 protein, below the 4 an egg costs, the egg is refused and none is laid.
        Assert.Equal("Proteins", Error(p, "click LayEggs"));
        Assert.Equal("0", p.Text("Eggs"));
        G.FoodProtein = 100;
        // A nursery built at 5 4 is finished two turns later and appears as nur on the grid.
        p.Do("click Build", "cell 5 4", "click BuildNursery", "click BuildDone").NextTurns(2);
        Assert.Contains(" nur ", p.Screen);
        int protein = G.FoodProtein;
        p.Do("click LayEggs");
        // With the nursery, an egg costs 2 protein.
        Assert.Equal(protein - 2, G.FoodProtein);
    }

    [Fact]
    public void ANewRoomsAntRoutesLeaveOnTheSideOfItsPath()
    {
        Play p = WithMaterial(1, 20);
        p.Do("click Build", "cell 5 4", "click BuildWorkerRoom", "click BuildDone").NextTurns(2);
        NavPointManager room = Play.Nav(BuildingGridLogic.buildGridLogic, "5 4"), storage = Play.Nav(BuildingGridLogic.buildGridLogic, "6 4");
        // The new room at 5 4 has only its second route open, toward the storage room at 6 4,
        // which opens its third and fourth routes.
        Assert.Equal(new[] { false, true, false, false }, room.availableRoutes);
        Assert.Equal(new[] { false, false, true, true }, storage.availableRoutes);
        // The new room's exit route leads next to the storage room.
        Assert.Same(storage, room.CreateExitRoute().nextBase);
    }

    [Fact]
    public void LarvaHatchIntoWorkersSoldiersAndDronesOnceTheirBarracksStand()
    {
        // 60 material pays for both barracks; the drone barracks alone needs 40.
        Play p = WithMaterial(1, 60);
        G.WorkerAnts = 25;
        G.FoodProtein = 150;
        Assert.DoesNotContain("HatchSoldier", p.Screen);
        p.Do("click LayEggs", "click LayEggs", "click LayEggs", "click Build", "cell 5 4", "click BuildSoldierBarracks", "cell 5 3", "click BuildDroneBarracks", "click BuildDone");
        p.NextTurns(3);
        Assert.Contains("[HatchSoldier: Hatch Soldier]", p.Screen);
        Assert.Contains("[ReleaseDrones: Release Drones]", p.Screen);
        int protein = G.FoodProtein, carbon = G.FoodCarbon, workers = G.WorkerAnts;
        // Hatches one larva of each kind from the three eggs laid before building.
        p.Do("click HatchWorker", "click HatchSoldier", "click HatchDrone");
        Assert.Equal(workers + 1, G.WorkerAnts);
        Assert.Equal("1/30", p.Text("Soldiers"));
        Assert.Equal("1", p.Text("Drones"));
        // A worker costs 4 protein, a soldier 5 and a drone 15; the drone also costs 15 carbon.
        Assert.Equal(protein - 4 - 5 - 15, G.FoodProtein);
        Assert.Equal(carbon - 15, G.FoodCarbon);
        Assert.Equal("0", p.Text("Larva"));
        // All three larva are used, so the hatch buttons lock.
        Assert.Contains("[HatchWorker: Hatch Worker (locked)]", p.Screen);
    }

    [Fact]
    public void HatchErrorsFollowTheCodesOrder()
    {
        Play p = WithMaterial(1, 60);
        p.Do("click LayEggs", "click Build", "cell 5 4", "click BuildDroneBarracks", "click BuildDone").NextTurns(2);
        Assert.Contains("[HatchDrone: Hatch Drone]", p.Screen);
        G.FoodProtein = 3;
        // The errors show the order of the checks: protein first, then carbon (a drone with 15
        // protein but 14 carbon), then worker space.
        Assert.Equal("Proteins", Error(p, "click HatchWorker"));
        G.FoodProtein = 14;
        Assert.Equal("Proteins", Error(p, "click HatchDrone"));
        G.FoodProtein = 15;
        G.FoodCarbon = 14;
        Assert.Equal("Carbohydrate", Error(p, "click HatchDrone"));
        G.WorkerAnts = G.WorkerMax;
        Assert.Equal("space", Error(p, "click HatchWorker"));
        // Failed hatches use up no larva.
        Assert.Equal("1", p.Text("Larva"));
        // With no larva the hatch buttons are locked.
        G.Larva = 0;
        // show re-renders the screen after the larva count was set directly.
        p.Do("show");
        Assert.Contains("[HatchWorker: Hatch Worker (locked)]", p.Screen);
        Assert.Contains("[HatchDrone: Hatch Drone (locked)]", p.Screen);
    }

    [Fact]
    public void ReleasedDronesLeaveInFourStagesAndFoundANewColony()
    {
        Play p = WithMaterial(3, 60);
        p.Do("click Build", "cell 5 4", "click BuildDroneBarracks", "click BuildDone").NextTurns(2);
        G.FoodProtein = 150;
        G.FoodCarbon = 150;
        int colonies = AIController.instance.ActiveAIs.Count;
        // Each F9 key adds 10 drones, so two presses give the 20 that are released.
        p.Do("key f9", "key f9", "click ReleaseDrones");
        Assert.Equal("20", p.Text("Drones"));
        Assert.Contains("[ReleaseDrones: Drones leaving... (locked)]", p.Screen);
        p.NextTurns(1);
        // Each turn advances the release by one stage, from 1 of 4 to 4 of 4.
        Assert.Equal("Drone stage 1/4: 20 Drones are preparing for flight", p.Text("EventText"));
        Assert.Equal(20, DronesTop.instance.activeDrones.Count);
        p.NextTurns(1);
        Assert.StartsWith("Drone stage 2/4: ", p.Text("EventText"));
        p.NextTurns(1);
        Assert.EndsWith("Drones are trying to find a mate", p.Text("EventText"));
        GameObject drone = DronesTop.instance.activeDrones[0];
        Vector3 start = drone.transform.position;
        p.Do("wait 1");
        Assert.Equal("FlyingDrone(Clone)", drone.name);
        // During stage 3 the flying drones move on screen in real time.
        Assert.NotEqual(start, drone.transform.position);
        p.NextTurns(1);
        Assert.Equal("Drone stage 4/4: Your drones survived and started a new nest", p.Text("EventText"));
        Assert.True(p.Shows("WinScreen"));
        Assert.Equal("0", p.Text("Drones"));
        Assert.Empty(DronesTop.instance.activeDrones);
        // A successful release adds one rival colony, marked as a drone colony, and shows the win
        // screen.
        Assert.Equal(colonies + 1, AIController.instance.ActiveAIs.Count);
        Assert.True(AIController.instance.ActiveAIs.Last().isDroneColony);
        Assert.Contains("[ReleaseDrones: Release Drones]", p.Do("click WinContinue").Screen);
    }

    [Fact]
    public void DroneReleaseFailsWithoutDronesWhenTheyStarveAndInWinter()
    {
        Play p = WithMaterial(1, 60);
        p.Do("click Build", "cell 5 4", "click BuildDroneBarracks", "click BuildDone").NextTurns(2);
        // Releasing with no drones fails with the Drones error.
        Assert.Equal("Drones", Error(p, "click ReleaseDrones"));
        p.Do("key f9", "click ReleaseDrones");
        G.FoodProtein = 0;
        p.NextTurns(1);
        // With no protein the released drones starve over two turns, and the release button
        // unlocks again.
        Assert.Equal("Your Drones are starving", p.Text("EventText"));
        p.NextTurns(1);
        Assert.Equal("All Drones died", p.Text("EventText"));
        Assert.Contains("[ReleaseDrones: Release Drones]", p.Screen);
        p.NextTurns(4);
        // The turn count reaches 8: two turns of building, two of the starving release and four
        // more.
        Assert.Equal(8, G.turn);
        G.FoodProtein = G.FoodCarbon = 150;
        p.Do("key f9", "click ReleaseDrones").NextTurns(3);
        // A release started at turn 8 ends on the third turn with the drones frozen, no win and no
        // release in progress.
        Assert.Equal("All Drones froze to death", p.Text("EventText"));
        Assert.False(p.Shows("WinScreen"));
        Assert.False(G.dronesLeaving);
    }

    [Fact]
    public void MaintenanceCrewsRepairClearBodiesAndExpandEachTurn()
    {
        Play p = new Play(2).Start();
        G.NestHealth = 90;
        G.DeadWorkerAnts = 6;
        // Three crews are started, and each takes 5 of the 20 workers.
        p.Do("click Maintenance", "click Repair", "click RemoveBodies", "click Expand");
        Assert.Contains("[Repair: Working]", p.Screen);
        // Hibernate stays locked while the crews are at work.
        Assert.Contains("[Hibernate: Hibernate (locked)]", p.Screen);
        Assert.Equal("5/24", p.Text("Workers"));
        p.Do("click MaintenanceClose").NextTurns(1);
        // One turn of crews repairs 3 health, clears 4 bodies, raises the worker cap from 24 to 29
        // and the material to 10 of 21.
        Assert.Equal("93", p.Text("NestHealth"));
        Assert.Equal("2", p.Text("DeadAnts"));
        Assert.Equal("5/29", p.Text("Workers"));
        Assert.Equal("10/21", p.Text("Material"));
        // The queen eats 1 and the 5 workers at home and the 15 out eat 0.35 each.
        Assert.Equal("92/153", p.Text("CHD"));
        p.Do("click Maintenance", "click Expand");
        // Clicking Expand again ends that crew and its 5 workers come home.
        Assert.Equal("10/29", p.Text("Workers"));
        Assert.Contains("[Expand: Send]", p.Screen);
    }

    [Fact]
    public void CrewsNeedFiveWorkersComeHomeWhenFoodRunsShortAndHibernationJumpsToJanuary()
    {
        Play p = new Play(1).Start();
        G.WorkerAnts = 4;
        p.Do("click Maintenance");
        // A crew needs 5 workers, so 4 are refused.
        Assert.Equal("Workers", Error(p, "click Repair"));
        G.WorkerAnts = 20;
        p.Do("click Repair", "click MaintenanceClose");
        G.FoodCarbon = 7;
        p.NextTurns(1);
        // With only 7 carbon left, the repair crew is called home after one turn.
        Assert.False(G.NM_repair);
        Assert.Equal("17/27", p.Text("Workers"));
        G.FoodCarbon = 150;
        G.FoodProtein = 150;
        p.NextTurns(8);
        // Hibernation is picked after 8 more turns, and an egg is laid before the turn ends.
        p.Do("click Maintenance", "click Hibernate", "click MaintenanceClose", "click LayEggs");
        Assert.Contains("[NextTurn: Hibernate]", p.Screen);
        p.NextTurns(1);
        // Hibernation jumps to turn 0 of the next year, and the egg laid before it is still an
        // egg.
        Assert.Equal(0, G.turn);
        Assert.Equal(1, G.YearCounter);
        Assert.Equal("Info: Hibernation ended", p.Text("EventText"));
        Assert.Equal("1", p.Text("Eggs"));
        Assert.Contains("[NextTurn: Next Turn]", p.Screen);
    }

    [Fact]
    public void ARoomIsBuiltOnAFreeCellCountsDownAndUnlocksItsButton()
    {
        Play p = WithMaterial(1, 40);
        p.Do("cell 5 4");
        // Clicking a cell outside build mode opens no build panel.
        Assert.False(p.Shows("BuildPanel"));
        p.Do("click Build", "cell 5 4", "click BuildSoldierBarracks", "cell 6 2", "click BuildFoodStorage");
        // Each room under construction holds 10 workers, so two rooms take all 20.
        Assert.Equal("0/30", p.Text("Workers"));
        // The grid shows each room's turns left: 2 for the barracks and 3 for the food storage.
        Assert.Contains("[2]  foo ", p.Screen);
        Assert.Contains(" [3] ", p.Screen);
        p.Do("click BuildDone");
        Assert.Contains("[Build: Build]", p.Screen);
        Assert.DoesNotContain("BuildDone", p.Screen);
        p.NextTurns(1);
        Assert.Contains("[1]  foo ", p.Screen);
        p.NextTurns(1);
        Assert.Contains(" sol  foo ", p.Screen);
        Assert.Contains("[HatchSoldier: Hatch Soldier (locked)]", p.Screen);
        // The finished barracks frees its 10 workers but adds no soldiers.
        Assert.Equal("10/30", p.Text("Workers"));
        Assert.Equal("0/30", p.Text("Soldiers"));
        Transform room = BuildingGridLogic.buildGridLogic.transform.Find("5 4/RoomCollection");
        // The finished room shows its link to the storage on its right.
        Assert.True(room.Find("LinkRight").gameObject.activeSelf);
        p.NextTurns(1);
        Assert.Equal("Construction: A new room was built", p.Text("BuildingText"));
        Assert.Equal("20/30", p.Text("Workers"));
        // The finished food storage raises the protein cap to 250.
        Assert.EndsWith("/250", p.Text("Protein"));
    }

    [Fact]
    public void RoomCostsErrorsRewardsAndEffects()
    {
        Play p = WithMaterial(2, 100);
        p.Do("click Build", "cell 5 4");
        // Each error is forced while the other costs are met: the farms need lice or mushrooms,
        // the guard post needs soldiers, the nursery 20 protein and 20 carbon, the drone barracks
        // 40 material and the cemetery 10 material and 10 workers.
        Assert.Equal("Lice", Error(p, "click BuildLiceFarm"));
        Assert.Equal("Mushrooms", Error(p, "click BuildMushroomFarm"));
        Assert.Equal("Soldiers", Error(p, "click BuildGuardPost"));
        G.FoodProtein = 19;
        Assert.Equal("Proteins", Error(p, "click BuildNursery"));
        G.FoodProtein = 20;
        G.FoodCarbon = 19;
        Assert.Equal("Carbohydrate", Error(p, "click BuildNursery"));
        G.ConstructionMaterial = 39;
        Assert.Equal("Materials", Error(p, "click BuildDroneBarracks"));
        G.ConstructionMaterial = 9;
        Assert.Equal("Materials", Error(p, "click BuildCemetery"));
        G.WorkerAnts = 9;
        Assert.Equal("Workers", Error(p, "click BuildCemetery"));

        G.WorkerAnts = 40;
        G.ConstructionMaterial = 100;
        G.Lice = G.Mushroom = 5;
        G.FoodCarbon = 100;
        p.Do("click BuildWorkerRoom", "cell 5 3", "click BuildLiceFarm", "cell 6 2", "click BuildMushroomFarm", "click BuildDone");
        // The three rooms cost 70 of the 100 material, and the lice farm uses up the 5 lice.
        Assert.Equal("30/100", p.Text("Material"));
        Assert.Equal("0", p.Text("Lice"));
        p.NextTurns(2);
        // The worker room raises the worker cap to 80.
        Assert.Equal("80", p.Text("Workers").Split('/')[1]);
        Assert.Equal("Construction: A new room was built", p.Text("BuildingText"));
        p.NextTurns(2);
        Assert.Equal("30/80", p.Text("Workers"));
        int carbon = G.FoodCarbon, protein = G.FoodProtein;
        p.NextTurns(1);
        // Each farm adds 10 a turn; the queen and 30 workers eat 11.5 CHD, the rest is rounded down.
        Assert.Equal(carbon + 10 - 12, G.FoodCarbon);
        Assert.Equal(protein + 10, G.FoodProtein);
    }

    [Fact]
    public void RoomOverlaysShowTheirButtonsAndTakeTwoAddons()
    {
        Play p = new Play().Start();
        // The add-on button is visible at the start.
        Assert.Contains("[AddonBaseline: Add-on]", p.Screen);
        // The unlock buttons finish rooms at once without building them, but the hatch buttons
        // stay locked because there are no larva.
        p.Do("click Unlock0", "click Unlock2", "click Unlock3");
        Assert.Contains("[HatchSoldier: Hatch Soldier (locked)]", p.Screen);
        Assert.Contains("[HatchDrone: Hatch Drone (locked)]", p.Screen);
        Assert.Equal("+100", p.Text("Bonus2"));
        // The room at index 2 shows a bonus of +100 and the C icon rather than the A icon.
        Assert.True(p.Shows("IconC2") && !p.Shows("IconA2"));
        Assert.Equal("Construction: A new room was built", p.Text("BuildingText"));
        p.Do("click Addon2", "click Addon2");
        // Two add-ons can be placed on one room, and together they use all 30 workers.
        Assert.True(p.Shows("FirstAddon2") && p.Shows("SecondAddon2"));
        Assert.Equal("0/30", p.Text("Workers"));
        Assert.Equal("Construction: A new expansion was built", p.Text("BuildingText"));
        // A third add-on is refused because no workers are free.
        Assert.Equal("Workers", Error(p, "click AddonBaseline"));
        p.Do("click Unlock5");
        Assert.True(p.Shows("IconB5"));
        p.Do("click Build", "cell 5 4");
        // After unlock 5 the drone barracks has reached its limit and cannot be built again.
        Assert.Contains("[BuildDroneBarracks: Limit Reached (locked)]", p.Screen);
    }
}
