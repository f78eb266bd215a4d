/*
 * Central holder of UI references, reached through the static guiLink that is set in Awake. It
 * forwards error codes to ErrorPopUpControl and reveals the hatch and release buttons when
 * barracks rooms are built. StartGame runs the whole start sequence: it restores a save or applies
 * the menu sliders, prepares the grid, builds the starting rooms and spawns ants. It then adds
 * snow, sets up the AI, activates the current season object and finally swaps the main menu for
 * the game canvas. Later steps in that sequence read state set by earlier ones, such as the start
 * values and the loaded turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILink : MonoBehaviour {
    public static GUILink guiLink;

    //Resource values
    public Text antWorkerLabel;
    public Text antSoldierLabel;
    public Text droneLabel;
    public Text antEggLabel;
    public Text deadAntsLabel;
    public Text foodCarbonLabel;
    public Text foodProteinLabel;
    public Text constructionMaterialLabel;
    public Text mushrooms;
    public Text lice;

    public Text nestHealth;

    //Event Display
    public Text eventDescribtion;
    public GameObject grid;
    public MapLogic gridLink;
    public EventPanelHandler eventTextHandler;
    public GameObject eventPanel;
    public ErrorPopUpControl errorMessageHandler;

    public GameObject holdsBuildButtons;
    public GameObject seasonGroup;
    public BuildLogic buildLogic;
    public GameLogic gameLogic;

    public GameObject releaseDroneButton;
    public Text releaseDroneButtonText;
    public GameObject hatchDroneButton;
    public GameObject hatchSoldiersButton;
    public Button hatchWorkersButton;
    public Text eggCounterText;

    public GameObject escMenu;

    public GameObject gameOverScreen;
    public Text gameOverAddDescribtion;

    
    public BuildingGridLogic buildingGridLogic;

    public GameObject antPrefab;
    public GameObject soldierPrefab;
    public GameObject dronePrefab;

    //for queen movement upon spawn
    public Ant antController;

    public GameObject ai_FA_Prefab;
    public GameObject ai_HC_Prefab;
    public GameObject ai_Dr_Prefab;
    public GameObject ai_Ca_Prefab;

    public GameObject mapAntPrefab;
    public GameObject mapAntFireAntPrefab;
    public GameObject mapAntHoneyPotPrefab;
    public GameObject mapAntDriverPrefab;
    public GameObject mapAntCarpenterPrefab;
    public GameObject mapSoldierPrefab;

    public Sprite workerSprite;
    public Sprite soldierSprite;
    public Sprite droneSprite;

    public GameObject snow;

    public GameObject snowNest;
    public GameObject snowAINest;
    public SpriteRenderer snowEffect;
    public SpriteRenderer snowAIEffect;

    public GameObject winScreen;

    public  Sprite int_cemetary;  //0
    public  Sprite int_workers;   //1
    public  Sprite int_soldiers;  //2
    public  Sprite int_drones;    //3
    public  Sprite int_food;      //4
    public  Sprite int_material;  //5
    public  Sprite int_guard;     //6
    public  Sprite int_queen;     //7
    public  Sprite int_mainten;   //8
    public  Sprite int_lice;      //9
    public  Sprite int_mush;      //10
    public  Sprite int_nursery;   //11

    //MainMenu
    public GameObject mainMenu;
    public GameObject mainMenuBackground;
    public GameObject gameCanvas;
    public GameObject nestCamera;
    public Button loadGameButton;

    public Text NM_Repair;
    public Text NM_Remove;
    public Text NM_Expand;
    public Button NM_HibernateButton;

    public Text nextTurnButtonText;

    public Slider startWorkers;
    public Slider startCHD;
    public Slider startProt;
    public Slider startMat;
    public Slider startAI;

    public Text loadingText;

    private void Awake() {
        guiLink = this;
        
    }

    void Start() {
        // The load button becomes interactable only when a save file exists in the persistent data
        // folder; otherwise it keeps its scene setting.
        if (System.IO.File.Exists(Application.persistentDataPath + SaveLoad.saveName)) {
            loadGameButton.interactable = true;
        }
        loadingText.text = string.Empty;
    }

    public void ShowErrorMessage(int index) {
        errorMessageHandler.ShowErrorMessage(index);

    }

    /// <summary>
    /// Called from BuildingGridLogic 
    /// </summary>
    public void UnlockButtons(RoomType type) {
        // Only the two barracks types unlock buttons; any other room type does nothing here.
        if(type == RoomType.soldierbarracks) {
            hatchSoldiersButton.SetActive(true);
        }
        else if (type == RoomType.dronebarracks) {
            hatchDroneButton.SetActive(true);
            releaseDroneButton.SetActive(true);

            // If drones are already leaving, for example in a loaded game, the buttons appear but
            // stay disabled until that flight is over.
            if (GameLogic.instance.dronesLeaving) {
                releaseDroneButton.GetComponent<Button>().interactable = false;
                hatchDroneButton.GetComponent<Button>().interactable = false;
                releaseDroneButtonText.text = "Drones leaving...";
            }
        }
    }

    private void ApplySliderValues()
    {
        // The int casts drop the fractional part of each slider value, so 2.9 becomes 2.
        GameLogic.instance.workerStartValue = (int)startWorkers.value;
        GameLogic.instance.chdStartValue = (int)startCHD.value;
        GameLogic.instance.protStartValue = (int)startProt.value;
        GameLogic.instance.materialStartValue = (int)startMat.value;
        GameLogic.instance.aiStartValue = (int)startAI.value;
    }

    /// <summary>
    /// Start game by pressing play button in main menu
    /// 
    ///StartGame func is where it all starts, the "main"
    ///used by the start/"play" button or the load/"restart" button
    /// </summary>
    public void StartGame(bool fromSave)
    {
        loadingText.gameObject.SetActive(true);
        GameLogic.instance.AllowedToUseEscape = true;
        // A loaded game restores its own state through LoadMe, so the slider values are not
        // applied in that case.
        if (fromSave)
        {
            loadingText.text = "Loading from save...";
            GameLogic.instance.LoadMe();
        }
        else
        {
            ApplySliderValues();
            loadingText.text = "Applying values...";
        }

        /* 1     */ GridBuilder.instance.PrepareGrid(fromSave);
        loadingText.text += "\nGenerating world...";

        TutorialControl.instance.ShowTutorial("start");

        /* 2     */ BuildingGridLogic.buildGridLogic.BuildStartingRooms(fromSave);
        loadingText.text += "\nDigging holes...";

        /* 3     */ GameLogic.instance.SpawnAnts();
        loadingText.text += "\nSpawning ants...";

        /* add weather       */
        GameLogic.instance.SetSnow();
        loadingText.text += "\nAdding weather...";

        if (fromSave)
        {
            // A loaded game passes -1. A new game creates an AI only when the raw slider is above
            // 0, so a value like 0.4 passes this test but is then passed on as aiStartValue 0.
            AIController.instance.InitializeAI(-1);
        }
        else if (startAI.value > 0)
        {
            AIController.instance.InitializeAI(GameLogic.instance.aiStartValue);
        }

        // The season objects are indexed by turn, so turn must already be restored or set and must
        // be a valid index.
        GameLogic.instance.seasons[GameLogic.instance.turn].SetActive(true);
        loadingText.text += "\nAdding seasons...";

        /* 4     */
        mainMenu.SetActive(false);
        mainMenuBackground.SetActive(false);
        gameCanvas.SetActive(true);
        nestCamera.SetActive(true);
        loadingText.gameObject.SetActive(false);
    }
}
