/*
 * Models one computer-run ant colony. It tracks resource stocks (CHD and Prot), free and total
 * worker and soldier counts, their caps, and a list of rooms named by grid coordinates. Property
 * setters enforce the caps. Pushing CHD, TotalWorkers or TotalSoldiers past a cap can add a room
 * through AddNewRoom and lift that cap. HatchAnts reads the balances that CalculatePlayerPotential
 * stores, so that call must come first for them to be current. Request methods lend ants by
 * lowering only the free counts, never the totals. IDs come from AIController and room neighbors
 * from AIBuildGrid.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AI
{
    /// <summary>
    /// Unique per AIController.CheckIFIDExists. Normal colonies count up from 1000 plus the color
    /// index, drone colonies from 2000.
    /// </summary>
    public int id;
    public bool isDroneColony;
    string aiName = string.Empty;
    public int x;
    public int y;
    /// <summary>
    /// The CHD setter can raise chdMax and protMax together, by 100 each time it adds a food store.
    /// </summary>
    public int chd = 50;
    public int chdMax = 150;
    public int protMax = 150;
    /// <summary>
    /// The Prot setter clamps only against protMax and never against zero.
    /// </summary>
    int prot = 50;
    int perturnCHD;
    int perturnProt;
    public int PerTurnCHDIncome;
    public int PerTurnProtIncome;
    /// <summary>
    /// workerAnts and soldierAnts are the ants free to send out. totalWorkers and totalSoldiers
    /// count the whole population, and their setters drive room growth.
    /// </summary>
    public int workerAnts = 30;
    public int workerAntsMax = 30;
    public int soldierAntsMax = 30;
    public int soldierAnts = 10;
    public int totalWorkers = 30;
    public int totalSoldiers = 10;
    /// <summary>
    /// Fixed per species by SetAntType. The Threat setter never lets it go below zero.
    /// </summary>
    int threat = 50;
    public int colorIndex = -1;
    int attackTimer;
    /// <summary>
    /// Player-minus-colony ant differences written by CalculatePlayerPotential and read by
    /// HatchAnts. Both stay zero until the first call.
    /// </summary>
    int wBalance;
    int sBalance;
    /// <summary>
    /// Random per-colony bias added to the balances. wBoffset is a multiple of 5 from -20 to 15,
    /// and sBoffset from -30 to -5, because the integer Random.Range excludes its upper bound.
    /// </summary>
    int wBoffset;
    int sBoffset;
    int aiDifficulty = 50;
    AntRole antType;
    public int queenCount = 1;
    public bool hasCreatedNewNest;
    public bool droneChamberIsActive;
    int enslavedTimer;
    [System.NonSerialized]
    public GameObject aiNest;

    /// <summary>
    /// Names use the "x y" form that AIBuildGrid.TransformNames gives its cells. Every colony
    /// starts with a queen room, a food store and a soldier barracks.
    /// </summary>
    public List<AIRoom> roomList = new List<AIRoom>()
    {
        new AIRoom
        {
            name = "7 3",
            rType = RoomType.queen,
        },
        new AIRoom
        {
            name = "7 4",
            rType = RoomType.foodstorage,
        },
        new AIRoom
        {
            name = "6 4",
            rType = RoomType.soldierbarracks,
        },
    };

    /// <summary>
    /// colorIndex still holds -1 from its initializer here, so cIndex is always taken. The ID
    /// starts at 1000 + cIndex and counts up while AIController reports it taken; for example,
    /// index 2 with 1002 in use gives 1003.
    /// </summary>
    public AI(int cIndex, AntRole aRole = AntRole.standard)
    {
        
        if (colorIndex == -1)
        {
            colorIndex = cIndex;
        }
        sBoffset = Random.Range(-6, 0) * 5;
        wBoffset = Random.Range(-4, 4) * 5;
        int newID = 1000 + cIndex;
        while (AIController.instance.CheckIFIDExists(newID))
        {
            newID++;
        }
        id = newID;
        // SetAntType also sets AntType, AIDifficulty and Threat as a side effect of producing the
        // name.
        aiName = SetAntType(aRole);
    }

    // drone col generation constructor
    public AI(bool isDrone)
    {
        // Drone colonies use color index 4. Setting TotalWorkers to 30 equals workerAntsMax, so no
        // barracks room is added here.
        colorIndex = 4;
        int newID = 2000;
        while (AIController.instance.CheckIFIDExists(newID))
        {
            newID++;
        }
        id = newID;
        aiName = "Drone";
        AntType = AntRole.standard;
        AIDifficulty = 50;
        Threat = 0;
        TotalSoldiers = 0;
        TotalWorkers = 30;
        SoldierAnts = 0;
        WorkerAnts = 30;
        isDroneColony = true;

    }

    //getters/setters
    public string AiName
    {

        get { return aiName; }

    }
    public int CHD
    {
        // If CHD goes over chdMax while below TotalSoldiers + 3 × TotalWorkers, a food store is
        // added and both caps rise by 100; otherwise the value is clamped. With 30 workers and 10
        // soldiers the limit is 100, so 160 clamps to 150. With 60 workers the limit is 190, so
        // 160 lifts chdMax to 250 and is kept.
        get { return chd; }
        set
        {
            chd = value;
            if (chd > chdMax)
            {
                if (chd < (TotalSoldiers + (TotalWorkers*3)))
                {
                    AddNewRoom(RoomType.foodstorage);
                    chdMax += 100;
                    protMax += 100;
                    if (chd > chdMax)
                    {
                        chd = chdMax;
                    }
                }
                else
                {
                    chd = chdMax;
                }
            }
        }
    }
    public int Prot
    {
        get { return prot; }
        set
        {
            prot = value;
            if (prot > protMax)
            {
                prot = protMax;
            }
        }
    }
    public int PerturnCHDCollector
    {
        get { return perturnCHD; }
        set { perturnCHD = value; }
    }
    public int PerturnProtCollector
    {
        get { return perturnProt; }
        set { perturnProt = value; }
    }
    public int WorkerAnts
    {
        get { return workerAnts; }
        set { workerAnts = value; }
    }
    public int SoldierAnts
    { 
        get { return soldierAnts; }
        set { soldierAnts = value; }
    }
    public int TotalWorkers
    {
        get { return totalWorkers; }
        // Negatives become 0. Going over the cap adds one worker barracks and raises the cap by
        // 50, once per set, then clamps. For example, a cap of 30 and a value of 100 gives a cap
        // of 80 and 80 workers. The cap rises even when AddNewRoom places no room.
        set
        {
            totalWorkers = value;
            totalWorkers = totalWorkers < 0 ? 0 : totalWorkers;
            if (totalWorkers > workerAntsMax)
            {
                AddNewRoom(RoomType.workerbarracks);
                workerAntsMax += 50;
                if (totalWorkers > workerAntsMax)
                {
                    totalWorkers = workerAntsMax;
                }
            }
        }
    }
    public int TotalSoldiers
    {
        get { return totalSoldiers; }
        // Same pattern as TotalWorkers, but the soldier cap grows by 30 and a soldier barracks is
        // added.
        set
        {
            totalSoldiers = value;
            totalSoldiers = totalSoldiers < 0 ? 0 : totalSoldiers;
            if (totalSoldiers > soldierAntsMax)
            {
                AddNewRoom(RoomType.soldierbarracks);
                soldierAntsMax += 30;
                if (totalSoldiers > soldierAntsMax)
                {
                    totalSoldiers = soldierAntsMax;
                }
            }
        }

    }
    public int Threat
    {
        get { return threat; }
        set 
        { 
            threat = value;
            if (threat < 0)
            {
                threat = 0;
            }
        }
    }
    public int AIDifficulty
    {
        get { return aiDifficulty; }
        set { aiDifficulty = value; }
    }
    public int AttackTimer
    {
        get { return attackTimer; }
        set { attackTimer = value; }
    }
    public AntRole AntType
    {
        get { return antType; }
        set { antType = value; }
    }
    public int EnslavedTimer
    {
        get { return enslavedTimer; }
        set { enslavedTimer = value; }
    }
    //methods
    public void CalculatePlayerPotential()
    {
        // A positive result means the player has more free ants than this colony, shifted by the
        // colony's random offsets.
        wBalance = GameLogic.instance.WorkerAnts - WorkerAnts + wBoffset;
        sBalance = GameLogic.instance.SoldierAnts - SoldierAnts + sBoffset;
    }
    /// <summary>
    /// Removes the workers it returns from WorkerAnts only. mode true decides by food need, and
    /// mode false lends up to a third of the free workers. Returns 0 when no workers are free.
    /// </summary>
    public int RequestWorkerForHarvest(int chdOnTile, bool mode)
    {
        // only ned as much as is needed for full collection
        if (WorkerAnts > 0)
        {
            if (mode)
            {
                // When CHD is below three per free ant, send just enough workers to match
                // chdOnTile, or all of them if there are fewer.
                if (CHD < ((WorkerAnts + SoldierAnts)*3))
                {
                    if (WorkerAnts >= chdOnTile)
                    {
                        WorkerAnts -= chdOnTile;
                        return chdOnTile;
                    }
                    int swapVar = WorkerAnts;
                    WorkerAnts = 0;
                    return swapVar;
                }
                else
                {
                    if (WorkerAnts > 10)
                    {
                        // Sends a random multiple of 10 below the free count. For 45 workers:
                        // 45/10 = 4, Random.Range(1, 4) gives 1 to 3, so 10, 20 or 30 are sent.
                        int workersSent = WorkerAnts / 10;
                        workersSent = Random.Range(1, workersSent);
                        workersSent *= 10;
                        WorkerAnts -= workersSent;
                        return workersSent;
                    }
                    else
                    {
                        int swapVar = WorkerAnts;
                        WorkerAnts = 0;
                        return swapVar;
                    }
                }
            }
            else
            {
                // For example, 30 workers give a pool of 10. A tile of 5 sends 5, and a tile of 20
                // sends the whole pool of 10.
                int workerPool = WorkerAnts/3;
            
                if (workerPool > chdOnTile)
                {
                    WorkerAnts -= chdOnTile;
                    return chdOnTile;
                }
                else
                {
                    WorkerAnts -= workerPool;
                    return workerPool;
                }
            }
            
        }
        return 0;
    }
    public int RequestSoldiersForFight()
    {
        // Lends at most 30 soldiers, or all remaining ones if fewer, lowering SoldierAnts but not
        // TotalSoldiers.
        if (SoldierAnts >= 30)
        {
            SoldierAnts -= 30;
            return 30;
        }
        int swapVar = SoldierAnts;
        SoldierAnts = 0;
        return swapVar;
    }
    string SetAntType (AntRole aRole)
    {
        // Maps the role to an index 0 to 3. standard picks one at random, and unlisted roles fall
        // back to 0. The index then sets species, difficulty and threat, and returns the display
        // name.
        string typeName = string.Empty;
        int rand = 0;
        switch (aRole)
        {
            case AntRole.AIFireAnt:
                rand = 0;
                break;
            case AntRole.AIHoney:
                rand = 1;
                break;
            case AntRole.AIDriver:
                rand = 2;
                break;
            case AntRole.AICarpenter:
                rand = 3;
                break;
            default:
                rand = 0;
                break;
            case AntRole.standard:
                rand = Random.Range(0, 4);
                break;
        }
        switch (rand)
        {
            case 0:
                typeName = "Fire";
                AntType = AntRole.AIFireAnt;
                AIDifficulty = 50;
                Threat = 100;
                break;
            case 1:
                typeName = "Honey Pot";
                AntType = AntRole.AIHoney;
                AIDifficulty = 40;
                Threat = 0;
                break;
            case 2:
                typeName = "Driver";
                AntType = AntRole.AIDriver;
                AIDifficulty = 60;
                Threat = 150;
                break;
            case 3:
                typeName = "Carpenter";
                AntType = AntRole.AICarpenter;
                AIDifficulty = 50;               
                Threat = 0;
                break;

            default:
                typeName = "Fire";
                AntType = AntRole.AIFireAnt;
                AIDifficulty = 50;
                Threat = 100;
                break;
        }
        return typeName;
    }
    public void HatchAnts()
    {
        bool hatchW = false;
        bool hatchS = false;
        
        //is there enough resources to sustain hatching
        if (Prot > 60 && CHD > (TotalWorkers + TotalSoldiers) && AttackTimer == 0)
        {
            // While either population is small, workers are kept at twice the soldiers; at exactly
            // twice, soldiers are hatched.
            if (TotalWorkers < 60 || TotalSoldiers < 30)
            {
                if (TotalWorkers < (TotalSoldiers * 2))
                {
                    hatchW = true;
                }
                else
                {
                    hatchS = true;
                }
            }
            else
            {
                // Once both populations are large, the player balances decide. When neither test
                // passes, nothing hatches this call.
                if (TotalWorkers < (TotalSoldiers *2) && wBalance > -20)
                {
                    hatchW = true;
                }else
                {
                    if (TotalWorkers > (TotalSoldiers * 2) && sBalance > 20)
                    {
                        hatchS = true;
                    }
                }
            }
            // Each ant costs 6 Prot. For example, Prot 90 gives maxHatch 14, so 5 to 13 workers
            // hatch, costing at most 78.
            int maxHatch = (Prot - 6)/6;
            
            if (hatchW)
            {
                int trueHatch = Random.Range(5, maxHatch);
                TotalWorkers += trueHatch;
                WorkerAnts += trueHatch;
                Prot -= trueHatch*6;
            }else if (hatchS)
            {
                // 5 to 10 soldiers, costing up to 60 Prot. Since Prot is above 60 here, the result
                // stays positive.
                int trueHatch = Random.Range(5, 10 + 1);
                TotalSoldiers += trueHatch;
                SoldierAnts += trueHatch;
                Prot -= trueHatch * 6;
            }
        }
    }
    void FindFreeRoomNeighbor()
    {
        // Grows the room list to 10 by picking a random room, then a random grid neighbor of it,
        // adding it with a random type 0 to 5 when the name is new. It keeps trying until the list
        // holds 10 rooms.
        while (roomList.Count < 10)
        {
            int findRoom = Random.Range(0, roomList.Count);
            string neighborName = AIBuildGrid.instance.GetRandomNeighbor(roomList[findRoom].name);
            if (roomList.Find(i => i.name == neighborName) ==  null)
            {
                roomList.Add(new AIRoom() { name = neighborName, rType = (RoomType)Random.Range(0,6) });
            }
        }
    }
    void AddNewRoom(RoomType rType)
    {
        // Makes at most 500 attempts to find an unused neighbor of a random existing room. If all
        // fail, it returns without adding anything.
        for (int i = 500; i > 0; i--)
        {
            int findRoom = Random.Range(0, roomList.Count);
            string neighborName = AIBuildGrid.instance.GetRandomNeighbor(roomList[findRoom].name);
            if (roomList.Find(r => r.name == neighborName) == null)
            {
                roomList.Add(new AIRoom() { name = neighborName, rType = rType });
                return;
            }
        }
    }
    bool DoesRoomExist(RoomType rtype)
    {
        foreach (AIRoom i in roomList)
        {
            if (i.rType == rtype)
            {
                return true;
            }
        }
        return false;
    }
    public void BuildRandomRoom()
    {
        // Random.Range(0, 101) yields 0 to 100, so 34 of 101 outcomes build a room.
        if (Random.Range(0, 101) <= 33)
        {
            //build random room
            if (TotalWorkers >= 120 && !DoesRoomExist(RoomType.dronebarracks))
            {
                AddNewRoom(RoomType.dronebarracks);
                droneChamberIsActive = true;

                return;
            }
            // Values are cast straight to RoomType. 5, 14 and 15 appear twice, so they come up
            // twice as often as the others.
            int[] arr = new int[] {4,5,6,7,14,15,17,5,14,15};
            int idx = Random.Range(0, arr.Length);
            RoomType rtype = (RoomType)arr[idx];
            AddNewRoom(rtype);
        }
    }

    public void SpawnDroneNest()
    {
        // Only a non-drone colony with an active drone chamber may spawn a nest, and at most once,
        // because of hasCreatedNewNest.
        if (!droneChamberIsActive || isDroneColony || hasCreatedNewNest)
        {
            return;
        }
        // Values 0, 1 and 2 out of 101 pass, roughly a 3 percent chance per call.
        if (Random.Range(0, 101) < 3)
        {
            AIController.instance.AddDroneAI(false, AntType);
            hasCreatedNewNest = true;
        }
    }
}
