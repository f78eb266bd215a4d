/*
 * Builds the map's popup panels under the game canvas and wires them to MapLogic, to their popup
 * components and to one another. The choice buttons end in mapLogic.WaitForInput with a fixed
 * code: code 2 is shared by the explore Cancel, the rival-ant Cancel and the rival nest Back, and
 * code 5 by the harvest, fight and scout Cancel buttons. The popup components keep the counters
 * and labels. The gui*Group and linkTo* fields give MapLogic the panels and components it reads.
 * mapLogic, aiNestCamera and mapCamera must already be set, and the room overlays need the build
 * buttons under guiLink.holdsBuildButtons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map's popups (explore, harvest, fight, scout, send home, rival site, rival nest, live fight)
/// and the room overlay buttons.
/// </summary>
public partial class SceneBuilder
{
    void BuildMapPopups()
    {
        Transform c = gameCanvas.transform;

        // Explore an undiscovered tile
        GameObject explore = Obj("ExplorePopup", c, false);
        ExploreHandler handler = explore.AddComponent<ExploreHandler>();
        handler.chdImage = Art("chd");
        handler.protImage = Art("protein");
        handler.constImage = Art("material");
        handler.liceImage = Art("lice");
        handler.mushImage = Art("mushroom");
        handler.bugImage = Art("bug");
        Image picture = Img(explore.transform, "ExplorePicture");
        Label(picture.transform, "PictureText", "");
        // EventImageHandler gets one picture per entry of Biomes, so a new biome also needs
        // another picture.
        picture.gameObject.AddComponent<EventImageHandler>().mapImages = Arts("map picture ", Biomes.Length);
        GameObject stats = new GameObject("ExploreStats", typeof(RectTransform));
        stats.transform.SetParent(explore.transform, false);
        handler.statBackground = stats;
        // Six panels named ResPanel1 to ResPanel6, so ResPanel1 is resPanels[0]. Each has resIcon,
        // Text and bar children.
        handler.resPanels = new GameObject[6];
        for (int i = 0; i < handler.resPanels.Length; i++)
        {
            GameObject panel = Obj("ResPanel" + (i + 1), stats.transform, false);
            Img(panel.transform, "resIcon");
            // A child named "Text" is printed by GameHost under its parent's name, such as
            // "ResPanel2/Text".
            Label(panel.transform, "Text", "");
            Img(panel.transform, "bar");
            handler.resPanels[i] = panel;
        }
        handler.nothingText = Label(explore.transform, "NothingKnown", "Nothing is known about this area", false).gameObject;
        // The explore buttons differ only in the code they pass: 0 for workers, 1 for soldiers and
        // 2 for cancel.
        handler.sendWorkers = Btn(explore.transform, "ExploreWorkers", "Send 10 Workers", () => mapLogic.WaitForInput(0));
        handler.sendSoldiers = Btn(explore.transform, "ExploreSoldiers", "Send 5 Soldiers", () => mapLogic.WaitForInput(1));
        Btn(explore.transform, "ExploreCancel", "Cancel", () => mapLogic.WaitForInput(2));
        mapLogic.guiGroup = explore;

        // Harvest a food tile
        GameObject harvest = Obj("HarvestPopup", c, false);
        HarvestPopup harvestPopup = harvest.AddComponent<HarvestPopup>();
        harvestPopup.gameLink = gameLogic;
        harvestPopup.amountofWorkers = Label(harvest.transform, "HarvestAmount", "");
        harvestPopup.textTurnsUntilDone = Label(harvest.transform, "HarvestTurns", "");
        harvestPopup.minusButton = Btn(harvest.transform, "HarvestMinus", "-1", harvestPopup.MinusWasPressed);
        harvestPopup.plusButton = Btn(harvest.transform, "HarvestPlus", "+1", harvestPopup.PlusWasPressed);
        Btn(harvest.transform, "HarvestMinus10", "-10", harvestPopup.Minus10);
        Btn(harvest.transform, "HarvestPlus10", "+10", harvestPopup.Plus10);
        // The scout Send button below has this same name. FindActive takes the first active match
        // in object order, so "click MapSendWorkerButton" reaches whichever of the two popups is
        // open.
        Btn(harvest.transform, "MapSendWorkerButton", "Harvest", () => mapLogic.WaitForInput(3));
        Btn(harvest.transform, "HarvestCancel", "Cancel", () => mapLogic.WaitForInput(5));
        mapLogic.guiHarvestGroup = harvest;
        mapLogic.linkToHarvestPopUp = harvestPopup;

        // Fight a wild enemy
        GameObject fight = Obj("FightPopup", c, false);
        FightPopUp fightPopup = fight.AddComponent<FightPopUp>();
        // The "Chance of winning" caption belongs to MapLogic, while the FightChance value label
        // belongs to the popup.
        mapLogic.chanceOfWin = Label(fight.transform, "ChanceOfWin", "Chance of winning:");
        fightPopup.kill_textchanceOfWinning = Label(fight.transform, "FightChance", "");
        // The outcome slider only displays odds. Once made non-interactable, the slide command
        // reports it as absent, but the screen still prints its value.
        fightPopup.attack_outcome = Sld(fight.transform, "FightOutcome", 0, 1, 0.5f, false);
        fightPopup.attack_outcome.interactable = false;
        fightPopup.kill_estimateddeaths = Label(fight.transform, "FightDeaths", "");
        fightPopup.amountofSoldiers = Label(fight.transform, "FightAmount", "");
        fightPopup.minusButton = Btn(fight.transform, "FightMinus", "-5", fightPopup.MinusWasPressed);
        fightPopup.plusButton = Btn(fight.transform, "FightPlus", "+5", fightPopup.PlusWasPressed);
        Btn(fight.transform, "MapSendSoldiersButton", "Fight", () => mapLogic.WaitForInput(4));
        Btn(fight.transform, "FightCancel", "Cancel", () => mapLogic.WaitForInput(5));
        mapLogic.guiFightGroup = fight;
        mapLogic.linkToFightPopUp = fightPopup;

        // Scout from the nest tile
        GameObject scout = Obj("ScoutPopup", c, false);
        ScoutPopUp scoutPopup = scout.AddComponent<ScoutPopUp>();
        scoutPopup.amountofWorkers = Label(scout.transform, "ScoutAmount", "");
        scoutPopup.text_accuracy = Label(scout.transform, "ScoutAccuracy", "");
        scoutPopup.minusButton = Btn(scout.transform, "ScoutMinus", "-1", scoutPopup.MinusWasPressed);
        scoutPopup.plusButton = Btn(scout.transform, "ScoutPlus", "+1", scoutPopup.PlusWasPressed);
        Btn(scout.transform, "MapSendWorkerButton", "Send", () => mapLogic.WaitForInput(8));
        Btn(scout.transform, "ScoutCancel", "Cancel", () => mapLogic.WaitForInput(5));
        mapLogic.guiScoutGroup = scout;
        mapLogic.linkToScoutPopUp = scoutPopup;

        // Send harvesters home
        GameObject sendHome = Obj("SendHomePopup", c, false);
        Label(sendHome.transform, "SendHomeText", "Call the harvesters back?");
        Btn(sendHome.transform, "SendHome", "Send home", () => mapLogic.WaitForInput(6));
        Btn(sendHome.transform, "KeepHarvesting", "Keep harvesting", () => mapLogic.WaitForInput(7));
        mapLogic.guiSendHomeGroup = sendHome;

        mapLogic.guiLiceGroup = Obj("LicePopup", c, false);

        // BuildAINestPopup has to set aiNestPopUp before the live fight panel is attached to it
        // below.
        BuildAIFightPopup(c);
        BuildAINestPopup(c);

        // The live fight result, over the map or over the rival nest view
        GameObject live = Obj("LiveFightPopup", c, false);
        // The live fight popup is kept in the builder's liveFight field as well as in MapLogic's
        // group.
        liveFight = live.AddComponent<LiveFightPopUp>();
        liveFight.resultText = Label(live.transform, "LiveFightResult", "");
        Btn(live.transform, "LiveFightClose", "Close", liveFight.Close);
        mapLogic.guiLiveFightGroup = live;
        aiNestPopUp.attackResolvePanel = liveFight;
    }

    void BuildAIFightPopup(Transform c)
    {
        // Rival ants on the map: a main panel with Attack, Capture and Scare away, each opening
        // its own submenu through the popup's Setup methods.
        GameObject root = Obj("AIFightPopup", c, false);
        AIFightPopup p = root.AddComponent<AIFightPopup>();
        aiFightPopup = p;
        p.chdImage = Art("chd");
        p.protImage = Art("protein");

        p.mainPanel = Obj("AIMainPanel", root.transform);
        Transform main = p.mainPanel.transform;
        p.antsNrnType = Label(main, "AIAnts", "");
        p.status = Label(main, "AIStatus", "");
        p.resType = Img(main, "AIResource");
        p.resAmount = Label(main, "AIResourceAmount", "");
        p.killButton = Btn(main, "AIAttack", "Attack", p.SetupKillMenu);
        p.captureButton = Btn(main, "AICapture", "Capture", p.SetupCaptureMenu);
        p.scareButton = Btn(main, "AIScare", "Scare away", p.SetupScareMenu);
        // Cancel is given ClearObject first and then code 2.
        Btn(main, "AIFightCancel", "Cancel", p.ClearObject, () => mapLogic.WaitForInput(2));

        // The three submenus are siblings of the main panel under the popup root, not its
        // children, so hiding the main panel does not hide them. Each Back only hides its own
        // submenu, using the callback that Show returns.
        p.scareMenu = Obj("AIScareMenu", root.transform, false);
        p.sc_AmountSoldiers = Label(p.scareMenu.transform, "ScareSoldiers", "");
        p.sc_SendSoldiers = Btn(p.scareMenu.transform, "ScareSend", "Send", p.ScareAway);
        Btn(p.scareMenu.transform, "ScareBack", "Back", Show(p.scareMenu, false));

        p.capMenu = Obj("AICaptureMenu", root.transform, false);
        p.cap_AmountOfSoldiers = Label(p.capMenu.transform, "CaptureSoldiers", "");
        p.cap_AmountOfWorkers = Label(p.capMenu.transform, "CaptureWorkers", "");
        p.cap_SendAnts = Btn(p.capMenu.transform, "CaptureSend", "Capture", p.Capture);
        Btn(p.capMenu.transform, "CaptureBack", "Back", Show(p.capMenu, false));

        p.killMenu = Obj("AIKillMenu", root.transform, false);
        Transform k = p.killMenu.transform;
        p.kill_amountOfSoldiers = Label(k, "AIKillAmount", "");
        p.kill_sliderOutcomeDescr = Label(k, "AIKillChance", "");
        p.attack_outcome = Sld(k, "AIKillOutcome", 0, 1, 0.5f, false);
        p.attack_outcome.interactable = false;
        p.kill_minusButton = Btn(k, "AIKillMinus", "-5", p.MinusWasPressed);
        p.kill_plusButton = Btn(k, "AIKillPlus", "+5", p.PlusWasPressed);
        p.kill_sendSoldiers = Btn(k, "AIKillSend", "Send", p.Attack);
        Btn(k, "AIKillBack", "Back", Show(p.killMenu, false));

        mapLogic.guiAIFightGroup = root;
        mapLogic.linkToAIFightPopup = p;
    }

    void BuildAINestPopup(Transform c)
    {
        // The rival nest screen: stat labels, Attack, and three actions that each need a confirm
        // panel. Each confirm panel's Cancel hides only that panel.
        GameObject root = Obj("AINestPopup", c, false);
        AINestPopUp p = root.AddComponent<AINestPopUp>();
        aiNestPopUp = p;
        Transform r = root.transform;

        p.mainPanel = Obj("NestMainPanel", r);
        Transform main = p.mainPanel.transform;
        p.t_aiName = Label(main, "NestName", "");
        p.c_chd = Label(main, "NestCHD", "");
        p.c_prot = Label(main, "NestProtein", "");
        p.c_workers = Label(main, "NestWorkers", "");
        p.c_soldiers = Label(main, "NestSoldiers", "");
        p.c_threat = Label(main, "NestThreat", "");
        p.attack = Btn(main, "NestAttack", "Attack", p.SetupKillMenu);

        // The confirm panels are created before the main-panel buttons that open them, because
        // Show(panel, true) needs the panel object when the button is built.
        p.enslavePanel = Obj("NestEnslavePanel", r, false);
        Btn(p.enslavePanel.transform, "EnslaveConfirm", "Enslave", p.Enslave);
        Btn(p.enslavePanel.transform, "EnslaveCancel", "Cancel", Show(p.enslavePanel, false));
        p.destroyPanel = Obj("NestDestroyPanel", r, false);
        Btn(p.destroyPanel.transform, "DestroyConfirm", "Destroy", p.Destroy);
        Btn(p.destroyPanel.transform, "DestroyCancel", "Cancel", Show(p.destroyPanel, false));
        p.takeFoodPanel = Obj("NestTakeFoodPanel", r, false);
        Btn(p.takeFoodPanel.transform, "TakeFoodConfirm", "Take food", p.TakeFood);
        Btn(p.takeFoodPanel.transform, "TakeFoodCancel", "Cancel", Show(p.takeFoodPanel, false));
        p.enslave = Btn(main, "NestEnslave", "Enslave", Show(p.enslavePanel, true));
        p.killColony = Btn(main, "NestDestroy", "Destroy", Show(p.destroyPanel, true));
        p.takeFood = Btn(main, "NestTakeFood", "Take food", Show(p.takeFoodPanel, true));

        p.turnPanel = Obj("NestTurnPanel", r, false);
        Label(p.turnPanel.transform, "NestTurnCaption", "Turns left to act:");
        p.turnCounter = Label(p.turnPanel.transform, "NestTurnCounter", "");
        p.whiteOverlay = Obj("NestWhiteOverlay", r);
        p.whiteOverlay.AddComponent<Image>();

        p.killMenu = Obj("NestKillMenu", r, false);
        Transform k = p.killMenu.transform;
        p.kill_amountOfSoldiers = Label(k, "NestKillAmount", "");
        p.kill_textchanceOfWinning = Label(k, "NestKillChance", "");
        p.attack_outcome = Sld(k, "NestKillOutcome", 0, 1, 0.5f, false);
        p.attack_outcome.interactable = false;
        p.kill_minusButton = Btn(k, "NestKillMinus", "-5", p.MinusWasPressed);
        p.kill_plusButton = Btn(k, "NestKillPlus", "+5", p.PlusWasPressed);
        p.kill_sendSoldiers = Btn(k, "NestKillSend", "Send", p.Attack);
        // Unlike the rival-ant submenus, this Back also shows the main panel again.
        Btn(k, "NestKillBack", "Back", Show(p.killMenu, false), Show(p.mainPanel, true));

        p.errorPanel = Obj("NestErrorPanel", r, false);
        p.errorText = Label(p.errorPanel.transform, "NestErrorText", "");
        p.enslavedStatus = Obj("NestEnslavedStatus", r, false);
        Label(p.enslavedStatus.transform, "NestEnslavedCaption", "Enslaved, tribute per turn:");
        p.chdIncome = Label(p.enslavedStatus.transform, "NestCHDIncome", "");
        p.protIncome = Label(p.enslavedStatus.transform, "NestProteinIncome", "");

        // The popup holds both the rival nest camera and the map camera, and MapLogic is handed
        // the rival nest camera too.
        p.aiCamera = aiNestCamera;
        p.mapCamera = mapCamera;
        // Back to the map is given ClearObject, CloseMenu and then code 2.
        Btn(r, "NestBack", "Back to the map", p.ClearObject, p.CloseMenu, () => mapLogic.WaitForInput(2));

        mapLogic.guiAINestGroup = root;
        mapLogic.linkToAINestPopup = p;
        mapLogic.aiNestCamera = aiNestCamera;
    }

    // The room overlays: "Baseline" stands for the queen's room; the others are unlocked with the
    // room code their button passes to Activate, and each can take two add-ons.
    void BuildRoomOverlays()
    {
        GameObject overlays = Obj("RoomOverlays", nestButtons.transform);
        // Find returns null if BuildDroneBarracks is missing, and .gameObject would then throw, so
        // the build buttons must exist first.
        GameObject buildDrone = guiLink.holdsBuildButtons.transform.Find("BuildDroneBarracks").gameObject;
        Overlay(overlays.transform, "Baseline", 7, true, buildDrone);
        // Codes 0 to 5 each get an overlay, built with the false flag, and an Unlock button.
        // roomCode copies the loop variable, because a lambda capturing code itself would see the
        // value after the loop ends, 6, instead of its own code.
        for (int code = 0; code <= 5; code++)
        {
            ButtonUnlock unlock = Overlay(overlays.transform, "Overlay" + code, code, false, buildDrone);
            int roomCode = code;
            Btn(overlays.transform, "Unlock" + code, "Unlock", () => unlock.Activate(roomCode));
        }
    }

    ButtonUnlock Overlay(Transform parent, string name, int code, bool active, GameObject buildDrone)
    {
        // Each overlay shares the hatch buttons and the drone build button. The Add-on button is
        // given ExpandARoom with this overlay's code first and then BuildAddon, so the Baseline
        // add-on expands code 7.
        GameObject go = Obj(name, parent, active);
        ButtonUnlock unlock = go.AddComponent<ButtonUnlock>();
        unlock.hatchWorkerButton = guiLink.hatchWorkersButton.gameObject;
        unlock.hatchSoldierButton = guiLink.hatchSoldiersButton;
        unlock.hatchDroneButton = guiLink.hatchDroneButton;
        unlock.buildDroneRoomButton = buildDrone;
        unlock.droneButtonText = buildDrone.GetComponentInChildren<Text>();
        unlock.eventTextHandler = eventPanel;
        // Children carry the suffix "Baseline" or the code digit, such as Addon3 and FirstAddon3,
        // so each name is unique for the click command and the printout.
        string suffix = name == "Baseline" ? name : code.ToString();
        Btn(go.transform, "Addon" + suffix, "Add-on", () => buildLogic.ExpandARoom(code), () => unlock.BuildAddon());
        unlock.firstAddon = Label(go.transform, "FirstAddon" + suffix, "Add-on 1 built", false).gameObject;
        unlock.secondAddon = Label(go.transform, "SecondAddon" + suffix, "Add-on 2 built", false).gameObject;
        unlock.secondOverlay = Obj("Icons" + suffix, go.transform, false);
        Img(unlock.secondOverlay.transform, "IconA" + suffix, false);
        Img(unlock.secondOverlay.transform, "IconB" + suffix, false);
        Img(unlock.secondOverlay.transform, "IconC" + suffix, false);
        Label(unlock.secondOverlay.transform, "Bonus" + suffix, "");
        return unlock;
    }
}
