using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

/// <summary>
/// This clever class controls the logic of the game and much more!
/// </summary>
public class GameLogic : MonoBehaviour
{

    #region Variables

    //Static instance of the Singleton Pattern so we can access the variables without referencing them to any class. We are using the static instance all over our code.
    public static GameLogic instance;

    //Integer to save the current amount of Worker Ants
    public int workerAnts = 20;
    //Integer to save the Worker Maximum
    public int workerMax = 30;
    //Integer to save the current amount of Soldier Ants
    public int soldierAnts;
    //Integer to save the Soldier Maximum
    public int soldierMax;
    //Integer to save the amount of Worker Ants, which died this year
    public int deadWorkerAnts;
    //Integer to save the amount of Soldier Ants, which died this year
    public int deadSoldierAnts;
    //Integer to save the amount of all dead ants
    public int deadAnts;
    //Integer which saves the amount of dead ants for stats measurements
    public int totaldead;
    //Integer to save the amount of protein the nest has
    public int foodProtein = 20;
    //Integer to save the amount of carbonhydrates the nest has
    public int foodCarbon = 100;
    //Integer to save how much protein the nest can store
    public int proteinMax = 150;
    //Integer to save how much carbonhydrates the nest can store
    public int carbonMax = 150;
    //Integer to save how much resource the nest has to build new rooms (get them by killing mobs on tile)
    public int constructionMaterial = 10;
    //Integer to save how much resource the nest can store
    public int constructionMaterialMax = 20;


    //Integer to save how STRONG the overall soldiers are to strike back mob-attacks on tiles
    public int soldierStrength = 50;

    //Integer to save the amount of carbonhydrates left at the end of the last turn
    public int carbonLastTurn;

    //Bool if rewarded ad was watched at least once and we should forget or not about Advertisements
    public bool hasWatchedRewardedAd;

    //Some Bools to send a Message and warn the user about a Negative Event in the Nest
    public bool NM_repair;
    public bool NM_remove;
    public bool NM_expand;
    public bool NM_hibernate;

    //Bool when the Player won the game
    public bool gameWon;

    //Making two Text variables that we set later
    private Text foodCarbonLabel, foodProteinLabel;

    public EventPanelData eventData = new EventPanelData();

    //Bool if the escape menu may be opened
    private bool allowedToUSeEscape;

    //Link to the GUI elements
    public GUILink guiLink;

    //Audio sources whose volume is loaded from the player prefs
    public AudioSource bg_nest;
    public AudioSource bg_map;
    public AudioSource interF;
    public AudioSource interFDeathBell;
    public AudioSource antsdied;

    //Start value for the AI, set by a slider
    public int aiStartValue;

    //Statistics of the current game
    public Stats gameStats = new Stats();

    //Integer to save the amount of Larva in the nest
    private int larva;
    //returns back the int larva
    //returns and sets the Larva Variable on start
    public int Larva
    {
        get
        {
            return larva;
        }
        set
        {
            larva = value;
            guiLink.antEggLabel.text = larva.ToString();
            // When larva are back, the drone button stays locked while a release is running, so
            // only ReleaseDrones' lock decides it.
            if (larva <= 0)
            {
                // Turn off ant hatching when there no larva for it
                guiLink.hatchWorkersButton.interactable = false;
                guiLink.hatchSoldiersButton.GetComponent<Button>().interactable = false;
                guiLink.hatchDroneButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                // Turn it back on
                guiLink.hatchWorkersButton.interactable = true;
                guiLink.hatchSoldiersButton.GetComponent<Button>().interactable = true;
                //When no drones are leaving
                if (dronesLeaving == false)
                {
                    guiLink.hatchDroneButton.GetComponent<Button>().interactable = true;
                }
            }
        }
    }
    //Integer to save the amount of Eggs in the nest
    private int eggs;
    //returns back the int eggs
    //returns and sets the Eggs Variable on start
    public int Eggs
    {
        get
        {
            return eggs;
        }
        set
        {
            eggs = value;
            guiLink.eggCounterText.text = eggs.ToString();
        }
    }

    //Variable which holds the drone stage to report in the next event
    private int droneStageToReport = -1;

    //Override Event which let's manager or host change the next event
    public string eventOverride = string.Empty;

    //Integer to save the amount of Drones in the nest
    private int drones =0;
    //returns back the int drones
    //returns and sets the Drones Variable on start
    public int Drones
    {
       
        get
        {
            return drones;
        }
        set
        {
            drones = value;
            guiLink.droneLabel.text = drones.ToString();
        }
    }

    //Integer to save the Nest Health (100 is the highest;0 is meaning collapse)
    public int nestHealth = 100;
    //Double to save the current Nest Health Factor (This factor is for balance reasons when we want to change how much ants can stores are effected by the health)

    public double nestHealthFactor = 1;
    //returns and sets the Nest Health Variable on start
    //if the nestHealth goes under 80 We will set up a tutorial to raise awareness about declining nest health
    public int NestHealth
    {
        get
        {
            return nestHealth;
        }
        set
        {
            nestHealth = value;
            // The value is clamped to 0..100 before the label and tutorial check use it. The
            // collapse check is elsewhere, this setter only clamps.
            if (nestHealth > 100)
            {
                nestHealth = 100;
            }
            else if (nestHealth < 0)
            {
                nestHealth = 0;
            }
            guiLink.nestHealth.text = nestHealth.ToString();
            // This is called again on each set while health is 80 or below, so ShowTutorial is
            // relied on to handle repeats.
            if (nestHealth<=80)
                TutorialControl.instance.ShowTutorial("health");
        }
    }


    //Integer to save the Maximum Proteins on the nest
    //This one is different to how Worker and Soldier works
    public int ProteinMax
    {
        get
        {
            //returns proteinMax multiplied with the nest health factor
            return (int)(proteinMax * nestHealthFactor);
        }
        set
        {
            //sets proteinMax, the value before the health factor
            proteinMax = value;
        }
    }

    //Integer to save the Maximum Carbonhydrates on the nest
    //This one is different to how Worker and Soldier works
    public int CarbonMax
    {
        get
        {
            //returns carbonMax multiplied with the nest health factor
            return (int)(carbonMax * nestHealthFactor);
        }
        set
        {
            //sets carbonMax, the value before the health factor
            carbonMax = value;
        }
    }

    //returns workerMax less the dead workers, multiplied with the nest health factor
    public int WorkerMax
    {
        get
        {
            // Dead workers that have not been cleared take up room. E.g. workerMax 30, 6 dead and
            // health factor 0.5 give (30-6)*0.5 = 12. The result is never negative.
            if(workerMax-DeadWorkerAnts >= 0)
            return (int)((workerMax-DeadWorkerAnts) * nestHealthFactor);
            else {
                return 0;
            }
        }
        set
        {
            workerMax = value;
        }
    }

    //returns soldierMax less the dead soldiers, multiplied with the nest health factor
    public int SoldierMax
    {
        get
        {
            // Same rule as WorkerMax: each dead soldier lowers the cap by one before the health
            // factor is applied, and the value stops at 0.
            if (soldierMax - DeadSoldierAnts >= 0)
                return (int)((soldierMax - DeadSoldierAnts) * nestHealthFactor);
            else
            {
                return 0;
            }
        }
        set { soldierMax = value; }
    }

