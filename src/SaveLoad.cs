/*
 * Takes a snapshot of the game state and writes it with BinaryFormatter to one file under the
 * persistent data path. It can also read that file back and push every value into the running
 * game. The SaveValues constructor gathers the data from the GameLogic, GridBuilder, BuildLogic,
 * BuildingGridLogic and AIController singletons, so all of them must exist when Save runs. Load
 * fills the static savedGames field, and ApplyValues then writes those values back and refreshes
 * the displayed numbers last.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// BinaryFormatter writes the whole object graph, so every type referenced here must also be
/// serializable, or Serialize throws.
/// </summary>
[Serializable]
public class SaveValues
{
    public int roomCounter;
    /// <summary>
    /// Holds one entry per grid cell, in the order of GridBuilder.instance.cellList, so ApplyValues
    /// can match tiles back by index.
    /// </summary>
    public List<TileContent> tileList = new List<TileContent>();
    public List<BuildCell> roomsWithCounter = new List<BuildCell>();
    public List<BuildCell> MBs = new List<BuildCell>();
    public List<EggLogic> eggline = new List<EggLogic>();

    public int larva;
    public int eggs;
    /// <summary>
    /// Field initializers run before the constructor body, which overwrites them with live values.
    /// BinaryFormatter runs neither when loading, so loaded values come only from the file.
    /// </summary>
    public int workerAnts = 20;
    public int soldierAnts;
    public int workerMax = 30;
    public int soldierMax;
    public int foodCarbon = 100;
    public int foodProtein;
    public int carbonMax = 150;
    public int proteinMax = 150;
    public int constructionMaterial = 10;
    public int constructionMaterialMax = 20;
    public int deadWorkerAnts;
    public int deadSoldierAnts;
    public int deadAnts;
    public int lice;
    public int mushroom;
    public int nestHealth = 100;
    public int turn;
    public int yearCounter;
    public bool isItWinter;
    public bool dronesLeaving;
    public int droneStages;
    public int drones;
    public int score;
    public int totaldead;
    public bool NM_repair;
    public bool NM_remove;
    public bool NM_expand;
    public int soldierStrength;
    public int carbonLastTurn;
    public bool gameWon;
    public bool hasWatchedRewardedAd;
    public EventPanelData eventData;
    public Stats stats = new Stats();
    public List<AI> activeAI = new List<AI>();

    public int getAntsCounter;
    public int getCHDCounter;
    public int getProtCounter;

    /// <summary>
    /// The List and Stats fields take the live objects by reference rather than copies, so the
    /// snapshot shares them with the game until it is serialized.
    /// </summary>
    public SaveValues()
    {
        eventData = GameLogic.instance.eventData;
        foreach (GameObject go in GridBuilder.instance.cellList)
        {
            tileList.Add(go.GetComponent<Tile>().Content);
        }

        roomCounter = BuildLogic.buildLogic.roomCounter;

        roomsWithCounter = BuildLogic.buildLogic.roomsWithCounter;
        MBs = BuildingGridLogic.buildGridLogic.MBs;

        eggline = GameLogic.instance.eggLine;
        larva = GameLogic.instance.Larva;
        eggs = GameLogic.instance.Eggs;
        workerAnts = GameLogic.instance.WorkerAnts;
        soldierAnts = GameLogic.instance.SoldierAnts;
        workerMax = GameLogic.instance.workerMax;
        soldierMax = GameLogic.instance.soldierMax;
        foodProtein = GameLogic.instance.foodProtein;
        foodCarbon = GameLogic.instance.foodCarbon;
        proteinMax = GameLogic.instance.proteinMax;
        carbonMax = GameLogic.instance.carbonMax;
        constructionMaterial = GameLogic.instance.constructionMaterial;
        constructionMaterialMax = GameLogic.instance.constructionMaterialMax;
        deadWorkerAnts = GameLogic.instance.deadWorkerAnts;
        deadSoldierAnts = GameLogic.instance.deadSoldierAnts;
        deadAnts = GameLogic.instance.deadAnts;
        lice = GameLogic.instance.Lice;
        mushroom = GameLogic.instance.mushroom;
        nestHealth = GameLogic.instance.nestHealth;
        turn = GameLogic.instance.turn;
        yearCounter = GameLogic.instance.YearCounter;
        isItWinter = GameLogic.instance.isItWinter;
        dronesLeaving = GameLogic.instance.dronesLeaving;
        droneStages = GameLogic.instance.droneStages;
        drones = GameLogic.instance.Drones;
        score = GameLogic.instance.Score;
        totaldead = GameLogic.instance.totaldead;
        carbonLastTurn = GameLogic.instance.carbonLastTurn;
        hasWatchedRewardedAd = GameLogic.instance.hasWatchedRewardedAd;

        NM_remove = GameLogic.instance.NM_remove;
        NM_repair = GameLogic.instance.NM_repair;
        NM_expand = GameLogic.instance.NM_expand;

        getAntsCounter = GameLogic.instance.getAntsCounter;
        getCHDCounter = GameLogic.instance.getCHDCounter;
        getProtCounter = GameLogic.instance.getProtCounter;

        stats = GameLogic.instance.gameStats;
        soldierStrength = GameLogic.instance.soldierStrength;
        gameWon = GameLogic.instance.gameWon;

        activeAI = AIController.instance.ActiveAIs;
    }
}

public static class SaveLoad
{
    /// <summary>
    /// Holds the snapshot most recently built by Save or read by Load; ApplyValues reads from it.
    /// </summary>
    public static SaveValues savedGames;

    /// <summary>
    /// The leading slash matters because this is appended directly to
    /// Application.persistentDataPath.
    /// </summary>
    public static string saveName = "/saveGame231.gd";

    /// <summary>
    /// An IOException whose lower-cased message mentions one of the listed SD card paths is
    /// swallowed; the saving tutorial is shown and an analytics event is sent instead. Any other
    /// IOException is rethrown, and other exceptions pass straight through.
    /// </summary>
    public static void Save()
    {
        savedGames = new SaveValues();

        BinaryFormatter bf = new BinaryFormatter();
        try {
            using(FileStream file = File.Create(Application.persistentDataPath + saveName))
            {
                bf.Serialize(file, savedGames);
                file.Close();
            }
        }
        catch( IOException e){
            string message = e.Message.ToLowerInvariant();
            if (message.Contains("/storage/sdcard1/") || message.Contains("/mnt/sdcard/") || message.Contains("/mnt/internal_sd/"))
            {
                TutorialControl.instance.ShowTutorial("saving");
                Analytics.CustomEvent("Showed Saving", new Dictionary<string, object>()
                {
                    {"Saving", true }
                });
            }
            else
                throw;
        }
    }

    /// <summary>
    /// Does nothing when there is no save file. If deserialization throws, the exception escapes
    /// before ApplyValues runs, so the game is left untouched.
    /// </summary>
    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + saveName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using(FileStream file = File.Open(Application.persistentDataPath + saveName, FileMode.Open))
            {
                savedGames = (SaveValues)bf.Deserialize(file);
                file.Close();
            }

            ApplyValues();
        }
        
    }

    /// <summary>
    /// After this, Load finds no file and returns without changing anything.
    /// </summary>
    public static void DeleteFile()
    {
        if (File.Exists(Application.persistentDataPath + saveName))
        {
            File.Delete(Application.persistentDataPath + saveName);
        }
    }

    /// <summary>
    /// Egg visuals are created before eggLine is replaced. Unfinished construction is
    /// re-registered, saved cells are reactivated and tiles are restored by index. UpdateNumbers
    /// runs last, so the display shows every restored value.
    /// </summary>
    private static void ApplyValues()
    {
        GameLogic gl = GameLogic.instance;
        gl.Larva = savedGames.larva;
        gl.Eggs = savedGames.eggs;

        gl.workerMax = savedGames.workerMax;
        gl.soldierMax = savedGames.soldierMax;

        gl.WorkerAnts = savedGames.workerAnts;
        gl.SoldierAnts = savedGames.soldierAnts;

        gl.carbonMax = savedGames.carbonMax;
        gl.foodCarbon = savedGames.foodCarbon;

        gl.proteinMax = savedGames.proteinMax;
        gl.foodProtein = savedGames.foodProtein;

        gl.constructionMaterialMax = savedGames.constructionMaterialMax;
        gl.constructionMaterial = savedGames.constructionMaterial;

        gl.deadWorkerAnts = savedGames.deadWorkerAnts;
        gl.deadSoldierAnts = savedGames.deadSoldierAnts;
        gl.deadAnts = savedGames.deadAnts;
        gl.totaldead = savedGames.totaldead;

        gl.lice = savedGames.lice;
        gl.mushroom = savedGames.mushroom;

        gl.nestHealth = savedGames.nestHealth;

        gl.turn = savedGames.turn;
        gl.YearCounter = savedGames.yearCounter;
        gl.isItWinter = savedGames.isItWinter;
        gl.dronesLeaving = savedGames.dronesLeaving;
        gl.droneStages = savedGames.droneStages;
        gl.Drones = savedGames.drones;
        gl.Score = savedGames.score;
        gl.carbonLastTurn = savedGames.carbonLastTurn;
        gl.hasWatchedRewardedAd = savedGames.hasWatchedRewardedAd;

        gl.NM_repair = savedGames.NM_repair;
        gl.NM_remove = savedGames.NM_remove;
        gl.NM_expand = savedGames.NM_expand;

        gl.getAntsCounter = savedGames.getAntsCounter;
        gl.getCHDCounter = savedGames.getCHDCounter;
        gl.getProtCounter = savedGames.getProtCounter;

        gl.soldierStrength = savedGames.soldierStrength;
        gl.gameWon = savedGames.gameWon;

        gl.gameStats = savedGames.stats;
        gl.eventData = savedGames.eventData;

        AIController.instance.ActiveAIs = savedGames.activeAI;

        // Calls ShowAndAddEggs once per saved egg; whatever this leaves in eggLine is replaced by
        // the saved list right after.
        for (int i = 0; i < savedGames.eggline.Count; i++)
        {
            gl.ShowAndAddEggs();
        }

        gl.eggLine = savedGames.eggline;

        BuildLogic.buildLogic.roomCounter = savedGames.roomCounter;

        BuildLogic.buildLogic.roomsWithCounter = savedGames.roomsWithCounter;
        MapLogic.instance.SetSeasonWarning();

        // Only rooms with turnsUntilFinished above zero go back to the building grid; finished
        // rooms are skipped.
        foreach (BuildCell cell in savedGames.roomsWithCounter)
        {
            if (cell.turnsUntilFinished > 0)
            {
                BuildingGridLogic.buildGridLogic.CellWasSelectedForConstruction(cell);
            }
        }

        foreach (BuildCell mb in savedGames.MBs)
        {
            BuildingGridLogic.buildGridLogic.ActivateCell(mb, true);
        }

        // Reads tileList at each cell's index, so the saved list needs at least as many entries as
        // the grid has cells, or indexing throws. Extra entries are ignored.
        for (int i = 0; i < GridBuilder.instance.cellList.Count; i++)
        {
            GridBuilder.instance.cellList[i].GetComponent<Tile>().Content = savedGames.tileList[i];
        }

        gl.UpdateNumbers();
    }
}
