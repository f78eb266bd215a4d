/*
 * Builds the whole game scene in code and wires every reference and listener the scripts expect.
 * Build wraps BuildAll in an Engine.BeginScene/EndScene pair. BuildAll first puts the core logic
 * components on the Game object and links them, then runs the section builders in a fixed order.
 * The section builders share objects through the fields below. Many button lambdas read a field
 * only when clicked, so that field may be set by a later builder, but it must be set before any
 * click. Method groups such as gameLogic.NextTurn are bound at build time, so their target must
 * already exist.
 */
using System;
using System.Collections.Generic;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as Unity would load it: every object, component, inspector link
/// and button or slider listener. Art is a blank placeholder.
/// </summary>
public partial class SceneBuilder
{
    public GameObject game;
    public GameObject gameCanvas;
    public GameObject nestButtons;
    public GameObject mapButtons;
    public GameObject nestRoot;
    public GameObject mapRoot;
    public GameObject aiNestRoot;
    public GameObject nestCamera;
    public GameObject mapCamera;
    public GameObject aiNestCamera;
    /// <summary>
    /// Holds the game-over and win screens in that order; filled at the end of BuildDialogs.
    /// </summary>
    public GameObject[] fullScreens;

    /// <summary>
    /// Component references shared between the builder methods; several are read inside listeners
    /// at click time rather than while building.
    /// </summary>
    GameLogic gameLogic;
    GUILink guiLink;
    BuildLogic buildLogic;
    Ads ads;
    TutorialControl tutorial;
    Quit quit;
    MapLogic mapLogic;
    BuildingGridLogic buildingGrid;
    CameraControl cameraControl;
    EventPanelHandler eventPanel;
    LiveFightPopUp liveFight;
    AINestPopUp aiNestPopUp;
    AIFightPopup aiFightPopup;

    /// <summary>
    /// Entry point; returns the builder so callers can reach public roots such as game, nestRoot or
    /// fullScreens.
    /// </summary>
    public static SceneBuilder Build()
    {
        SceneBuilder scene = new SceneBuilder();
        Engine.BeginScene();
        scene.BuildAll();
        Engine.EndScene();
        return scene;
    }