    //Returns and sets the current count of deadAnts
    //if set it will detect how many ants died over the years by adding the value to totaldead var
    //also if dead ants is over 0 it will set a tutorial so the player know they should keep an eye on the nest
    public int DeadAnts
    {
        get
        {
            return deadAnts;
        }
        set
        {
            // Only increases are added to totaldead, so clearing bodies lowers deadAnts without
            // lowering the lifetime count.
            if (value > deadAnts)
            {
                totaldead += value - deadAnts;
            }

            deadAnts = value;
            guiLink.deadAntsLabel.text = deadAnts.ToString();

            //When dead ants is changed, update this as well because it changes the output on the screen
            //Its nicer to call it extra in theory
            WorkerAnts = WorkerAnts;
            SoldierAnts = SoldierAnts;
            if (deadAnts>0)
                TutorialControl.instance.ShowTutorial("dead");
        }
    }

    //Returns and sets the current count of deadworkerAnts
    //if set it will add the value to deadAnts count
    public int DeadWorkerAnts
    {
        get
        {
            return deadWorkerAnts;
        }
        set
        {
            deadWorkerAnts = value;
            // Clearing more bodies than exist (for example NM_Effect removing 4) stops at zero.
            if (deadWorkerAnts < 0)
            {
                deadWorkerAnts = 0;
            }
            // deadAnts is always recomputed as the sum of the two kinds, so it cannot be set on
            // its own without being overwritten.
            DeadAnts = deadSoldierAnts + deadWorkerAnts;
        }
    }

    //Returns and sets the current count of deadSoldierAnts
    //if set it will add the value to deadAnts count
    public int DeadSoldierAnts
    {
        get
        {
            return deadSoldierAnts;
        }
        set
        {
            deadSoldierAnts = value;
            if (deadSoldierAnts < 0)
            {
                deadSoldierAnts = 0;
            }
            DeadAnts = deadSoldierAnts + deadWorkerAnts;
        }
    }
    //Returns and sets the current count of ConstructionMaterial
    public int ConstructionMaterial
    {
        get
        {
            return constructionMaterial;
        }
        set
        {
            constructionMaterial = value;
            // The cap is compared with the health-scaled maximum, so when nest health falls, the
            // next set cuts the stored amount down to the smaller limit.
            if (constructionMaterial > ConstructionMaterialMax)
            {
                constructionMaterial = ConstructionMaterialMax;
            }
            guiLink.constructionMaterialLabel.text = constructionMaterial.ToString() + "/" + ConstructionMaterialMax.ToString();
        }
    }

    //Integer to save the maximum of Construction Material on the nest
    public int ConstructionMaterialMax
    {
        get
        {
            //returns constructionMaterialMax multiplied with the nest health factor
            return (int)(constructionMaterialMax * nestHealthFactor);
        }
        set
        {
            //sets constructionMaterialMax, the value before the health factor
            constructionMaterialMax = value;
        }
    }

    //Returns and sets the current count of foodProtein
    public int FoodProtein
    {
        get
        {
            return foodProtein;
        }
        set
        {
            foodProtein = value;
            // Only the upper bound is clamped here. A negative value is kept until a caller clamps
            // it, as Feed does at its end.
            if (foodProtein > ProteinMax)
            {
                foodProtein = ProteinMax;
            }
            foodProteinLabel.text = foodProtein.ToString() + "/" + ProteinMax.ToString();
        }
    }

    //Returns and sets the current count of foodCarbon
    public int FoodCarbon
    {
        get
        {
            return foodCarbon;
        }
        set
        {
            foodCarbon = value;
            if (foodCarbon > CarbonMax)
            {
                foodCarbon = CarbonMax;
            }
            foodCarbonLabel.text = foodCarbon.ToString() + "/" + CarbonMax.ToString();
        }
    }

    //Returns and sets the current count of lice
    public int lice;
    public int Lice
    {
        get
        {
            return lice;
        }
        set
        {
            lice = value;
            guiLink.lice.text = lice.ToString();
        }
    }

    //Returns and sets the current count of mushroom
    public int mushroom;
    public int Mushroom
    {
        get
        {
            return mushroom;
        }
        set
        {
            mushroom = value;
            guiLink.mushrooms.text = mushroom.ToString();
        }
    }


    //A grid variable, the most important variable of the game, It is the grid/map which we build/control/show to the player
    public GameObject grid;
    //A GridLogic variable, a link to script
    public MapLogic gridLink;

    //A room, it is for the aka tutorial "Your nest-expanding is limited!
    public GameObject roomFinishedIn;

    //The different seasons, stores sprites for seasons!
    public GameObject seasonGroup;

    //Integer to save the current turn, 
    //0 = January - (First Spring)
    //1 = February - 2nd Spring
    //2 = March - Summer
    //3 = April - Summer
    //4 = May - Summer
    //5 = June - Beginning AutumnEnd Summer
    //6 = July - Mid Autumn
    //7 = August - Mid Autumn
    //8 = September - End Autumn
    //9 = October - Beginning Winter
    //10 = November - Mid Winter
    //11 = December - End Winter
    public int turn;

    //Count the years (years since start)
    private int yearCounter;

    //A script variable 
    public BuildLogic buildLogic;

    //is it winter
    public bool isItWinter = false;

    public int score = 0;


    //GameObject where the Sprites holder/group are
    public GameObject eggSpriteHolder;

    #region Sprites
    //GameObject Array of Sprites to control them easily - of seasons!
    public GameObject[] seasons = new GameObject[12];
    #endregion

    //gives a base for increasing function
    public int getAntsCounter = 24;
    public int getCHDCounter = 24;
    public int getProtCounter = 24;

    //GameObject Array of EggSprites to control them easily - of eggs!
    GameObject[] eggSprites = new GameObject[21];

    //Button to release drone ants

    public GameObject releaseDroneButton;
    //Text that works in tandem with above variable.

    public Text releaseDroneButtonText;

    //Transformation of eggSprites[] which contain a GameObject to a List of EggLogic named eggLine which contain INT logic
    public List<EggLogic> eggLine = new List<EggLogic>();


    #region STARTVALUES
    public int workerStartValue = 20;

    //Start to set how much CHD Nest should have on Start

    public int chdStartValue = 100;

    //Start to set how much Protein Nest should have on Start

    public int protStartValue = 20;
    //Start to set how much Material Nest should have on Start
    public int materialStartValue = 10;
    #endregion

    //Bool if the drones are currently leaving the nest
    public bool dronesLeaving = false;
    //Integer to save the drones Stages(4 stages)
    public int droneStages = 0;

