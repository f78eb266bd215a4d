/*
 * Runs the AI ant colonies on a grid of tile GameObjects whose names have the form "y x". It
 * creates colonies and gives each a nest cell, runs each colony's turn, settles what AI ants on
 * tiles did, and removes colonies that starve. AITurn is the per-turn entry point. It first
 * resolves tiles through AITurnOnTiles, then lets every colony harvest, fight, eat and hatch.
 * After that loop it destroys colonies flagged for death and merges colonies queued by AddDroneAI.
 * Tiles send harvested food and returning ants back to a colony by id through Receiver.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using System;

public class AIController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the most recently awakened controller; other code in this class
    /// also reaches Receiver through it.
    /// </summary>
    public static AIController instance;

    /// <summary>
    /// Exposed both as a public field and through ActiveAIs; Start replaces it with an empty list,
    /// so colonies added before Start are lost.
    /// </summary>
    public List<AI> activeAIs = new List<AI>();
    /// <summary>
    /// Colonies that starved during this turn's loop. DestroyAI removes from ActiveAIs, so calling
    /// it inside the foreach over that list would throw; the kills wait until after the loop.
    /// </summary>
    List<AI> toBeKilledAIs = new List<AI>();
    /// <summary>
    /// Seven colours indexed by a colony's colorIndex; GetAntColor folds indices 7–13 back onto
    /// this range.
    /// </summary>
    public Color[] antColors = new Color[] { Color.red, Color.magenta, Color.green, Color.cyan, Color.gray, Color.blue, Color.yellow };
    /// <summary>
    /// Tiles cleared at the end of InitializeAI after each one's AIWorkersOnTile is written back to
    /// itself.
    /// </summary>
    public List<GameObject> tilestospawnants = new List<GameObject>();
    int tempCounter;

    /// <summary>
    /// Compared with the squared distance that Harvest returns, so the real distance threshold is
    /// about 316 world units (316² ≈ 100000).
    /// </summary>
    float maxDistanceForSoldiers = 100000;

    /// <summary>
    /// Colonies created by AddDroneAI wait here until AddNewAIs appends them at the end of AITurn;
    /// null between turns and recreated on demand.
    /// </summary>
    List<AI> newAIs;

    public List<AI> ActiveAIs
    {
        get { return activeAIs; }
        set { activeAIs = value; }
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        activeAIs = new List<AI>();
    }

    /// <summary>
    /// Returns the grid cell for a colony's nest. Non-zero sx and sy are used as the coordinates as
    /// given. If either is zero, a random spot is rolled and stored on the AI. The cell is then
    /// found by its "y x" name, and the method returns null if no cell has that name.
    /// </summary>
    GameObject PickNest(AI activeAI, int sx = 0, int sy = 0)
    {
        int LeftBorderNest = 3;
        int TopBorderNest = 7;
        int BottomBorderNest = 24;
        int RightBorderNest = 13;

        int LeftBorderSafe = 10;
        int RightBorderSafe = 6;

        int TopBorderSafe = 8;
        int BottomBorderSafe = 22;

        int x = sx;
        int y = sy;
        if (sx == 0 || sy == 0)
        {
            bool positionFound = false;
            // Random.Range with ints excludes the upper bound, so x is 3–12 and y is 7–23; x is
            // rolled once and only y is re-rolled in the loop.
            x = UnityEngine.Random.Range(LeftBorderNest, RightBorderNest);
            y = TopBorderNest;

            while (!positionFound)
            {
                y = UnityEngine.Random.Range(TopBorderNest, BottomBorderNest);

                // Accepts any y when x is 3–6 or 10–12. For x of 7–9, only y of 7, 8, 22 or 23
                // passes, which keeps the rectangle x 7–9, y 9–21 free of nests. Example: x=8,
                // y=15 is rejected; x=8, y=22 is accepted.
                if (x >= LeftBorderSafe || x <= RightBorderSafe)
                {
                    positionFound = true;
                }
                else if (y <= TopBorderSafe || y >= BottomBorderSafe)
                {
                    positionFound = true;
                }

                // Runs after the border test and can undo an acceptance: a spot already used as
                // another colony's nest (by "y x" name) forces another roll.
                foreach (AI k in ActiveAIs)
                {
                    if (k.aiNest != null)
                    {
                        if (k.aiNest.name == y + " " + x)
                        {
                            positionFound = false;
                        }
                    }
                }
            }
            activeAI.x = x;
            activeAI.y = y;
        }
        string cellName = y + " " + x;

        foreach (GameObject i in GridBuilder.instance.cellList)
        {
            if (i.name == cellName)
            {
                return i;
            }
        }
        return null;
    }

    /// <summary>
    /// Picks a nest for a player-drone colony from six fixed cells, each stored as {y, x}. It rolls
    /// a random candidate and drops it from the list whenever an existing nest already uses that
    /// name. It returns null once every candidate is taken.
    /// </summary>
    GameObject PickDroneNest(AI activeAI)
    {
        List<int[]> enemyNestPositions = new List<int[]>
        {
            new int[]{13,8 },//middle
            new int[]{14,7 },//middle
            new int[]{14,8 },//middle
            new int[]{16,7 },//middle
            new int[]{16,8 },//middle
            new int[]{17,8 },//middle
        };

        bool positionFound = false;
        int randomChoice = 0;


        while (!positionFound)
        {
            randomChoice = UnityEngine.Random.Range(0, enemyNestPositions.Count);

            // Assumes the candidate is free until the scan below finds a nest with the same name.
            positionFound = true;
            foreach (AI k in ActiveAIs)
            {
                if (k.aiNest != null)
                {
                    string s = enemyNestPositions[randomChoice][0].ToString() + " " + enemyNestPositions[randomChoice][1].ToString();
                    if (k.aiNest.name == s)
                    {
                        positionFound = false;
                        // Removing the taken candidate keeps the next roll from landing on it
                        // again; the outer loop rolls again.
                        enemyNestPositions.RemoveAt(randomChoice);
                        Debug.Log("Count: " + enemyNestPositions.Count);
                        break;
                    }
                }

            }
            if (enemyNestPositions.Count <= 0)
            {
                return null;
            }
        }

        // Index 1 of each pair is the column (x) and index 0 the row (y), matching the "y x" cell
        // name built below.
        activeAI.x = enemyNestPositions[randomChoice][1];
        activeAI.y = enemyNestPositions[randomChoice][0];

        string cellName = activeAI.y + " " + activeAI.x;

        foreach (GameObject i in GridBuilder.instance.cellList)
        {
            if (i.name == cellName)
            {
                return i;
            }
        }
        return null;
    }
    /// <summary>
    /// Grows ActiveAIs to the requested count, then (re)assigns a nest cell to every colony. A
    /// negative amount keeps the current count: with 3 colonies and amount -1 the target is 3, so
    /// none are added. New colonies get ids equal to the list count at creation (0, 1, 2…).
    /// </summary>
    public void InitializeAI(int amount)
    {
        if (ActiveAIs == null)
        {
            // With no list to work on, the failure is only reported to Unity Analytics and the
            // method returns.
            Analytics.CustomEvent("aierror", new Dictionary<string, object>
            {
                { "count", 1 }
            });
            return;
        }
        int targetCount = (amount < 0) ? ActiveAIs.Count : amount;

        // noNewColonies turns false as soon as a colony is created here. If none were, the
        // existing nests are picked again but not turned into nest tiles.
        bool noNewColonies = true;
        while (ActiveAIs.Count < targetCount)
        {
            AI newAI = new AI(ActiveAIs.Count,AntRole.standard);
            noNewColonies = false;
            ActiveAIs.Add(newAI);
        }
        GUILink.guiLink.loadingText.text += "\nAdding AI colonies...";

        // Runs over all colonies, old and new; PickNest reuses each colony's stored x/y when both
        // are non-zero, so existing colonies keep their cells.
        foreach (AI k in ActiveAIs)
        {
            k.aiNest = PickNest(k, k.x, k.y);
            // If even one colony was added, every colony's nest, including existing ones, is
            // turned into a nest tile and placed again.
            if (k.aiNest != null && !noNewColonies)
            {
                k.aiNest.GetComponent<Tile>().TurnIntoAINest(k.id, k.AiName,k.colorIndex);
                GridBuilder.instance.PlaceAI(k.aiNest, false);
            }
        }
        GUILink.guiLink.loadingText.text += "\nNearly done...";
        foreach (GameObject i in tilestospawnants)
        {
            i.GetComponent<Tile>().AIWorkersOnTile = i.GetComponent<Tile>().AIWorkersOnTile;
        }
        tilestospawnants.Clear();
    }
    /// <summary>
    /// Queues one extra colony in newAIs instead of ActiveAIs, so it becomes active only when
    /// AddNewAIs runs at the end of AITurn. Player drones (playerdrones true) take a fixed drone
    /// cell and also get that cell discovered. Any other colony gets a random nest, the requested
    /// role and an id equal to the current ActiveAIs count. If no nest cell can be found, the
    /// colony is dropped and only an analytics event is sent.
    /// </summary>
    public void AddDroneAI(bool playerdrones, AntRole aRole = AntRole.standard)
    {
        if (newAIs == null)
            newAIs = new List<AI>();

        if (ActiveAIs == null)
        {
            Analytics.CustomEvent("aiDroneerror", new Dictionary<string, object>
            {
                { "count", 1 }
            });
            return;
        }
        if (playerdrones)
        {
            AI newAI = new AI(true);

            newAI.aiNest = PickDroneNest(newAI);

            if (newAI.aiNest != null)
            {
                newAIs.Add(newAI);
                newAI.aiNest.GetComponent<Tile>().TurnIntoAINest(newAI.id, newAI.AiName, newAI.colorIndex);
                GridBuilder.instance.PlaceAI(newAI.aiNest, false);
                // Only the player-drone branch reveals its nest tile.
                newAI.aiNest.GetComponent<Tile>().DiscoverTile(1);
            }
            else
            {
                Analytics.CustomEvent("AINestNullOnCreate", new Dictionary<string, object>
                {
                    { "count", 1 }
                });
            }
        }
        else
        {
            AI newAI = new AI(ActiveAIs.Count, aRole);

            newAI.aiNest = PickNest(newAI, newAI.x, newAI.y);

            if (newAI.aiNest != null)
            {
                newAIs.Add(newAI);
                newAI.aiNest.GetComponent<Tile>().TurnIntoAINest(newAI.id, newAI.AiName, newAI.colorIndex);
                GridBuilder.instance.PlaceAI(newAI.aiNest, false);
            }
            else
            {
                Analytics.CustomEvent("AINestNullOnCreate", new Dictionary<string, object>
                {
                    { "count", 1 }
                });
            }
        }

    }

    /// <summary>
    /// Appends the queued colonies and resets the queue to null; AddDroneAI creates a fresh list
    /// the next time it runs.
    /// </summary>
    void AddNewAIs()
    {
        if (newAIs != null)
        {
            foreach (AI k in newAIs)
            {
                ActiveAIs.Add(k);
            }
        }
        newAIs = null;
    }
    /// <summary>
    /// The order matters. Tiles are resolved first, so harvests and fights started last turn pay
    /// out before colonies act. Each colony then acts. Dead colonies are removed and new ones
    /// merged last, after the loop over ActiveAIs is done, so that list never changes while it is
    /// being enumerated.
    /// </summary>
    public void AITurn()
    {
        if (ActiveAIs == null)
            return;

        string aioverride = null;

        aioverride = AITurnOnTiles();

        // A non-null report (player workers were killed) is appended to GameLogic's event text.
        if (aioverride != null)
            GameLogic.instance.eventOverride += aioverride;

        foreach (AI k in ActiveAIs)
        {
            // On turn 1 each colony re-evaluates the player; in even years after year 0 it also
            // builds a random room.
            if (GameLogic.instance.turn == 1)
            {
                k.CalculatePlayerPotential();

                if (GameLogic.instance.YearCounter % 2 == 0 && GameLogic.instance.YearCounter > 0)
                {
                    k.BuildRandomRoom();
                }
            }
            // Harvesting and fighting happen only on turns 1 to 10.
            if (GameLogic.instance.turn < 11 && GameLogic.instance.turn > 0)
            {
                // One attempt per 50 workers, at least one: 175 workers give 3 attempts, 30
                // workers give 0, which is raised to 1.
                int harvestAttempts = k.TotalWorkers / 50;
                harvestAttempts = (harvestAttempts <= 0) ? 1 : harvestAttempts;
                for (int i = 0; i < harvestAttempts; i++)
                {
                    // Carbon is sought while CHD is below 3 per worker plus 1 per soldier. Harvest
                    // returns 0 when nothing was sent, so Fight runs only after a successful
                    // harvest at a tile farther than the threshold, and never while the colony is
                    // enslaved.
                    if ((k.CHD < (k.TotalWorkers * 3 + k.TotalSoldiers)))//if food is not enough
                    {
                        if (Harvest(k) > maxDistanceForSoldiers && k.EnslavedTimer == 0)//harvest food
                        {
                            Fight(k);
                        }
                    }
                    else if (k.Prot < 300)//if Prot is less than 300
                    {
                        // The protein harvest result is not used for anything; the condition only
                        // makes the call.
                        if (Harvest(k, false) > maxDistanceForSoldiers && k.EnslavedTimer == 0)//harvest food
                        {
                        }
                    }
                }
            }

            // FeedAIAnts returns true when the colony should die; it is only queued here, and the
            // steps after this if/else (hatching, timers, drone nest, threat) still run for it
            // this turn.
            if (FeedAIAnts(k))
            {
                toBeKilledAIs.Add(k);
            }
            else if (k.EnslavedTimer >= 1)
            {
                // The compound assignment divides the collector in place and uses the result as
                // income: an enslaved colony sends a fifth of this turn's collected food to the
                // player.
                k.PerTurnCHDIncome = k.PerturnCHDCollector /= 5;
                k.PerTurnProtIncome = k.PerturnProtCollector /= 5;

                // Negative income is clamped to zero, so tribute never takes food away from the
                // player.
                k.PerTurnCHDIncome = (k.PerTurnCHDIncome >= 0) ? k.PerTurnCHDIncome : 0;
                k.PerTurnProtIncome = (k.PerTurnProtIncome >= 0) ? k.PerTurnProtIncome : 0;
                GameLogic.instance.FoodCarbon += k.PerTurnCHDIncome;
                GameLogic.instance.FoodProtein += k.PerTurnProtIncome;

                Debug.Log(k.PerTurnCHDIncome + k.PerTurnProtIncome);

                // Collectors are reset each enslaved turn so that the next tribute counts only
                // that turn's harvest.
                k.PerturnCHDCollector = 0;
                k.PerturnProtCollector = 0;

                // EnslavedTimer counts down to 1. From then on, each turn has a 10% chance to
                // break free, which sets it to 0.
                if (k.EnslavedTimer > 1)
                    k.EnslavedTimer--;
                else if (BreakFreeFromBeingEnslaved())
                    k.EnslavedTimer = 0;
            }

            k.HatchAnts();
            if (k.AttackTimer > 0)
                k.AttackTimer--;

            k.SpawnDroneNest();

            // Threat drops by 1 every turn with no floor here; Fight needs at least 50 before a
            // colony will attack player workers.
            k.Threat -= 1;
        }

        // The kills happen here, after the foreach over ActiveAIs, because DestroyAI removes from
        // that list.
        foreach (AI k in toBeKilledAIs)
        {
            DestroyAI(k);
        }
        toBeKilledAIs.Clear();

        // Colonies queued this turn are merged last, so their first turn is the next AITurn call.
        AddNewAIs();

    }

    //returns aioverride
    string AITurnOnTiles()
    {
        // Stays null unless player workers died, which makes AITurn skip the event text.
        string attackReport = null;

        int deadWorkers = 0;
        bool workersAttacked = false;

        // Every cell with AI ants or AI workers or soldiers falls into one of three cases: an AI
        // harvest, an AI soldier raid on a tile without fighting, or AI soldiers fighting player
        // workers.
        foreach (GameObject k in GridBuilder.instance.cellList)
        {
            Tile tile = k.GetComponent<Tile>();
            if (tile.TileHasAIAnts == true || tile.AIWorkersOnTile > 0 || tile.AISoldiersOnTile > 0)
            {
                string tileText = string.Empty;
                if (tile.AIHarvest == true)
                {
                    // Harvest pauses while the tile is fighting or being captured, or while player
                    // soldiers stand on it.
                    if (tile.tileState != TileState.Fighting && tile.tileState != TileState.Capturing && tile.SoldiersOnTile == 0)
                    {
                        // Carbon is taken before protein; protein is harvested only once the tile
                        // has no carbon.
                        if (GameLogic.instance.turn < 11)
                        {
                            if (tile.TileContentCarbon > 0)
                            {
                                //add harvested food to aistate CHD
                                if (tile.TileContentCarbon >= tile.AIWorkersOnTile)
                                {
                                    instance.Receiver(tile.AiID, "chd", tile.AIWorkersOnTile);
                                    tile.TileContentCarbon -= tile.AIWorkersOnTile;
                                }
                                else
                                {
                                    instance.Receiver(tile.AiID, "chd", tile.TileContentCarbon);
                                    tile.TileContentCarbon = 0;
                                }
                                // An emptied tile sends its workers back to the colony's free
                                // pool, clears the AI, and turns a HasEnemy tile into Depleted.
                                if (tile.TileContentCarbon <= 0)
                                {
                                    tile.TileContentCarbon = 0;
                                    //Add harvesting ants back to aistate pool
                                    instance.Receiver(tile.AiID, "worker", tile.AIWorkersOnTile);
                                    tile.RemoveAI();

                                    tileText = "Empty";

                                    tile.ShowTileText(tileText);
                                    if (tile.tileState == TileState.HasEnemy)
                                    {
                                        tile.tileState = TileState.Depleted;
                                    }
                                }
                            }
                            else if (tile.TileContentProt > 0)
                            {
                                //add harvested food to aistate Prot
                                if (tile.TileContentProt >= tile.AIWorkersOnTile)
                                {
                                    instance.Receiver(tile.AiID, "prot", tile.AIWorkersOnTile);
                                    tile.TileContentProt -= tile.AIWorkersOnTile;
                                }
                                else
                                {
                                    instance.Receiver(tile.AiID, "prot", tile.TileContentProt);
                                    tile.TileContentProt = 0;

                                }


                                if (tile.TileContentProt <= 0)
                                {
                                    tile.TileContentProt = 0;
                                    //Add harvesting ants back to aistate pool
                                    instance.Receiver(tile.AiID, "worker", tile.AIWorkersOnTile);
                                    tile.RemoveAI();
                                    tileText = "Empty";
                                    if (tile.tileState == TileState.HasEnemy)
                                    {
                                        tile.tileState = TileState.Depleted;
                                    }
                                    tile.ShowTileText(tileText);
                                }
                            }
                        }
                        else if (GameLogic.instance.turn >= 10)
                        {
                            //Add harvesting ants back to aistate pool
                            instance.Receiver(tile.AiID, "worker", tile.AIWorkersOnTile);
                            tile.RemoveAI();

                            tile.ShowTileText(string.Empty);
                            if (tile.tileState == TileState.HasEnemy)
                            {
                                tile.tileState = TileState.HasFood;
                            }
                        }
                    }
                }
                else if (tile.AISoldiersOnTile > 0 && tile.tileState != TileState.Fighting && tile.AIHarvest == false)
                {
                    // Each turn the timer runs, up to a third of the soldiers may die.
                    // Random.Range with ints excludes its upper bound, so 9 soldiers lose 0–2, and
                    // fewer than 3 lose none.
                    if (tile.AIFightTimer > 0)
                    {
                        tile.AIFightTimer--;

                        int randomChange = UnityEngine.Random.Range(0, tile.AISoldiersOnTile / 3);
                        tile.AISoldiersOnTile -= randomChange;

                        instance.Receiver(tile.AiID, "deadsoldier", randomChange);
                    }
                    else
                    {
                        //Add harvesting ants back to aistate pool
                        instance.Receiver(tile.AiID, "soldier", tile.AISoldiersOnTile);
                        instance.Receiver(tile.AiID, "prot", tile.TileContentProt);
                        tile.TileContentProt = 0;
                        tile.RemoveAI();

                        tile.IsDone = false;
                        tile.IsEmpty = false;
                        tile.TileHasEnemy = false;
                        tile.TileContentCarbon = 10 * UnityEngine.Random.Range(1, 6);

                        if (tile.tileState != TileState.Undiscovered && tile.tileState != TileState.UndiscoveredFood)
                        {
                            tile.tileState = TileState.HasFood;
                        }
                        tileText = "Contains:";
                        tile.ChangeTileText(tileText, 1);

                        tile.TileHasAIAnts = false;
                    }
                }
                else if (tile.AISoldiersOnTile > 0 && tile.tileState == TileState.Fighting && tile.WorkersOnTile > 0 && tile.SoldiersOnTile == 0)
                {

                    // Up to a tenth of the workers die: 45 workers give Range(0, 4), so 0–3
                    // deaths. The survivors return to the player's pool and the tile is cleared of
                    // both sides.
                    int randomChange = UnityEngine.Random.Range(0, tile.WorkersOnTile / 10);

                    GameLogic.instance.DeadWorkerAnts += randomChange;
                    tile.WorkersOnTile -= randomChange;
                    GameLogic.instance.WorkerAnts += tile.WorkersOnTile;
                    deadWorkers += randomChange;
                    workersAttacked = true;

                    tile.WorkersOnTile = 0;

                    if (tile.TileContentCarbon > 0 || tile.TileContentProt > 0)
                    {
                        tile.tileState = TileState.HasFood;
                    }
                    instance.Receiver(tile.AiID, "soldier", tile.AISoldiersOnTile);
                    tile.AISoldiersOnTile = 0;
                    // The AI owner id is reset to 0 before RemoveAI.
                    tile.AiID = 0;
                    tileText = "Contains:";
                    tile.ChangeTileText(tileText, 1);

                    tile.TileHasAIAnts = false;
                    tile.EnableAntSprite("Undo");

                    tile.RemoveAI();
                }
            }
        }
        if (workersAttacked)
        {
            // The report uses Unity rich-text colour tags and carries the total worker deaths from
            // all tiles this turn.
            attackReport = "<color=red>\nYour ants were attacked during harvest " + deadWorkers + " died</color>";
        }

        return attackReport;
    }

    /// <summary>
    /// Rolls 1–100 and succeeds on 10 or less, a 10% chance; on success it also adds a rebellion
    /// message to the turn's event text.
    /// </summary>
    bool BreakFreeFromBeingEnslaved()
    {
        int breakFreeRoll = UnityEngine.Random.Range(1, 101);
        if (breakFreeRoll <= 10)
        {
            GameLogic.instance.eventOverride += "\n<color=Red>An Ant Colony rebelled against you!</color>";
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends workers to the nearest food tile of one kind and returns the squared distance to it.
    /// mode true seeks carbon, false seeks protein. It returns 0 when the colony has no free
    /// workers, when no tile qualifies, or when the colony grants no workers. AITurn compares the
    /// returned value with maxDistanceForSoldiers.
    /// </summary>
    public float Harvest(AI activeAI, bool mode = true)
    {
        if (activeAI.WorkerAnts == 0)
            return 0;

        Vector3 startingPos = activeAI.aiNest.transform.position;
        float shortestDistance = Mathf.Infinity;
        GameObject closestHarvestableTile = null;
        foreach (GameObject k in GridBuilder.instance.cellList)
        {

            Tile tile = k.GetComponent<Tile>();
            Vector3 diff = k.transform.position - startingPos;
            // Squared distance is enough for picking the nearest tile and avoids a square root.
            // Note that the threshold in AITurn is squared as well.
            float curDistance = diff.sqrMagnitude;

            if (mode == true)
            {
                // Carbon mode needs more than 10 carbon and no protein. It skips mushroom tiles
                // and tiles already taken by AI ants, enemies, liberation or capture.
                if ((tile.TileContentCarbon <= 10) || tile.TileHasMushroom || tile.TileContentProt > 0 || tile.TileHasAIAnts || tile.TileHasEnemy || tile.Liberated || tile.tileState == TileState.Capturing)
                    continue;
            }
            else
            {
                // Protein mode needs more than 10 protein and no carbon, and also skips HasEnemy
                // tiles; it does not check for mushrooms.
                if ((tile.TileContentProt <= 10) || tile.tileState == TileState.HasEnemy || tile.TileContentCarbon > 0 || tile.TileHasAIAnts || tile.TileHasEnemy || tile.Liberated || tile.tileState == TileState.Capturing)
                    continue;
            }


            // Only food tiles qualify, discovered (HasFood) or not (UndiscoveredFood).
            if (curDistance < shortestDistance & (tile.tileState == TileState.HasFood || tile.tileState == TileState.UndiscoveredFood))
            {
                if (tile.TileHasAIAnts == false)
                {

                    shortestDistance = curDistance;
                    closestHarvestableTile = k;
                }

            }
        }

        if (closestHarvestableTile != null)
        {
            int content;
            if (mode)
                content = closestHarvestableTile.GetComponent<Tile>().TileContentCarbon;
            else
                content = closestHarvestableTile.GetComponent<Tile>().TileContentProt;

            // The colony decides how many workers to commit based on the tile's content; zero or
            // fewer cancels the harvest without claiming the tile.
            int numberWorkers = activeAI.RequestWorkerForHarvest(content, mode);

            if (numberWorkers <= 0)
                return 0;

            closestHarvestableTile.GetComponent<Tile>().AiID = activeAI.id;
            closestHarvestableTile.GetComponent<Tile>().AIColor = activeAI.colorIndex;
            closestHarvestableTile.GetComponent<Tile>().AIWorkersOnTile = numberWorkers;
            closestHarvestableTile.GetComponent<Tile>().EnemyDifficulty = activeAI.AIDifficulty;
            closestHarvestableTile.GetComponent<Tile>().RandomFactor = 0;

            closestHarvestableTile.GetComponent<Tile>().TileHasAIAnts = true;
            closestHarvestableTile.GetComponent<Tile>().AIHarvest = true;

            // Claiming the tile puts it in MapLogic's AI queue. From the next tile pass on,
            // AITurnOnTiles harvests it through its AIHarvest branch.
            MapLogic.instance.aitilesInQueue.Add(closestHarvestableTile);

            // Only a visible food tile is marked as HasEnemy and labelled; an undiscovered tile
            // keeps its state.
            if (closestHarvestableTile.GetComponent<Tile>().tileState == TileState.HasFood)
            {
                closestHarvestableTile.GetComponent<Tile>().tileState = TileState.HasEnemy;
                closestHarvestableTile.GetComponent<Tile>().ShowTileText("Ants!");
            }
            return shortestDistance;
        }
        return 0;
    }
    /// <summary>
    /// Sends the colony's soldiers to the nearest tile that is a valid target. Targets are tiles
    /// marked as holding an enemy and not already fighting, or tiles with player workers when the
    /// colony's Threat is at least 50 and it is not a drone colony. Tiles with player soldiers or
    /// material, mushroom tiles, and tiles being discovered, liberated or captured are never
    /// chosen.
    /// </summary>
    public void Fight(AI activeAI)
    {
        if (activeAI.SoldierAnts == 0)
            return;

        Vector3 startingPos = activeAI.aiNest.transform.position;
        float shortestDistance = Mathf.Infinity;
        GameObject closestHarvestableTile = null;
        foreach (GameObject k in GridBuilder.instance.cellList)
        {
            Tile tile = k.GetComponent<Tile>();
            // A tile without player workers (or with a mushroom) is a target only if it holds an
            // enemy, is not already fighting and has no mushroom.
            if (tile.WorkersOnTile == 0 || tile.TileHasMushroom)
            {
                if (tile.TileHasEnemy == false || tile.tileState == TileState.Fighting || tile.TileHasMushroom)
                {
                    continue;
                }
            }
            if (tile.tileState == TileState.Discovering || tile.Liberated || tile.tileState == TileState.Capturing)
            {
                continue;
            }
            if (tile.WorkersOnTile > 0 && activeAI.Threat < 50)
            {
                continue;
            }
            if (tile.WorkersOnTile > 0 && activeAI.isDroneColony)
            {
                continue;
            }
            if (tile.SoldiersOnTile > 0 || tile.TileContentMaterial > 0)
            {
                continue;
            }

            Vector3 diff = k.transform.position - startingPos;
            float curDistance = diff.sqrMagnitude;

            if (curDistance < shortestDistance && tile.TileHasAIAnts == false)
            {
                shortestDistance = curDistance;
                closestHarvestableTile = k;
            }
        }

        if (closestHarvestableTile != null)
        {
            // The tile takes whatever soldiers the colony grants, even if that is zero, and is
            // queued for MapLogic like a harvest.
            closestHarvestableTile.GetComponent<Tile>().AiID = activeAI.id;
            closestHarvestableTile.GetComponent<Tile>().AIColor = activeAI.colorIndex;
            closestHarvestableTile.GetComponent<Tile>().AISoldiersOnTile = activeAI.RequestSoldiersForFight();
            closestHarvestableTile.GetComponent<Tile>().EnemyDifficulty = activeAI.AIDifficulty;
            closestHarvestableTile.GetComponent<Tile>().RandomFactor = 0;

            closestHarvestableTile.GetComponent<Tile>().TileHasAIAnts = true;

            MapLogic.instance.aitilesInQueue.Add(closestHarvestableTile);
            closestHarvestableTile.GetComponent<Tile>().TileHasEnemy = false;
            // Attacking another enemy's harvest depletes the tile. Attacking a player harvest
            // switches it to Fighting and removes it from the player's queue; the third case in
            // AITurnOnTiles then settles that fight.
            if (closestHarvestableTile.GetComponent<Tile>().tileState == TileState.HasEnemy)
            {
                closestHarvestableTile.GetComponent<Tile>().tileState = TileState.Depleted;

                closestHarvestableTile.GetComponent<Tile>().ShowTileText(activeAI.AiName + "\nAnts attack!");
            }
            else if (closestHarvestableTile.GetComponent<Tile>().tileState == TileState.Harvesting)
            {
                closestHarvestableTile.GetComponent<Tile>().tileState = TileState.Fighting;
                closestHarvestableTile.GetComponent<Tile>().ShowTileText("Attacked by\n" + activeAI.AiName + "\nAnts");
                MapLogic.instance.tilesInQueue.Remove(closestHarvestableTile);
            }
            closestHarvestableTile.GetComponent<Tile>().TileContentName = activeAI.AiName + "\nAnts attack!";
        }
    }

    //returns whether to kill that colony
    bool FeedAIAnts(AI activeAI)
    {
        activeAI.CHD -= activeAI.TotalWorkers/3;
        if (activeAI.CHD <= 0)
        {
            activeAI.TotalWorkers += activeAI.CHD*3;
            activeAI.WorkerAnts += activeAI.CHD*3;

            activeAI.CHD = 0;
            activeAI.TotalSoldiers = 0;
            activeAI.SoldierAnts = 0;
            if (activeAI.CHD == 0 && activeAI.TotalWorkers < 5)
            {
                return true;
            }
        }
        else
        {
            // Soldiers eat only when workers left CHD positive, at the same rate; each unit of
            // shortfall costs three soldiers.
            activeAI.CHD -= activeAI.TotalSoldiers/3;
            if (activeAI.CHD < 0)
            {
                activeAI.TotalSoldiers += activeAI.CHD * 3;
                activeAI.SoldierAnts += activeAI.CHD * 3;

                activeAI.CHD = 0;
            }
        }
        // Also kills a colony whose workers reached zero or below, whichever branch ran.
        if (activeAI.TotalWorkers <= 0)
        {
            
            return true;
        }

        return false;
    }

    /// <summary>
    /// Applies one event to the colony with the given id. "worker"/"soldier" return ants to the
    /// free pools, while "deadworker"/"deadsoldier" reduce the totals. The "chd"/"prot" amounts
    /// also feed the per-turn collectors that enslaved tribute is drawn from. _threat is read only
    /// by "deadworker". An unknown id is logged, sent to analytics and ignored.
    /// </summary>
    public void Receiver(int activeId, string type, int amount, int _threat = 0)
    {
        AI activeAI = ActiveAIs.Find(i => i.id == activeId);

        if (activeAI == null)
        {
            Debug.Log("AI not found in Receiver");
            Analytics.CustomEvent("AInotFoundinReceiver", new Dictionary<string, object>
            {
                { "count", 1 }
            });
            return;
        }

        switch (type)
        {
            case "chd":
                activeAI.CHD += amount;
                activeAI.PerturnCHDCollector += amount;
                break;
            case "prot":
                activeAI.Prot += amount;
                activeAI.PerturnProtCollector += amount;
                break;
            case "worker":
                activeAI.WorkerAnts += amount;
                break;
            case "soldier":
                activeAI.SoldierAnts += amount;
                break;
            case "deadworker":
                activeAI.TotalWorkers -= amount;
                activeAI.Threat += _threat;
                break;
            case "deadsoldier":
                activeAI.TotalSoldiers -= amount;
                break;
            case "threat":
                activeAI.Threat += amount;
                break;
            // An unrecognised type string is only logged, so a typo in a caller silently drops the
            // event.
            default:
                Debug.Log("Error in Receiver");
                break;
        }

    }

    public GameObject GetAINest(int aiid)
    {
        foreach (AI activeAI in ActiveAIs)
        {
            if (activeAI.id == aiid)
            {
                return activeAI.aiNest;
            }
        }
        return null;
    }

    /// <summary>
    /// Falls back to Caregiver when no colony has the id.
    /// </summary>
    public AntRole GetAntType(int aiid)
    {
        foreach (AI activeAI in ActiveAIs)
        {
            if (activeAI.id == aiid)
            {
                return activeAI.AntType;
            }
        }
        return AntRole.Caregiver;
    }
    /// <summary>
    /// Indices 0–6 map directly, 7–13 wrap onto the same seven colours (9 gives index 2, green),
    /// and -1 gives black.
    /// </summary>
    public UnityEngine.Color GetAntColor(int cindex)
    {
        int cid = cindex;
        if (cid > 6)
            cid -= 7;
        return (cid != -1) ? antColors[cid] : Color.black;
    }

    public AI GetAIColony(int activeId)
    {

        foreach (AI activeAI in ActiveAIs)
        {
            if (activeAI.id == activeId)
            {
                return activeAI;
            }
        }
        return null;
    }
    /// <summary>
    /// Matches the colony's stored "y x" coordinates rather than its nest object's name; null or
    /// empty names return null.
    /// </summary>
    public AI FindAIByTile(string tileName)
    {
        if (tileName == null || tileName == string.Empty)
        {
            return null;
        }
        foreach (AI activeAI in ActiveAIs)
        {
            string nestName = activeAI.y + " " + activeAI.x;
            if (nestName == tileName)
            {
                return activeAI;
            }
        }
        return null;
    }

    public string GetAIName(int activeId)
    {
        AI activeAI = ActiveAIs.Find(i => i.id == activeId);
        if (activeAI != null)
        {
            return activeAI.AiName;
        }
        return "Not found";
    }

    /// <summary>
    /// Lists colony ids one per line, or the text "null" when the list is missing.
    /// </summary>
    public string GetAllAIs()
    {
        string idList = string.Empty;
        if (ActiveAIs != null)
        {
            foreach (AI activeAI in ActiveAIs)
            {
                idList += activeAI.id + "\n";
            }
        }
        else
        {
            idList = "null";
        }
        return idList;
    }
    /// <summary>
    /// Clears every tile owned by the victim, then removes the victim from ActiveAIs. Because of
    /// that removal, callers must not be enumerating ActiveAIs; AITurn queues kills for this
    /// reason.
    /// </summary>
    public void DestroyAI(AI victim)
    {
        foreach (GameObject g in GridBuilder.instance.cellList)
        {
            Tile tile = g.GetComponent<Tile>();
            if (tile.AiID == victim.id)
            {
                // Explored or revealed nests are marked as destroyed and get the destroyed-nest
                // graphic further down.
                if (tile.tileState == TileState.AINestexplored || tile.tileState == TileState.AINestrevealed)
                {
                    tile.tileState = TileState.AINestDestroyed;
                }
                // A live, unrevealed nest is turned back into a regular cell that is Forbidden and
                // empty; the rest of the loop body is skipped for it.
                if (tile.tileState == TileState.AINest)
                {
                    GridBuilder.instance.TurnNestIntoDestroyedNest(g);
                    GridBuilder.instance.TurnDestroyedNestIntoRegular(g);
                    tile.tileState = TileState.Forbidden;
                    tile.TileContentNameOriginal = "Empty";
                    tile.TileContentName = "Empty";
                    tile.RemoveAI();
                    continue;
                }

                // By operator precedence, any carbon is enough. Protein counts only when the tile
                // has no enemy and no mushroom. Either way, an undiscovered tile keeps its state.
                if ((tile.TileContentCarbon > 0 || tile.TileContentProt > 0 && tile.TileHasEnemy == false && !tile.TileHasMushroom) )
                {
                    if (tile.tileState != TileState.Undiscovered && tile.tileState != TileState.UndiscoveredFood)
                        tile.tileState = TileState.HasFood;
                }

                // A depleted tile that still holds the victim's soldiers is shown as holding an
                // enemy again.
                if (tile.AISoldiersOnTile > 0 && tile.tileState == TileState.Depleted)
                {
                    tile.tileState = TileState.HasEnemy;
                    tile.TileHasEnemy = true;
                }

                if (tile.tileState == TileState.AINestDestroyed)
                {
                    GridBuilder.instance.TurnNestIntoDestroyedNest(g);

                    tile.ShowTileText("Ant Colony\ndestroyed");
                }
                else
                {
                    tile.RemoveAI();
                    tile.ShowTileText(tile.TileContentNameOriginal);
                }

                tile.RemoveAI();
            }
        }

        ActiveAIs.Remove(victim);
    }

    /// <summary>
    /// Returns false when the list is missing or no colony has the id.
    /// </summary>
    public bool CheckIFIDExists(int id)
    {
        if (ActiveAIs == null)
        {
            return false;
        }
        foreach (AI k in ActiveAIs)
        {
            if (id == k.id)
            {
                return true;
            }
        }
        return false;
    }


}