    void BuildAll()
    {
        // Components go on Game first because every later builder binds listeners to gameLogic,
        // guiLink, ads, tutorial or quit directly, and binding a method group needs a non-null
        // target.
        game = new GameObject("Game");
        gameLogic = game.AddComponent<GameLogic>();
        guiLink = game.AddComponent<GUILink>();
        buildLogic = game.AddComponent<BuildLogic>();
        ads = game.AddComponent<Ads>();
        tutorial = game.AddComponent<TutorialControl>();
        quit = game.AddComponent<Quit>();
        FollowUS follow = game.AddComponent<FollowUS>();
        // GameLogic and GUILink reference each other, so both directions are set before any
        // section uses them.
        gameLogic.guiLink = guiLink;
        gameLogic.buildLogic = buildLogic;
        guiLink.gameLogic = gameLogic;
        guiLink.buildLogic = buildLogic;

        // Unity UI buttons and sliders only receive pointer input when an EventSystem exists in
        // the scene.
        new GameObject("EventSystem").AddComponent<EventSystem>();

        // Audio is a root object; its five child AudioSources are handed to GameLogic, and the
        // AntsDied one is later shared with the event panel.
        GameObject audio = Obj("Audio", null);
        gameLogic.bg_nest = Obj("BgNest", audio.transform).AddComponent<AudioSource>();
        gameLogic.bg_map = Obj("BgMap", audio.transform).AddComponent<AudioSource>();
        gameLogic.interF = Obj("Interface", audio.transform).AddComponent<AudioSource>();
        gameLogic.interFDeathBell = Obj("DeathBell", audio.transform).AddComponent<AudioSource>();
        gameLogic.antsdied = Obj("AntsDied", audio.transform).AddComponent<AudioSource>();

        // Order matters: BuildGameCanvas creates nestButtons and mapButtons and stores mapToNest
        // and seasonWarning, which later builders and listeners use.
        BuildPrefabs();
        BuildMainMenu(follow);
        BuildGameCanvas();
        BuildNest();
        BuildMap();
        BuildAINest();
        BuildMapPopups();
        BuildRoomOverlays();
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the child's local position, rotation and scale instead of
            // preserving its world placement.
            go.transform.SetParent(parent, false);
        }
        if (!active)
        {
            // Hidden objects still exist and can be linked; a Show action or script turns them on
            // later.
            go.SetActive(false);
        }
        return go;
    }

    static GameObject Obj(string name, Transform parent, Vector3 localPosition, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        // Set after parenting, so the position is relative to the parent.
        go.transform.localPosition = localPosition;
        return go;
    }

    static Text Label(Transform parent, string name, string text, bool active = true)
    {
        // The object name doubles as the lookup name; the text is only its initial content.
        Text t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A button with its label in a child named "Text", as the scripts look it up.
    static Button Btn(Transform parent, string name, string label, params Action[] onClick)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        Label(go.transform, "Text", label);
        // Listeners are added in the order passed, e.g. Next Turn gets ClearEvents, then NextTurn,
        // then ShowAd(-1).
        foreach (Action a in onClick)
        {
            b.onClick.AddListener(a);
        }
        return b;
    }

    static Slider Sld(Transform parent, string name, float min, float max, float value, bool whole, params Action<float>[] onChanged)
    {
        Slider s = Obj(name, parent).AddComponent<Slider>();
        // The range is set before the value so the value is clamped to the new bounds; setting 20
        // first would clamp it to the default maximum of 1.
        s.minValue = min;
        s.maxValue = max;
        s.wholeNumbers = whole;
        // The initial value does not fire onValueChanged, and listeners are only added afterwards,
        // so building never calls the setters.
        s.SetValueWithoutNotify(value);
        foreach (Action<float> a in onChanged)
        {
            s.onValueChanged.AddListener(a);
        }
        return s;
    }

    static Image Img(Transform parent, string name, bool active = true)
    {
        Image i = Obj(name, parent, active).AddComponent<Image>();
        // Each image gets a sprite named after its object, so renaming the object changes which
        // art key it uses.
        i.sprite = Art(name);
        return i;
    }

    static SpriteRenderer SpriteObj(Transform parent, string name, Vector3 localPosition, bool active = true)
    {
        SpriteRenderer sr = Obj(name, parent, localPosition, active).AddComponent<SpriteRenderer>();
        sr.sprite = Art(name);
        return sr;
    }

    static Sprite Art(string name)
    {
        // A new Sprite per call; two objects with the same name do not share one instance.
        return new Sprite(name);
    }

    static Sprite[] Arts(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // Numbering starts at 1: Arts("Egg", 3) gives Egg1, Egg2, Egg3.
            sprites[i] = Art(name + (i + 1));
        }
        return sprites;
    }

    static Material[] Mats(string name, int count)
    {
        Material[] materials = new Material[count];
        for (int i = 0; i < count; i++)
        {
            // Unlike Arts, numbering starts at 0: Mats("Tile", 2) gives Tile0, Tile1.
            materials[i] = new Material(name + i);
        }
        return materials;
    }

    static Action Show(GameObject go, bool active)
    {
        // The object is captured when Show is called, so it must already exist; see the Build/Done
        // buttons below for the workaround when it does not.
        return () => go.SetActive(active);
    }

    // ---- main menu ----

    void BuildMainMenu(FollowUS follow)
    {
        // Both menu roots have no parent and start active, unlike the game canvas.
        GameObject background = Obj("MainMenuBackground", null);
        Img(background.transform, "MenuPicture");
        GameObject menu = Obj("MainMenu", null);
        guiLink.mainMenu = menu;
        guiLink.mainMenuBackground = background;
        Transform m = menu.transform;

        // Play and Load both record the start time before StartGame, which gets true only for
        // loading.
        Btn(m, "Play", "Play", ads.SetStartTime, () => guiLink.StartGame(false));
        guiLink.loadGameButton = Btn(m, "Load", "Load", ads.SetStartTime, () => guiLink.StartGame(true));
        guiLink.loadGameButton.interactable = false;

        // Whole-number sliders: workers 10 to 50 from 20, CHD 50 to 150 from 100, protein 10 to
        // 100 from 20, material 0 to 20 from 10, rivals 0 to 6 from 2.
        guiLink.startWorkers = StartSlider(m, "StartWorkers", 10, 50, 20, gameLogic.SetWorkerStart);
        guiLink.startCHD = StartSlider(m, "StartCHD", 50, 150, 100, gameLogic.SetCHDStart);
        guiLink.startProt = StartSlider(m, "StartProtein", 10, 100, 20, gameLogic.SetProtStart);
        guiLink.startMat = StartSlider(m, "StartMaterial", 0, 20, 10, gameLogic.SetMaterialStart);
        guiLink.startAI = StartSlider(m, "StartAI", 0, 6, 2, gameLogic.SetAIStart);

        guiLink.loadingText = Label(m, "LoadingText", "Loading...");

        GameObject optionsPanel = Obj("OptionsPanel", m, false);
        Options options = optionsPanel.AddComponent<Options>();
        // The volume listeners discard the slider value and call parameterless setters.
        options.backgroundSlider = Sld(optionsPanel.transform, "VolumeBackground", 0, 1, 1, false, v => options.SetVolumeBG());
        options.interfaceSlider = Sld(optionsPanel.transform, "VolumeInterface", 0, 1, 1, false, v => options.SetVolumeInterF());
        // Quality levels are passed as indices 0, 1 and 2.
        options.q_simpel = Btn(optionsPanel.transform, "QualityLow", "Simple", () => options.SetQuality(0));
        options.q_medium = Btn(optionsPanel.transform, "QualityMedium", "Medium", () => options.SetQuality(1));
        options.q_good = Btn(optionsPanel.transform, "QualityHigh", "Good", () => options.SetQuality(2));
        Btn(optionsPanel.transform, "OptionsBack", "Back", Show(optionsPanel, false));
        Btn(m, "Options", "Options", Show(optionsPanel, true));

        GameObject scorePanel = Obj("HighScorePanel", m, false);
        ScoreBoard board = scorePanel.AddComponent<ScoreBoard>();
        board.hscores = new Text[5];
        // Five score slots indexed 0 to 4, shown as "1: empty" through "5: empty".
        for (int i = 0; i < 5; i++)
        {
            board.hscores[i] = Label(scorePanel.transform, "Score" + (i + 1), (i + 1) + ": empty");
        }
        Btn(scorePanel.transform, "HighScoresBack", "Back", Show(scorePanel, false));
        Btn(m, "HighScores", "High Scores", Show(scorePanel, true));

        // FollowUS is only held in a local, so BuildAll passes it in.
        Btn(m, "Follow", "Follow us", follow.FollowTwitter);
        Btn(m, "Quit", "Quit", quit.Exit);
    }

    // A start-value slider with its value label (SliderText) and the GameLogic setter.
    static Slider StartSlider(Transform parent, string name, float min, float max, float value, Action<float> setter)
    {
        // The label starts with the slider's value, e.g. 20f prints as "20", so it is correct
        // before any change.
        Text label = Label(parent, name + "Value", value.ToString());
        SliderText sliderText = label.gameObject.AddComponent<SliderText>();
        // SliderText updates the label before the GameLogic setter runs.
        return Sld(parent, name, min, max, value, true, sliderText.SetSliderValue, setter);
    }

    // ---- game screen ----

    void BuildGameCanvas()
    {
        // The game screen starts hidden while the main menu is up.
        gameCanvas = Obj("GameCanvas", null, false);
        guiLink.gameCanvas = gameCanvas;
        Transform c = gameCanvas.transform;

        GameObject hud = Obj("HUD", c);
        Transform h = hud.transform;
        guiLink.antWorkerLabel = Label(h, "Workers", "");
        guiLink.antSoldierLabel = Label(h, "Soldiers", "");
        // Drones starts at "0" while the other counters start empty.
        guiLink.droneLabel = Label(h, "Drones", "0");
        guiLink.antEggLabel = Label(h, "Larva", "");
        guiLink.eggCounterText = Label(h, "Eggs", "");
        guiLink.deadAntsLabel = Label(h, "DeadAnts", "");
        guiLink.foodCarbonLabel = Label(h, "CHD", "");
        guiLink.foodProteinLabel = Label(h, "Protein", "");
        guiLink.constructionMaterialLabel = Label(h, "Material", "");
        guiLink.mushrooms = Label(h, "Mushrooms", "");
        guiLink.lice = Label(h, "Lice", "");
        guiLink.nestHealth = Label(h, "NestHealth", "");

        // ClearEvents goes through a lambda because eventPanel is only assigned further down this
        // method.
        Button nextTurn = Btn(h, "NextTurn", "Next Turn", () => eventPanel.ClearEvents(), gameLogic.NextTurn, () => gameLogic.ShowAd(-1));
        // Btn's Button object carries only an Image, so the first Text found is the "Text" label
        // child.
        guiLink.nextTurnButtonText = nextTurn.GetComponentInChildren<Text>();
        Btn(h, "Save", "Save", gameLogic.Save);

        GameObject seasons = Obj("Seasons", h);
        string[] months = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        foreach (string month in months)
        {
            // Twelve hidden month images in calendar order, so child index 0 is January.
            Img(seasons.transform, month, false);
        }
        gameLogic.seasonGroup = seasons;
        guiLink.seasonGroup = seasons;

        // Event panel
        GameObject events = Obj("EventPanel", c);
        guiLink.eventPanel = events;
        eventPanel = events.AddComponent<EventPanelHandler>();
        eventPanel.gameLink = gameLogic;
        // The same AudioSource GameLogic holds as antsdied.
        eventPanel.antsdied = gameLogic.antsdied;
        guiLink.eventDescribtion = Label(events.transform, "EventText", "");
        eventPanel.seasonText = Label(events.transform, "SeasonText", "");
        eventPanel.storageText = Label(events.transform, "StorageText", "");
        eventPanel.buildingText = Label(events.transform, "BuildingText", "");
        eventPanel.droneSwarmText = Label(events.transform, "DroneSwarmText", "");
        eventPanel.frozenAnts = Label(events.transform, "FrozenAnts", "");
        guiLink.eventTextHandler = eventPanel;

        BuildNestButtons(c);
        BuildMapButtons(c);
        BuildDialogs(c);
    }

    void BuildNestButtons(Transform c)
    {
        nestButtons = Obj("NestButtons", c);
        Transform n = nestButtons.transform;
        // Switches to the map: hides nest buttons, shows map buttons and swaps cameras; mapButtons
        // and the cameras are read at click time, after later builders have set them.
        Btn(n, "ToMap", "Map", Show(nestButtons, false), () => mapButtons.SetActive(true), () => nestCamera.SetActive(false), () => mapCamera.SetActive(true));
        Btn(n, "LayEggs", "Lay Eggs", gameLogic.LayEggs);
        guiLink.hatchWorkersButton = Btn(n, "HatchWorker", "Hatch Worker", gameLogic.HatchWorker);
        // Stored as the GameObject, not the Button, and hidden at start like the drone and release
        // buttons.
        guiLink.hatchSoldiersButton = Btn(n, "HatchSoldier", "Hatch Soldier", gameLogic.HatchSoldier).gameObject;
        guiLink.hatchSoldiersButton.SetActive(false);
        guiLink.hatchDroneButton = Btn(n, "HatchDrone", "Hatch Drone", gameLogic.HatchDrone).gameObject;
        guiLink.hatchDroneButton.SetActive(false);
        Button release = Btn(n, "ReleaseDrones", "Release Drones", gameLogic.ReleaseDrones);
        release.gameObject.SetActive(false);
        // Chained assignment gives GUILink and GameLogic the same release object and label.
        guiLink.releaseDroneButton = gameLogic.releaseDroneButton = release.gameObject;
        guiLink.releaseDroneButtonText = gameLogic.releaseDroneButtonText = release.GetComponentInChildren<Text>();

        GameObject eggs = Obj("EggSprites", n);
        // Twenty-one hidden egg images named Egg1 to Egg21.
        for (int i = 1; i <= 21; i++)
        {
            Img(eggs.transform, "Egg" + i, false);
        }
        gameLogic.eggSpriteHolder = eggs;

        // Nest maintenance
        GameObject maintenance = Obj("MaintenancePanel", c, false);
        maintenance.AddComponent<NestMaintenance>();
        Transform mt = maintenance.transform;
        // The stored Text is each button's "Send" label; the maintenance jobs are indices 0 to 3.
        guiLink.NM_Repair = Btn(mt, "Repair", "Send", () => gameLogic.NestMaintenance(0)).GetComponentInChildren<Text>();
        guiLink.NM_Remove = Btn(mt, "RemoveBodies", "Send", () => gameLogic.NestMaintenance(1)).GetComponentInChildren<Text>();
        guiLink.NM_Expand = Btn(mt, "Expand", "Send", () => gameLogic.NestMaintenance(2)).GetComponentInChildren<Text>();
        guiLink.NM_HibernateButton = Btn(mt, "Hibernate", "Hibernate", () => gameLogic.NestMaintenance(3));
        Btn(mt, "MaintenanceClose", "Close", Show(maintenance, false));
        Btn(n, "Maintenance", "Maintenance", Show(maintenance, true));

        // Build mode and the build panel
        GameObject buildPanel = Obj("BuildPanel", c, false);
        guiLink.holdsBuildButtons = buildPanel;
        Transform bp = buildPanel.transform;
        // The array index is the room type passed to BuildARoom; empty entries at 1 and 7 get no
        // button but keep later indices aligned, so Maintenance at index 8 builds type 8.
        string[] rooms = { "Cemetery", "", "SoldierBarracks", "DroneBarracks", "FoodStorage", "MaterialStorage", "GuardPost", "", "Maintenance", "LiceFarm", "MushroomFarm", "Nursery", "WorkerRoom" };
        for (int i = 0; i < rooms.Length; i++)
        {
            // Copying i gives each lambda its own value; capturing the shared for variable would
            // make every button use the final index.
            int type = i;
            if (rooms[i] != string.Empty)
            {
                Btn(bp, "Build" + rooms[i], rooms[i], () => buildLogic.BuildARoom(type));
            }
        }
        Btn(bp, "BuildCancel", "Cancel", Show(buildPanel, false));

        // Declared first so the Done lambda can refer to the Build button that is created after
        // it.
        GameObject buildButton = null;
        GameObject doneButton = Btn(n, "BuildDone", "Done", () => buildingGrid.DisableInteractivity(), () => cameraControl.DeactivateBuildView(), Show(buildPanel, false), () => buildButton.SetActive(true)).gameObject;
        // Added after Btn's listeners, so Done hides itself only after restoring the Build button.
        doneButton.GetComponent<Button>().onClick.AddListener(Show(doneButton, false));
        doneButton.SetActive(false);
        // Build enables grid editing, switches the camera to build view, shows Done, then hides
        // itself via the next listener.
        buildButton = Btn(n, "Build", "Build", () => buildingGrid.MakeItInteractable(), () => cameraControl.ActivateBuildView(), Show(doneButton, true)).gameObject;
        buildButton.GetComponent<Button>().onClick.AddListener(Show(buildButton, false));
    }

    void BuildMapButtons(Transform c)
    {
        // Map buttons start hidden since play begins in the nest.
        mapButtons = Obj("MapButtons", c, false);
        Transform m = mapButtons.transform;
        Button toNest = Btn(m, "ToNest", "Nest", Show(mapButtons, false), () => nestButtons.SetActive(true), () => mapCamera.SetActive(false), () => nestCamera.SetActive(true));
        GameObject warning = Obj("SeasonWarning", m, false);
        Label(warning.transform, "SeasonWarningText", "");
        // The angle runs from 5 to 41 in whole steps starting at 20; the CamControl is looked up
        // on every change.
        Sld(m, "CameraAngle", 5, 41, 20, true, v => mapCamera.GetComponent<CamControl>().ChangeAngle(v));
        // MapLogic is created with the map; its links to these are set in BuildMap.
        mapToNest = toNest;
        seasonWarning = warning;
    }

    /// <summary>
    /// Kept for BuildMap, which creates MapLogic after this method runs.
    /// </summary>
    Button mapToNest;
    GameObject seasonWarning;

    void BuildDialogs(Transform c)
    {
        // Kill ants
        GameObject kill = Obj("KillAntsPanel", c, false);
        KillAnts killAnts = kill.AddComponent<KillAnts>();
        // Ant kinds are passed as indices 0 to 4: worker, soldier, drone, larva, queen.
        killAnts.killWorker = Btn(kill.transform, "KillWorker", "Worker", () => killAnts.Kill(0));
        killAnts.killSoldier = Btn(kill.transform, "KillSoldier", "Soldier", () => killAnts.Kill(1));
        killAnts.killDrone = Btn(kill.transform, "KillDrone", "Drone", () => killAnts.Kill(2));
        killAnts.killLarva = Btn(kill.transform, "KillLarva", "Larva", () => killAnts.Kill(3));
        killAnts.killQueen = Btn(kill.transform, "KillQueen", "Queen", () => killAnts.Kill(4));
        Btn(kill.transform, "KillAntsClose", "Close", Show(kill, false));
        // Finds the direct child named HUD that BuildGameCanvas created earlier on this canvas.
        Btn(c.Find("HUD"), "KillAnts", "Kill Ants", Show(kill, true));

        // Stats
        GameObject stats = Obj("StatsPanel", c, false);
        ShowStats showStats = stats.AddComponent<ShowStats>();
        showStats.workers = Label(stats.transform, "StatWorkers", "");
        showStats.soldiers = Label(stats.transform, "StatSoldiers", "");
        showStats.drones = Label(stats.transform, "StatDrones", "");
        showStats.chd = Label(stats.transform, "StatCHD", "");
        showStats.prot = Label(stats.transform, "StatProtein", "");
        Btn(stats.transform, "StatsClose", "Close", Show(stats, false));
        Btn(c.Find("HUD"), "Stats", "Stats", Show(stats, true));

        // Rewarded videos
        GameObject reward = Obj("RewardPanel", c, false);
        reward.AddComponent<RewardScreen>();
        // Reward kinds are indices 0 to 3; Next Turn calls the same method with -1.
        ads.disableAdsButton = Btn(reward.transform, "WatchNoAds", "Watch", () => gameLogic.ShowAd(0));
        ads.getAntsButton = Btn(reward.transform, "WatchAnts", "Watch", () => gameLogic.ShowAd(1));
        ads.getCHDButton = Btn(reward.transform, "WatchCHD", "Watch", () => gameLogic.ShowAd(2));
        ads.getProtButton = Btn(reward.transform, "WatchProtein", "Watch", () => gameLogic.ShowAd(3));
        ads.watchAdResultText = Label(reward.transform, "AdResult", "");
        Btn(reward.transform, "RewardClose", "Close", Show(reward, false));
        ads.adMenuButton = Btn(c.Find("HUD"), "AdMenu", "Rewards", Show(reward, true));
        // The Rewards button exists but starts hidden.
        ads.adMenuButton.gameObject.SetActive(false);

        // Error popup
        GameObject error = Obj("ErrorPopup", c, false);
        ErrorPopUpControl errorControl = error.AddComponent<ErrorPopUpControl>();
        // All three error texts start hidden.
        errorControl.notEnough = Label(error.transform, "NotEnough", "Not enough", false);
        errorControl.errorMessage = Label(error.transform, "ErrorResource", "", false);
        errorControl.other = Label(error.transform, "ErrorOther", "", false);
        guiLink.errorMessageHandler = errorControl;

        // Tutorial
        GameObject tutorialPanel = Obj("TutorialPanel", c, false);
        tutorial.tutorialPanel = tutorialPanel;
        tutorial.tutorialText = Label(tutorialPanel.transform, "TutorialText", "");
        Btn(tutorialPanel.transform, "TutorialOk", "OK", tutorial.CloseTutorial);

        // Escape menu
        GameObject esc = Obj("EscapeMenu", c, false);
        guiLink.escMenu = esc;
        Btn(esc.transform, "EscResume", "Resume", Show(esc, false));
        Btn(esc.transform, "EscSave", "Save", gameLogic.Save);
        Btn(esc.transform, "EscRestart", "Restart", quit.Restart);
        Btn(esc.transform, "EscQuit", "Quit", quit.Exit);

        // Game over: the cause must be the first text, as GameOverScreen takes it.
        GameObject over = Obj("GameOverScreen", c, false);
        guiLink.gameOverScreen = over;
        Label(over.transform, "GameOverCause", "");
        guiLink.gameOverAddDescribtion = Label(over.transform, "GameOverHint", "");
        Text scoreText = Label(over.transform, "GameOverScore", "");
        // Saver and puller sit on the score label, and the puller is given the saver it works
        // with.
        ScoreSaver saver = scoreText.gameObject.AddComponent<ScoreSaver>();
        saver.gameLink = gameLogic;
        ScorePuller puller = scoreText.gameObject.AddComponent<ScorePuller>();
        puller.gameLink = gameLogic;
        puller.savingScript = saver;
        Btn(over.transform, "GameOverRestart", "Main Menu", quit.Restart);

        GameObject win = Obj("WinScreen", c, false);
        guiLink.winScreen = win;
        Label(win.transform, "WinText", "Your drones founded a new colony. You won!");
        Btn(win.transform, "WinContinue", "Continue", Show(win, false));
        fullScreens = new[] { over, win };
    }
}