    //Hidden feature in test state, for Scoring system.
    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
        }
    }

    //Years since start
    public int YearCounter
    {
        get
        {
            return yearCounter;
        }
        set
        {
            yearCounter = value;
        }
    }

    //Returns and sets the current count of WorkerAnts
    public int WorkerAnts
    {
        get
        {
            return workerAnts;
        }
        set
        {
            workerAnts = value;
            // Workers may go over the cap, since caps drop when ants die or the nest decays. The
            // label turns red instead of the value being clamped, and the surplus is trimmed at
            // the year change.
            if (workerAnts > WorkerMax)
            {
                guiLink.antWorkerLabel.color = Color.red;
            }
            else
            {
                guiLink.antWorkerLabel.color = Color.white;
            }
            guiLink.antWorkerLabel.text = workerAnts.ToString() + "/" + WorkerMax.ToString();
        }
    }


    //Returns and sets the current count of SoldierAnts
    public int SoldierAnts
    {
        get
        {
            return soldierAnts;
        }
        set
        {
            soldierAnts = value;
            if (soldierAnts > SoldierMax)
            {
                guiLink.antSoldierLabel.color = Color.red;
            }
            else
            {
                guiLink.antSoldierLabel.color = Color.white;
            }
            guiLink.antSoldierLabel.text = soldierAnts.ToString() + "/" + SoldierMax.ToString();
        }
    }

    //Returns and sets whether the escape menu may be opened
    public bool AllowedToUseEscape
    {
        get
        {
            return allowedToUSeEscape;
        }
        set
        {
            allowedToUSeEscape = value;
        }
    }

    //These functions set the start values from the sliders
    public void SetWorkerStart(float sliderValue)
    {
        // The slider sets both the value kept for the new game and the live count, so the label
        // updates at once.
        workerStartValue = WorkerAnts = (int)sliderValue;
    }

    public void SetCHDStart(float sliderValue)
    {
        chdStartValue = FoodCarbon = (int)sliderValue;
    }

    public void SetProtStart(float sliderValue)
    {
        protStartValue = FoodProtein = (int)sliderValue;
    }

    public void SetMaterialStart(float sliderValue)
    {
        materialStartValue = ConstructionMaterial = (int)sliderValue;
    }

    public void SetAIStart(float sliderValue)
    {
        aiStartValue = (int)sliderValue;
    }

    public void NestMaintenance(int selection)
    {
        switch (selection)
        {
            case 0:
                // Each toggle keeps 5 workers out of the nest while the job runs. Turning it off
                // gives the same 5 back, so the flag and the worker count must always change
                // together.
                if (NM_repair == true)
                {
                    NM_repair = false;
                    WorkerAnts += 5;
                    GUILink.guiLink.NM_Repair.text = "Send";
                }
                else
                {
                    // Starting a job needs 5 free workers. Otherwise error 3 is shown and the flag
                    // stays off.
                    if (WorkerAnts >= 5)
                    {
                        NM_repair = true;
                        WorkerAnts -= 5;
                        GUILink.guiLink.NM_Repair.text = "Working";
                    }
                    else
                    {
                        guiLink.ShowErrorMessage(3);
                    }
                }
                break;
            case 1:
                if (NM_remove == true)
                {
                    NM_remove = false;
                    WorkerAnts += 5;
                    GUILink.guiLink.NM_Remove.text = "Send";
                }
                else
                {
                    if (WorkerAnts >= 5)
                    {
                        NM_remove = true;
                        WorkerAnts -= 5;
                        GUILink.guiLink.NM_Remove.text = "Working";
                    }
                    else
                    {
                        guiLink.ShowErrorMessage(3);
                    }
                }
                break;
            case 2:
                if (NM_expand == true)
                {
                    NM_expand = false;
                    WorkerAnts += 5;
                    GUILink.guiLink.NM_Expand.text = "Send";
                }
                else
                {
                    if (WorkerAnts >= 5)
                    {
                        NM_expand = true;
                        WorkerAnts -= 5;
                        GUILink.guiLink.NM_Expand.text = "Working";
                    }
                    else
                    {
                        guiLink.ShowErrorMessage(3);
                    }
                }
                break;
            case 3:
                {
                    // Hibernation reserves no workers. It only changes the next-turn button so
                    // that NextTurn skips to the end of the year.
                    if (NM_hibernate == true)
                    {
                        NM_hibernate = false;
                        GUILink.guiLink.NM_HibernateButton.GetComponentInChildren<Text>().text = "Hibernate";
                        GUILink.guiLink.nextTurnButtonText.text = "Next Turn";
                    }
                    else
                    {
                        NM_hibernate = true;
                        GUILink.guiLink.NM_HibernateButton.GetComponentInChildren<Text>().text = "Planned";
                        GUILink.guiLink.nextTurnButtonText.text = "Hibernate";
                    }
                }
                break;
        }
        // Toggling changes WorkerAnts through the setter; this call also brings the other labels
        // up to date.
        UpdateNumbers();
    }


    private void Awake()
    {
        //Setting again for example when other script call it and we have to set the instance again
        instance = this;
    }

    public void SpawnAnts()
    {
        //Calling AntController SyncAnts()
        guiLink.antController.SyncAnts();
    }

    private void Start()
    {
        if (PlayerPrefs.HasKey("volumeBg"))
        {
            bg_map.volume = bg_nest.volume = PlayerPrefs.GetFloat("volumeBg");
        }

        if (PlayerPrefs.HasKey("volumeInterF"))
        {
            interF.volume = PlayerPrefs.GetFloat("volumeInterF");
            interFDeathBell.volume = PlayerPrefs.GetFloat("volumeInterF");
            antsdied.volume = PlayerPrefs.GetFloat("volumeInterF");
        }

        if (PlayerPrefs.HasKey("quality"))
        {
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality"), applyExpensiveChanges:true);
        }

        //Gets in the food carbon label (text)
        guiLink = GetComponent<GUILink>();
        foodCarbonLabel = guiLink.foodCarbonLabel;
        //Gets in the food protein label (text)
        foodProteinLabel = guiLink.foodProteinLabel;
        //Calls the updates numbers (inits all labels)
        UpdateNumbers();
        //gets in the grid logic (to controll the grid!)
        gridLink = MapLogic.instance;


        // The season sprites are taken from the child order, so the 12 children must be in turn
        // order (index 0 = January). More than 12 children would run past the array.
        int x = 0;
        foreach (Transform t in seasonGroup.transform)
        {
            seasons[x] = t.transform.gameObject;
            x++;
        }

        //Same thing with eggs
        x = 0;
        // The egg sprites follow child order too. The array holds 21, so the holder must not have
        // more children than that.
        foreach (Transform t in eggSpriteHolder.transform)
        {
            eggSprites[x] = t.transform.gameObject;
            x++;
        }

        // This is the starting point for the per-turn carbon change, set after the labels and the
        // start values are in place.
        carbonLastTurn = FoodCarbon;

        gameStats = new Stats();

    }
    #endregion

    #region Limitations

    #endregion

    #region Update/Frame Methodes

    /// <summary>
    /// Called every Frame - updates
    /// </summary>
    private void Update()
    {
        //Checked if the Input was escape/esc and if it was, it activates the ESCAPE Menu.
        if (Input.GetKey("escape") && allowedToUSeEscape == true)
        {
            guiLink.escMenu.SetActive(true);
        }

        #region Hidden Debuging Funcions

        //Things to add things after they are usefull by otherwise secret key.
        if (Input.GetButtonUp("f10"))
        {
            Debug.Log("Added 10 Soldiers");
            SoldierMax += 10;
            SoldierAnts += 10;
        }

        if (Input.GetButtonUp("f9"))
        {
            Debug.Log("Added 10 Drones");
            Drones += 10;
        }


        //Saves a screenshot with a random file name
        if (Input.GetButtonUp("f8"))
        {
            // The file name is random and not checked, so a later screenshot can overwrite an
            // earlier one with the same number.
            string file_name = UnityEngine.Random.Range(1000, 999999).ToString();
            Application.CaptureScreenshot(file_name + ".png", 2);
        }
        #endregion
    }

    #endregion

    #region SetPlayerPrefsdata

    public void TempAddSoldiers()
    {
        SoldierMax += 5;
        SoldierAnts += 5;
    }

    #endregion

    #region Nest Maintenance

    //Called the later values change, to give some benefits after aquiring the "Nest Maintenance" Building
    private void NM_Effect()
    {
        if (NM_repair == true)
        {
            NestHealth += 4;
        }

        if (NM_remove == true)
        {
            // Both dead counts are lowered by 4 each turn. The setters stop at zero and keep
            // deadAnts and the labels in step.
            DeadSoldierAnts -= 4;
            DeadWorkerAnts -= 4;
        }

        if (NM_expand == true)
        {
            // The raw fields are changed, not the properties, so the health factor is applied when
            // they are read. Room grows by a lasting +3 food, +1 material and +1 worker each turn.
            carbonMax += 3;
            proteinMax += 3;
            constructionMaterialMax += 1;
            workerMax += 1;

            // The soldier cap grows only while at least one soldier barracks exists.
            bool soldierBuildingStateFound = false;

            foreach (BuildCell buildingCell in guiLink.buildingGridLogic.MBs)
            {

                if (buildingCell.roomType == RoomType.soldierbarracks)
                {
                    soldierBuildingStateFound = true;
                    break;
                }
            }

            if (soldierBuildingStateFound)
                soldierMax += 1;
        }

        UpdateNumbers();
    }

    #endregion

    /// <summary>
    /// Method to spend 4 protein when hatching a workerAnt
    /// </summary>
    /// 

    #region Hatcheries

    public void HatchWorker()
    {
        // The order of the error checks sets which message the player sees when several conditions
        // fail: no larva first, then protein, then the cap.
        if (Larva > 0 && foodProtein >= 4 && WorkerAnts < WorkerMax)
        {
            Larva--;
            WorkerAnts++;
            FoodProtein -= 4;
            Score += 10;
            guiLink.antController.SpawnAnt(AntRole.Worker);

            if (gameStats != null)
                gameStats.hatchedWorkers++;
        }
        else if (Larva <= 0)
        {
            guiLink.ShowErrorMessage(2);
        }
        else if (foodProtein < 4)
        {
            guiLink.ShowErrorMessage(5);
        }
        else if (WorkerAnts >= WorkerMax)
        {
            guiLink.ShowErrorMessage(10);
        }

    }

    /// <summary>
    /// Method to spend 5 protein when hatching a soldierAnt
    /// </summary>
    /// 
    public void HatchSoldier()
    {
        if (Larva > 0 && FoodProtein >= 5 && SoldierAnts < SoldierMax)
        {
            Larva--;
            SoldierAnts++;
            FoodProtein -= 5;
            Score += 15;
            guiLink.antController.SpawnAnt(AntRole.Soldier);

            if (gameStats != null)
                gameStats.hatchedSoldiers++;
        }
        else if (Larva <= 0)
        {
            guiLink.ShowErrorMessage(2);
        }
        else if (FoodProtein < 5)
        {
            guiLink.ShowErrorMessage(5);
        }
        else if (SoldierAnts >= SoldierMax)
        {
            guiLink.ShowErrorMessage(10);
        }
    }

    public void HatchDrone()
    {
        // While drones are leaving, hatching drones is ignored with no message, since the button
        // is disabled at that time anyway.
        if (dronesLeaving== false)
        {
            // A drone costs 15 protein and 15 carbohydrates. The error checks below keep the same
            // order as the other hatch methods.
            if (Larva > 0 && FoodProtein >= 15 && FoodCarbon >= 15)
            {
                Larva--;
                Drones++;
                FoodProtein -= 15;
                FoodCarbon -= 15;
                Score += 20;
                guiLink.antController.SpawnAnt(AntRole.Drone);

                if (gameStats != null)
                    gameStats.hatchedDrones++;
            }
            else if (Larva <= 0)
            {
                guiLink.ShowErrorMessage(2);
            }
            else if (foodProtein < 15)
            {
                guiLink.ShowErrorMessage(5);
            }
            else if (FoodCarbon < 15)
            {
                guiLink.ShowErrorMessage(6);
            }
        }

    }
    #endregion

    /// <summary>
    /// Method to spend 4 protein (2 with a nursery) when laying an egg
    /// Adds the egg to the egg line and shows its sprite.
    /// </summary>

    #region Code for laying new Eggs and controlling the Image
    public void LayEggs()
    {
        // An egg costs 4 protein, or 2 with at least one nursery. The loop stops at the first
        // nursery, so more nurseries do not lower the cost.
        int foodCost = 4;
        foreach (var buildingCell in guiLink.buildingGridLogic.MBs)
        {
            if (buildingCell.roomType == RoomType.nursery)
            {
                foodCost -= 2;
                break;
            }
        }
        // This sets a floor of 2 in case the discount is ever made larger.
        if (foodCost < 2)
            foodCost = 2;

        if (foodProtein >= foodCost)
        {
                ShowAndAddEggs();
                FoodProtein -= foodCost;
                Score += 2;
                UpdateNumbers();
        }
        else
        {
            guiLink.ShowErrorMessage(5);
        }
    }

    /// <summary>
    /// method to add egg to EggLine stat
    /// </summary>
    public void ShowAndAddEggs()
    {
        // The egg is added before its sprite is looked up, so index Count-1 is the sprite of the
        // new egg. Eggs past the 21 sprites are counted but not drawn.
        eggLine.Add(new EggLogic());



        //for counting the list/line of new eggs
        int newEggIndex = eggLine.Count - 1;
        if (newEggIndex < eggSprites.Count() && newEggIndex >= 0)
        {
            eggSprites[newEggIndex].SetActive(true);
        }
    }

    //method to release a new drone queen to leave, results in nest downsizing in drone population
    public void ReleaseDrones()
    {
        // Only the flag and the buttons are set here. The drone count does not change until
        // DronesAreLeaving runs on the next turn.
        if (Drones > 0)
        {
            releaseDroneButton.GetComponent<Button>().interactable = false;
            releaseDroneButtonText.text = "Drones leaving...";
            dronesLeaving = true;
            guiLink.hatchDroneButton.GetComponent<Button>().interactable = false;

        }
        else
        {
            guiLink.errorMessageHandler.ShowErrorMessage(0);
        }
    }
    #endregion

    #region Code for drone release management, 4 stages for every turn

    /// <summary>
    /// Code for drone release management, 4 stages for every turn
    /// Stage 0 and 1: prepare and leave the nest, some drones get lost. | if drones = 0 instant button activate, return
    /// stage 2: try to find a mate, more drones get lost
    /// State 3: will remove dronequeens, activate button again and return.
    /// 
    /// In winter or when no drones are left, the release fails.
    /// On stage 3 the dronequeens will found a new colony which spawns as AI
    /// </summary>

    //Called in IncreaseTurn()
    private void DronesAreLeaving()
    {
        //For Drone stage 0:
        //For Drone stage 1:
        if (droneStages == 0 || droneStages == 1)
        {
            // Stage 0 keeps every drone (Range(1,1)); stage 1 keeps 67% to 100%, e.g. 10 drones
            // become 7 to 10 after rounding.
            Drones = (int)Mathf.Round(Drones * UnityEngine.Random.Range(1f - droneStages * 0.33f, 1f));
            // When every drone is lost, the release ends early and droneStageToReport is set to 4 so the next
            // event reports that all drones died.
            if (Drones <= 0 == true)
            {
                releaseDroneButton.GetComponent<Button>().interactable = true;
                releaseDroneButtonText.text = "Release Drones";
                Drones = 0;
                droneStages = 0;
                droneStageToReport = 4;
                dronesLeaving = false;
            }
            else
            {
                // droneStageToReport keeps the stage that was just finished so that GenerateEvent can report
                // it after IncreaseTurn; droneStages moves on to the next stage.
                if (droneStages == 0)
                {
                    droneStageToReport = 0;
                }
                else
                {
                    droneStageToReport = 1;
                }

                droneStages++;
            }

        } // Done stage 0 and 1

        //For Drone stage 2:
        else if (droneStages == 2)
        {
            // Stage 2 keeps 20% to 100% and then takes away 2 more, e.g. 10 drones become 0 to 8.
            // The result can be negative, so it is clamped to 0 below.
            Drones = (int)Mathf.Round(Drones * UnityEngine.Random.Range(0.2f, 1f)) - 2;
            // From October on (turn 9 or later) the flight always fails, whatever number of drones
            // is left.
            if (Drones <= 0 == true || turn >= 9)
            {
                droneStageToReport = 4;

                Drones = 0;
                releaseDroneButton.GetComponent<Button>().interactable = true;
                releaseDroneButtonText.text = "Release Drones";
                droneStages = 0;
                dronesLeaving = false;
            }
            else
            {
                droneStageToReport = 2;
                droneStages++;
            }
 
        } //Done stage 2
        else if (droneStages == 3)
        {
            //This if it did not die.
            Drones = (int)Mathf.Round(Drones * UnityEngine.Random.Range(0f, 1f)) - 2;
            //For Drone stage 3:
            if (Drones <= 0 == true || turn >= 9)
            {
                releaseDroneButton.GetComponent<Button>().interactable = true;
                releaseDroneButtonText.text = "Release Drones";
                Drones = 0;
                droneStageToReport = 4;
                droneStages = 0;
                dronesLeaving = false;
            }
            else
            {
                // A surviving swarm wins the game. The drones are used up, and the release button
                // is enabled again so another release can take place.
                droneStageToReport = 3;
                droneStages = 0;
                releaseDroneButton.GetComponent<Button>().interactable = true;
                releaseDroneButtonText.text = "Release Drones";
                Drones = 0;
                dronesLeaving = false;
                // Score is doubled and the win screen is shown only on the first win, but a new AI
                // nest and a win analytics event are still made on every later win.
                if (gameWon == false)
                {
                    Score *= 2;
                    guiLink.winScreen.SetActive(true);
                    gameWon = true;
                }
                AIController.instance.AddDroneAI(true, AntRole.standard);

                //send analytic about win
                string eventName = "win";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("Score", Score);

                Analytics.CustomEvent(eventName, parameters);
            }
        }
    }
    #endregion

    #region NUMBER UPDATER

    //Called in the Start()
    public void UpdateNumbers()
    {
        // Setting each property to itself only rebuilds the labels and the derived UI. The order
        // matters because the dead counts change the caps that the worker and soldier labels show.
        Larva = Larva;
        FoodCarbon = FoodCarbon;
        FoodProtein = FoodProtein;
        Eggs = eggLine.Count;
        ConstructionMaterial = ConstructionMaterial;
        DeadWorkerAnts = DeadWorkerAnts;
        DeadSoldierAnts = DeadSoldierAnts;
        WorkerAnts = WorkerAnts;
        SoldierAnts = SoldierAnts;
        NestHealth = NestHealth;
        Lice = Lice;
        Mushroom = Mushroom;
    }

    #endregion

    #region Snow Related

    /// <summary>
    /// Called in IncreaseTurn - controlls the "snow" visual in the nest - and also in the nest/room backgroud image
    /// </summary>
    public void SetSnow()
    {

        // Only October to December and January change the snow; the other turns leave it as it
        // was. The alpha goes 0.25, 0.5, 0.75 as winter deepens.
        switch (turn)
        {
            case 9: //October
                guiLink.snow.SetActive(true);
                guiLink.snowNest.SetActive(true);
                guiLink.snowAINest.SetActive(true);
                Color lightSnowColor = guiLink.snowEffect.color;
                lightSnowColor.a = 0.25f;
                guiLink.snowEffect.color = lightSnowColor;
                guiLink.snowAIEffect.color = lightSnowColor;
                GridBuilder.instance.ShowSnow(1);
                break;

            case 10:
                guiLink.snow.SetActive(true);
                guiLink.snowNest.SetActive(true);
                guiLink.snowAINest.SetActive(true);
                Color mediumSnowColor = guiLink.snowEffect.color;
                mediumSnowColor.a = 0.5f;
                guiLink.snowEffect.color = mediumSnowColor;
                guiLink.snowAIEffect.color = mediumSnowColor;
                GridBuilder.instance.ShowSnow(2);
                break;

            case 11:
                guiLink.snow.SetActive(true);
                guiLink.snowNest.SetActive(true);
                guiLink.snowAINest.SetActive(true);
                Color heavySnowColor = guiLink.snowEffect.color;
                heavySnowColor.a = 0.75f;
                guiLink.snowEffect.color = heavySnowColor;
                guiLink.snowAIEffect.color = heavySnowColor;
                GridBuilder.instance.ShowSnow(3);
                break;

            case 0:
                {
                    guiLink.snow.SetActive(false);
                    guiLink.snowNest.SetActive(false);
                    guiLink.snowAINest.SetActive(false);
                    Color c = guiLink.snowEffect.color;
                    c.a = 0f;
                    guiLink.snowEffect.color = c;
                    guiLink.snowAIEffect.color = c;
                    break;
                }



        }
    }
    #endregion

    #region ADMobs (Obsolete)
    public void ShowAd(int selection = -1)
    {
        // A negative selection shows the plain ad, and any other value shows the rewarded ad with
        // that selection.
        if (selection < 0)
            Ads.adInstance.ShowAd();
        else if (selection > -1)
            Ads.adInstance.ShowRewardedAd(selection);

        // YearCounter never goes below 0, so this branch always shows the ad menu button.
        if (YearCounter >= 0)
        {
            Ads.adInstance.adMenuButton.gameObject.SetActive(true);
        }
        else
        {
            Ads.adInstance.adMenuButton.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Methodes

    #region Switching Seasons
    /// <summary>
    /// Method called by the buttons, to turn/switch to next season!
    /// </summary>
    public void IncreaseTurn()
    {

        // The drone stage is moved on before the turn changes, so the checks at turn 9 and later
        // in DronesAreLeaving use the month that is ending.
        if (dronesLeaving == true)
        {
            DronesAreLeaving();
        }
        seasons[turn].SetActive(false);
        //Little spring / first spring
        if (turn == 11)
        {
            // isItWinter is only true within this call, since turn is 0 right after and the check
            // below clears it.
            isItWinter = true;
            gridLink.WinterReset();
            SetWorkerSoldiersBackToMax();
            turn = 0;
            seasons[turn].SetActive(true);
            //Adding a year!
            YearCounter++;
        }
        else
        {
            turn++;
            seasons[turn].SetActive(true);
        }
        if (turn == 0)
        {
            isItWinter = false;
        }

        guiLink.eventTextHandler.SeasonChange(turn);
        SetSnow();

        // During hibernation the nest does not decay, rooms have no effect, and eggs do not
        // mature.
        if (NM_hibernate == false)
        {
            guiLink.buildLogic.DegradeNest();
            guiLink.buildLogic.RoomEffects();

            //Let the eggs mature, finished eggs turn into larva
            foreach (EggLogic egg in eggLine)
            {
                // Each egg counts down, and one that reaches 0 becomes a larva. They are removed
                // after the loop because a List cannot be changed while foreach runs over it.
                egg.turnsUntilFinished--;
                if (egg.turnsUntilFinished == 0)
                {
                    Larva++;
                }
            }
            eggLine.RemoveAll(egg => egg.turnsUntilFinished == 0);

            //Hide the sprites of the hatched eggs
            for (int i = eggLine.Count; i < eggSprites.Count(); i++)
            {
                if (i >= 0)
                {
                    eggSprites[i].SetActive(false);
                }
            }
        }

        UpdateNumbers();
        Score += 25;
    }

    #endregion

    #region Restart Game (FuN)

    public void GameOverScreen(int causeCode)
    {
        guiLink.gameOverScreen.SetActive(true);
        guiLink.eventPanel.SetActive(false);
        Text myText = guiLink.gameOverScreen.GetComponentInChildren<Text>();
        string plural = "years";

        if (YearCounter == 1)
            plural = "year";
        string cause = string.Empty;

        // Cause codes: 0 starvation, 1 collapse, 2 no ants left, 3 sudden death. Any other code
        // leaves the cause empty.
        if (causeCode == 0)
        {
            cause = "The Queen starved\n after ";
            guiLink.gameOverAddDescribtion.text = "Your ants\nneed CHD\nmake sure you\nalways have enough\nin stock";
        }
        else if (causeCode == 1)
        {
            cause = "The nest colapsed\n after ";
            guiLink.gameOverAddDescribtion.text = "Your nest decays\nover time unless you\nbuild at least one\nMaintenance Room";
        }
        else if (causeCode == 2)
        {
            cause = "The Queen died of\n loneliness after ";
            guiLink.gameOverAddDescribtion.text = "Your Queen can't\nfeed herself\nmake sure you\ndon't lose all of\nyour Workers and\nSoldiers";
        }

        else if(causeCode == 3)
        {
            cause = "The Queen suddenly died\n after ";
            guiLink.gameOverAddDescribtion.text = string.Empty;
        }
        myText.text = cause + YearCounter + " " + plural;
        // The save is deleted on game over, so a finished game cannot be loaded again.
        SaveLoad.DeleteFile();
        SendStats();
    }

    #endregion

    #region Feeding

    public void Feed()
    {
        bool queenStarved = false;
        // The queen always eats 1 carbohydrate first. If this leaves the stock negative, the game
        // is lost by starvation, but the rest of the feeding still runs.
        FoodCarbon -= 1;

        if (FoodCarbon < 0)
        {
            queenStarved = true;
            GameOverScreen(0);
        }
        // Feeding runs on a float stock at 0.35 per ant. Each ant that cannot be fed dies. E.g. 10
        // carbs and 40 workers feed 28 workers, and 12 die.
        float food = FoodCarbon;
        int workersBeforeFeeding = WorkerAnts; //Store beginning number to calculate deaths
        for (int i = WorkerAnts; i > 0; i--)
        {
            food -= 0.35f;
            if (food < 0)
            {
                WorkerAnts -= 1;
            }
        }
        //Nest Maintenance Repairing Extra Feeding
        if (NM_repair == true && food < (0.35 * 5))
        {
            NestMaintenance(0);
            workersBeforeFeeding += 5; //Store beginning number to calculate deaths
            for (int i = 5; i > 0; i--)
            {
                food -= 0.35f;
                if (food < 0)
                {
                    WorkerAnts -= 1;
                }
            }
        }
        else if (NM_repair == true)
        {
            food -= 0.35f * 5;
        }
        //Nest Maintenance Expanding Extra Feeding
        if (NM_expand == true && food < (0.35 * 5))
        {
            NestMaintenance(2);
            workersBeforeFeeding += 5; //Store beginning number to calculate deaths
            for (int i = 5; i > 0; i--)
            {
                food -= 0.35f;
                if (food < 0)
                {
                    WorkerAnts -= 1;
                }
            }
        }
        else if (NM_expand == true)
        {
            food -= 0.35f * 5;
        }
        //Nest Maintenance Removing Extra Feeding
        if (NM_remove == true && food < (0.35 * 5))
        {
            NestMaintenance(1);
            workersBeforeFeeding += 5; //Store beginning number to calculate deaths
            for (int i = 5; i > 0; i--)
            {
                food -= 0.35f;
                if (food < 0)
                {
                    WorkerAnts -= 1;
                }
            }
        }
        else if (NM_remove == true)
        {
            food -= 0.35f * 5;
        }

        // The fraction left over is dropped on conversion. Any negative value is clamped at the
        // end.
        FoodCarbon = (int)food;
        //Just in case the game was updated
        if (WorkerAnts <= 0)
        {
            WorkerAnts = 0;
        }
        //Store dead ants to the list.
        DeadWorkerAnts = DeadWorkerAnts + (workersBeforeFeeding - WorkerAnts);

        // Soldiers eat only what the workers left, so in a shortage the workers are fed first.
        food = FoodCarbon;
        int soldiersBeforeFeeding = SoldierAnts; //Store beginning number to calculate deaths
        for (int i = SoldierAnts; i > 0; i--)
        {
            food -= 0.35f;
            if (food < 0)
            {
                SoldierAnts -= 1;
            }
        }
        FoodCarbon = (int)food;
        //Just in case the game was updated
        if (SoldierAnts <= 0)
        {
            SoldierAnts = 0;
        }
        //Store dead ants to the list.
        DeadSoldierAnts = DeadSoldierAnts + (soldiersBeforeFeeding - SoldierAnts);

        int workersOnMap = 0;
        int soldiersOnMap = 0;
        //Ants out on the map also need food
        foreach (GameObject gameObject in gridLink.tilesInQueue)
        {
            if (gameObject.GetComponent<Tile>().WorkersOnTile > 0)
            {
                // Ants out on map tiles eat by integer division, 1 per 3 workers and 1 per 2
                // soldiers, so 2 workers on a tile eat nothing. They never starve from this.
                FoodCarbon -= gameObject.GetComponent<Tile>().WorkersOnTile / 3;
                workersOnMap += gameObject.GetComponent<Tile>().WorkersOnTile;
            }
            if (gameObject.GetComponent<Tile>().SoldiersOnTile > 0)
            {
                FoodCarbon -= gameObject.GetComponent<Tile>().SoldiersOnTile / 2;
                soldiersOnMap += gameObject.GetComponent<Tile>().SoldiersOnTile;
            }
        }

        //Spend 2 proteins a turn on care for each larva
        for (int i = Larva; i > 0; i--)
        {
            FoodProtein -= 2;
            //If there is not enough protein, let's make a larva die from starvation.
            if (FoodProtein < 0)
            {
                Larva -= 1;
            }
        }

        //Just in case the game was updated
        if (Larva < 0)
        {
            Larva = 0;
        }

        //Same but for drones
        for (int i = Drones; i > 0; i--)
        {
            FoodProtein -= 1;
            FoodCarbon -= 1;
            if (FoodProtein < 0 || FoodCarbon < 0)
            {
                Drones -= 1;
            }
        }

        if (Drones < 0)
        {
            Drones = 0;
        }

        if (FoodProtein < 0)
        {
            FoodProtein = 0;
        }
        if (FoodCarbon < 0)
        {
            FoodCarbon = 0;
        }

        carbonLastTurn = FoodCarbon;

        //if there are no ants in the nest or on the map,
        //no rooms are in construction, the queen did not starve yet,
        //it's not the first turn of the year and no workers are in nest maintenance
        if (workersBeforeFeeding == 0 && workersOnMap == 0 && soldiersBeforeFeeding == 0 && soldiersOnMap == 0
                && !BuildLogic.buildLogic.AreRoomsinConstruction() && !queenStarved && turn != 0
                    && NM_remove != true
                        &&
NM_repair != true && NM_expand != true)
        {
            GameOverScreen(2);
        }
    }
    #endregion

    #region End Methode --- Seasons and "end" of year, new cycle/events
    /// <summary>
    /// This method is responsible to switch seasons and set labels
    /// </summary>
    public void NextTurn()
    {
        // Hibernation jumps straight to January. It skips feeding, AI, events and the maintenance
        // effects, and it clears the ants out on the map.
        if(NM_hibernate)
        {
            seasons[turn].SetActive(false);
            turn = 11;
            IncreaseTurn();
            // NestMaintenance(3) is called after IncreaseTurn so that the flag is still set while
            // IncreaseTurn skips decay and egg growth.
            NestMaintenance(3);
            gridLink.tilesInQueue.Clear();
            guiLink.eventDescribtion.text = "<color=green><b>Info:</b></color> Hibernation ended";
            guiLink.eventTextHandler.StorageText();
            guiLink.eventTextHandler.DiedAnts();
            return;
        }

        //Tutorial how to prepare for winter
        if (turn == 8)
        {
            TutorialControl.instance.ShowTutorial("winter");
        }

        // The maintenance effects are applied before the turn moves on. Feed then runs after the
        // new month's room effects and the egg hatching.
        NM_Effect();
        IncreaseTurn();
        gridLink.ChangeTile();

        Feed();

        //AI
        AIController.instance.AITurn();

        // The event runs after Feed and IncreaseTurn, so it can report the drone stage that was
        // just reached.
        GenerateEvent();

        buildLogic.RoomAndADDonProgress();

        guiLink.eventTextHandler.StorageText();
        guiLink.antController.SyncAnts();
        guiLink.eventTextHandler.DiedAnts();
    }

    #endregion

    void SendStats()
    {
        string eventName = "gameOver";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Score", Score);
        parameters.Add("Year", YearCounter);

        Analytics.CustomEvent(eventName, parameters);
    }
    /// <summary>
    /// Sets the amount of workers and soldiers back to their maximum, the surplus counts as dead
    /// </summary>
    void SetWorkerSoldiersBackToMax()
    {
        int tempSetDeadWorkerAnts = 0;
        int tempSetDeadSoldierAnts = 0;
        // Trimming to the caps does not change the dead counts. Only totaldead increases, so these
        // ants leave no bodies that take up room.
        if (workerAnts > WorkerMax)
        {
            tempSetDeadWorkerAnts = workerAnts - WorkerMax;
            WorkerAnts = WorkerMax;
        }
        totaldead += tempSetDeadWorkerAnts;

        if (soldierAnts > SoldierMax)
        {
            tempSetDeadSoldierAnts = soldierAnts - SoldierMax;
            SoldierAnts = SoldierMax;
        }
        totaldead += tempSetDeadSoldierAnts;
    }
    public void LoadMe()
    {
        SaveLoad.Load();
    }

    public void Save()
    {
        SaveLoad.Save();
    }

    //Called in NextTurn
    private void GenerateEvent()
    {
        // Range with integers leaves out the upper bound, so rng is 1 to 32, one value for each
        // case.
        int rng = UnityEngine.Random.Range(1, 33);

        int foodAmountChanged = 0;
        string eventMotto = string.Empty;

        // In November the normal event is always replaced, and a pending drone report waits until
        // the next turn.
        if (turn == 10)
        {
            guiLink.eventDescribtion.text = "<color=red><b>Warning:</b></color> Winter is reaching its peak in one month. Keep your ants inside or they will die!";
            return;
        }

        //Remove possibilities of dying
        if (rng == 15 || rng == 16 || rng == 17 || rng == 18)
        {
            // In the first two years, the harmful events 15 to 18 become the harmless events 5 to
            // 8.
            if (YearCounter < 2)
            {
                rng -= 10;
            }
        }

        // A pending drone report is shown instead of a random event, and it is cleared once it has
        // been shown.
        if (droneStageToReport != -1)
        {
            int stage = droneStageToReport;
            if (stage < 3 == true)
            {

                // When the drones reach 0 at stages 0 to 2, the starving message is shown. This
                // happens when Feed kills them before the report.
                if (drones <= 0)
                {
                    stage = 5;
                }

            }

            string isAre = string.Empty;

            if (drones > 1)
            {
                isAre = " Drones are";
            }
            else
            {
                isAre = " Drone is";
            }

            switch (stage)
            {

                case 0:
                    {
                        eventMotto = "Drone stage 1/4: " + drones + "" + isAre + " preparing for flight";
                        break;
                    }
                case 1:
                    {
                        eventMotto = "Drone stage 2/4: " + drones + "" + isAre + " leaving the nest";
                        break;
                    }
                case 2:
                    {
                        eventMotto = "Drone stage 3/4: " + drones + "" + isAre + " trying to find a mate";
                        break;
                    }
                case 3:
                    {
                        eventMotto = "Drone stage 4/4: Your drones survived and started a new nest";
                        break;

                    }
                case 4:
                    {
                        if (turn >= 9)
                        {
                            eventMotto = "All Drones froze to death";
                        }
                        else
                        {
                            eventMotto = "All Drones died";
                        }
                        break;

                    }
                case 5:
                    {
                        eventMotto = "Your Drones are starving";
                        break;
                    }
            }
            droneStageToReport = -1;
        }
        else
        {
            switch (rng)
            {
                case 1:
                    {
                        eventMotto = "Nothing happened.";
                        break;
                    }
                case 2:
                    {
                        int tempDeadCleared = UnityEngine.Random.Range(1, 4);
                        // The event needs more bodies than it clears, so the dead count never goes
                        // negative here.
                        if (deadWorkerAnts > tempDeadCleared)
                        {
                            eventMotto = string.Format("Workers were able to remove <color=green><b>{0}</b></color> dead bodies", tempDeadCleared);
                            DeadWorkerAnts -= tempDeadCleared;
                        }
                        else
                        {
                            eventMotto = "Winter is coming";
                        }
                        break;
                    }
                case 3:
                    {
                        foodAmountChanged += UnityEngine.Random.Range(10, 31);
                        eventMotto = string.Format("A dead insect appeared at your nest! Gain <color=green><b>{0}</b></color> Proteins", foodAmountChanged);
                        FoodProtein += foodAmountChanged;
                        break;
                    }
                case 4:
                    {
                        eventMotto = "Something else happened";
                        break;
                    }
                case 5:
                    {
                        foodAmountChanged += UnityEngine.Random.Range(10, 31);
                        eventMotto = string.Format("A fruit appeared at your nest! Gain <color=green><b>{0}</b></color> Carbohydrates", foodAmountChanged);
                        FoodCarbon += foodAmountChanged;
                        break;
                    }
                case 6:
                    {
                        foodAmountChanged = UnityEngine.Random.Range(1, 4);
                        // The gain is only applied when it fits in full, because the setter would
                        // clip the extra.
                        if (ConstructionMaterial + foodAmountChanged <= ConstructionMaterialMax)
                        {
                            eventMotto = string.Format("Your ants found a depot of construction material. Gain <color=green><b>{0}</b></color> Construction Material", foodAmountChanged);
                            ConstructionMaterial += foodAmountChanged;
                        }
                        else
                        {
                            eventMotto = "Don't forget to expand your nest";
                        }
                        break;
                    }
                case 7:
                    {
                        eventMotto = "Weather forecast for tonight: dark.";
                        break;
                    }
                case 8:
                    {
                        eventMotto = "Extinction is the rule. Survival is the exception";
                        break;
                    }
                case 9:
                    {
                        eventMotto = "Weather forecast for today: Staying dry. Cloudy at times but with sunny spells for many giving a warm feel by afternoon.";
                        break;
                    }
                case 10:
                    {
                        eventMotto = "Nest humidity is perfectly balanced";
                        break;
                    }
                case 11:
                    {
                        eventMotto = "Weather forecast for today: Partly Cloudy";
                        break;
                    }
                case 12:
                    {
                        eventMotto = "Weather forecast for today: Mostly Cloudy / Windy";
                        break;
                    }
                case 13:
                    {
                        eventMotto = "Weather forecast for today: Fair";
                        break;
                    }
                case 14:
                    {
                        eventMotto = "Weather forecast for today: Sunny";
                        break;
                    }
                case 15:
                    {
                        bool guards = false;
                        foreach (var buildingCell in guiLink.buildingGridLogic.MBs)
                        {
                            if (buildingCell.roomType == RoomType.guardpost)
                            {
                                guards = true;
                            }
                        }
                        // Any guard post blocks both centipede attacks. The loop finds it whether
                        // or not it breaks early.
                        if (guards == true)
                        {
                            eventMotto = "Your guards prevented an attack on your nest!";
                        }
                        else if (FoodCarbon > 9)
                        {
                            string lossText = string.Format(", no Guards were available to defend the Nest. Lose <color=red><b>{0}</b></color> Carbohydrates", (foodAmountChanged += UnityEngine.Random.Range(5, 11)));
                            FoodCarbon -= foodAmountChanged;
                            eventMotto = "A Centipede attacked" + lossText;
                        }
                        else
                        {
                            eventMotto = "There were strange sounds coming from the nest entry";
                        }
                        break;
                    }
                case 16:
                    {
                        bool guards = false;
                        foreach (var buildingCell in guiLink.buildingGridLogic.MBs)
                        {
                            if (buildingCell.roomType == RoomType.guardpost)
                            {
                                guards = true;
                            }
                        }
                        if (guards == true)
                        {
                            eventMotto = "Your guards prevented an attack on your nest!";
                        }
                        else if (WorkerAnts > 20)
                        {
                            string lossText = string.Format(", no Guards were available to defend the Nest. <color=red><b>{0}</b></color> Workers died", (foodAmountChanged += UnityEngine.Random.Range(1, 4)));
                            WorkerAnts -= foodAmountChanged;
                            DeadWorkerAnts += foodAmountChanged;
                            eventMotto = "A Centipede attacked" + lossText;
                        }
                        else
                        {
                            eventMotto = "The Queen feels lonely today";
                        }
                        break;
                    }
                case 17:
                    {
                        if (WorkerAnts + 1 <= WorkerMax)
                        {
                            eventMotto = "An <color=green><b>Ant</b></color> from another colony joined you";
                            WorkerAnts += 1;
                        }
                        else
                        {
                            eventMotto = "Make room for new Workerants";
                        }
                        break;
                    }
                case 18:
                    {
                        float keptShare = 0;
                        eventMotto = string.Format("Food spoilage! Lose <color=red><b>{0} %</b></color> of your stored food", foodAmountChanged += UnityEngine.Random.Range(1, 11));
                        // E.g. 7% spoilage scales both stocks by 0.93, rounded down: 100
                        // carbohydrates become 93.
                        keptShare = 1 - foodAmountChanged / 100.0f;
                        FoodCarbon = (int)(FoodCarbon * keptShare);
                        FoodProtein = (int)(FoodProtein * keptShare);
                        break;
                    }
                case 19:
                    {
                        eventMotto = "Nature will kill you sooner or later.";
                        break;
                    }
                case 20:
                    {
                        eventMotto = "A group of school kids passed your nest today.";
                        break;
                    }
                case 21:
                    {
                        eventMotto = "Worker #7 was elected ant of the month.";
                        break;
                    }
                case 22:
                    {
                        eventMotto = "Your ants feel it's time to fight bigger prey!";
                        break;
                    }
                case 23:
                    {
                        eventMotto = "The queen took a long nap today.";
                        break;
                    }
                case 24:
                    {
                        eventMotto = "The queen feels It's time to tidy up the nest.";
                        break;
                    }
                case 25:
                    {
                        eventMotto = "Rumors say that late winter is very dangerous.";
                        break;
                    }
                case 26:
                    {
                        eventMotto = "Weather forcast: Cloudy with a chance of rain falls.";
                        break;
                    }
                case 27:
                    {
                        eventMotto = "Weather forecast: Nothing but sunshine.";
                        break;
                    }
                case 28:
                    {
                        eventMotto = "One of your ants started a lice herding course.";
                        break;
                    }
                case 29:
                    {
                        eventMotto = "Worker #7 thinks you should find some mushrooms.";
                        break;
                    }
                case 30:
                    {
                        eventMotto = "Worker #7 thinks the night isn't as bright as the day";
                        break;
                    }
                case 31:
                    {
                        eventMotto = "Some ants think Worker #7 talks too much";
                        break;
                    }
                case 32:
                    {
                        // The gain is 1 to 5, and the setter stops health at 100.
                        if (NestHealth < 95)
                        {
                            int tempNestHealth = UnityEngine.Random.Range(1, 6);
                            NestHealth += tempNestHealth;
                            eventMotto = String.Format("Your ants repaired parts of the nest. Gain <color=green><b>{0}</b></color> nest health", tempNestHealth);
                        }
                        else
                        {
                            eventMotto = "The queen thinks the nest is in good shape.";
                        }
                        break;
                    }
                default:
                    {
                        eventMotto = "Defaultstring";
                        break;
                    }
            }
        }

        // An override is added to the end of the event text, not put in its place, and it is then
        // cleared so it is used only once.
        eventMotto += eventOverride;
        eventOverride = string.Empty;
        guiLink.eventDescribtion.text = eventMotto;
    }


    public int[] GetAntCounts()
    {
        return new int[] { workerAnts, soldierAnts };
    }
    #endregion
}
