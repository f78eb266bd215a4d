/*
 * Runs the view of an AI nest. SetupMenu finds the colony behind a tile, fills the stat texts,
 * builds its rooms and spawns its ants, then uses the colony's timers to decide which actions are
 * open. While AttackTimer is above zero, the enslave, destroy and take-food options are unlocked
 * and the attack button is hidden; otherwise attack is shown and the other options are locked. The
 * attack submenu uses the same five-step soldier picker and win-chance formula as the map fight
 * popup, reading enemy totals cached by UpdateStats. Attack commits soldiers to the tile and hands
 * control to MapLogic, and ClearObject tears down the spawned ants, rooms and cached targets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class AINestPopUp : MonoBehaviour
{
    private Tile currentTile;
    private AI currentAI;
    /// <summary>
    /// Whole-colony totals and difficulty, cached by UpdateStats for ChanceOfWinning.
    /// </summary>
    private int aiWorkers, aiSoldiers, aiStrength = 0;

    public Text c_chd, c_prot, c_workers, c_soldiers, c_threat, t_aiName;
    public Button attack, enslave, killColony, takeFood;

    public GameObject killMenu, mainPanel, turnPanel, destroyPanel, enslavePanel, takeFoodPanel, errorPanel;
    /// <summary>
    /// Opened by SetupMenu when soldiers already stand on the nest tile, and handed that tile and
    /// this popup.
    /// </summary>
    public LiveFightPopUp attackResolvePanel;
    public Text turnCounter, errorText;

    public Text kill_amountOfSoldiers;
    public Button kill_minusButton, kill_plusButton;
    public int kill_chanceOfWinning;
    public Text kill_textchanceOfWinning;
    public int selectedAmountOfSoldiers;
    public Button kill_sendSoldiers;
    public Slider attack_outcome;

    public GameObject whiteOverlay;

    public GameObject enslavedStatus;
    public Text chdIncome, protIncome;
    /// <summary>
    /// CloseMenu switches from the first camera back to the second.
    /// </summary>
    public GameObject aiCamera, mapCamera;

    //Set up ui ready for opening of ui
    private void PreSetup()
    {
        killMenu.SetActive(false);
        mainPanel.SetActive(true);
        turnPanel.SetActive(false);
        whiteOverlay.SetActive(true);
        destroyPanel.SetActive(false);
        enslavePanel.SetActive(false);
        enslavedStatus.SetActive(false);
        errorPanel.SetActive(false);
    }

    /// <summary>
    /// A null argument reuses the tile cached by the last call. TakeFood relies on this to redraw
    /// the view after changing the colony.
    /// </summary>
    public void SetupMenu(Tile activetile = null)
    {
        PreSetup();

        if (activetile != null)
        {
            currentTile = activetile;
        }
        //get our ai colony
        currentAI = null;
        // The colony is looked up by the tile's AI id first and, failing that, by the tile's name.
        currentAI = AIController.instance.GetAIColony(currentTile.AiID); // for worker ants

        if (currentAI == null)
        {
            //queen not found, search by tile
            currentAI = AIController.instance.FindAIByTile(currentTile.name);
        }

        // Without a colony the view swaps to an error panel listing the tile, the searched id and
        // all AIs known to AIController, and sends an analytics event with the id. It then returns
        // before any stats, rooms or ants are built.
        if (currentAI == null || currentTile == null)
        {
            mainPanel.SetActive(false);
            errorPanel.SetActive(true);

            string tileInfo = string.Empty;
            if (currentTile == null)
                tileInfo = "Error on tile\n";
            else
                tileInfo = "Tile: " + currentTile.name + " " + currentTile.SoldiersOnTile;

            string aiError = string.Empty;
            if (currentAI == null)
            {
                Analytics.CustomEvent("AINestError", new Dictionary<string, object>
                {
                    { "SearchID:", currentTile.AiID }
                });
                aiError = "AI Error\n";
                aiError +=AIController.instance.GetAllAIs();
                if(currentTile != null)
                {
                    aiError +="LU: "+currentTile.AiID;
                }
            }
            else
            {
                aiError = "AI: " + currentAI.id;
            }

            errorText.text =  tileInfo + aiError + "\nPlease make a screenshot \nand send it to \nsupport@studio.example";
            return;
        }

        //update ui
        if (currentAI != null)
        {
            UpdateStats();
            //update ai name
            t_aiName.text = currentAI.AiName + " Ant Colony";
            //Build grid
            AIBuildGrid.instance.BuildAIRooms(currentAI.roomList);
            //Spawn ants
            int antAmount = currentAI.TotalWorkers > 30 ? 30 : currentAI.TotalWorkers;
            // At most 30 ants are spawned whatever the colony's size: 45 workers still give 30,
            // and 12 give 12.
            for (int i = 0; i < antAmount; i++)
            {
                GUILink.guiLink.antController.SpawnAnt(currentAI.AntType);
            }
        }
        else
        {
            c_chd.text = c_threat.text = c_soldiers.text = c_workers.text = c_prot.text = "Error";
        }

        //AI is not ready to be attacked
        if (currentAI.AttackTimer > 0)
        {
            // A positive AttackTimer opens the follow-up actions and shows the remaining count. At
            // zero the attack button is offered and LockOptions greys the rest.
            attack.gameObject.SetActive(false);
            //unlock options
            enslave.interactable = true;
            killColony.interactable = true;
            takeFood.interactable = true;

            turnPanel.SetActive(true);
            turnCounter.text = currentAI.AttackTimer.ToString();

            whiteOverlay.SetActive(false);
        }
        else
        {
            attack.gameObject.SetActive(true);

            LockOptions();
        }

        if (currentAI.EnslavedTimer > 0)
        {
            // An enslaved colony hides the main panel and shows its per-turn income instead,
            // whichever timer branch ran above.
            mainPanel.SetActive(false);
            SetupEnslavedInfo();
            enslavedStatus.SetActive(true);
        }

        if (currentTile.SoldiersOnTile > 0)
        {
            // Soldiers already on the tile open the live fight panel on top of the view.
            attackResolvePanel.gameObject.SetActive(true);
            attackResolvePanel.PrepareMenu(currentTile, this);
        }


    }

    //close the ai view
    public void CloseMenu()
    {
        // Only the cameras are swapped; the spawned ants, rooms and cached targets remain until
        // ClearObject runs.
        aiCamera.SetActive(false);
        mapCamera.SetActive(true);
    }

    private void UpdateStats()
    {
        // Each stat reads current over maximum. The same totals are cached for the win chance,
        // which here counts the whole colony rather than one tile's ants.
        c_chd.text = currentAI.CHD + "/" + currentAI.chdMax;
        c_prot.text = currentAI.Prot + "/" + currentAI.protMax;
        c_workers.text = currentAI.TotalWorkers + "/" + currentAI.workerAntsMax;
        c_soldiers.text = currentAI.TotalSoldiers + "/" + currentAI.soldierAntsMax;
        c_threat.text = currentAI.Threat.ToString();

        aiWorkers = currentAI.TotalWorkers;
        aiSoldiers = currentAI.TotalSoldiers;
        aiStrength = currentAI.AIDifficulty;
    }

    private void LockOptions()
    {
        // Greys the follow-up actions, hides the turn counter and puts the overlay back over the
        // view.
        enslave.interactable = false;
        killColony.interactable = false;
        takeFood.interactable = false;

        turnPanel.SetActive(false);

         whiteOverlay.SetActive(true);
    }

    // food is taken from ai colony
    public void TakeFood()
    {
        // The player receives half of each store and the colony is then cut to half, both computed
        // with the same division by two.
        GameLogic.instance.FoodCarbon += currentAI.CHD / 2;
        GameLogic.instance.FoodProtein += currentAI.Prot / 2;
        //remove from ai
        currentAI.CHD /= 2;
        currentAI.Prot /= 2;

        //lock
        takeFood.interactable = false;
        //update ui
        UpdateStats();
        //lock
        LockOptions();
        //wait till next action can be taken
        currentAI.AttackTimer = 0;
        takeFoodPanel.SetActive(false);

        LockOptions();
        // With AttackTimer at zero, the redraw through SetupMenu(null) reuses the cached tile and
        // comes back with the attack button shown and the other options locked.
        SetupMenu(null);
    }

    // slave the ai colony
    public void Enslave()
    {
        //enslave ai
        currentAI.EnslavedTimer = 12;
        // Enslaving sets the timer to 12 and zeroes the colony's per-turn collectors. Like
        // TakeFood, it closes the action window by zeroing AttackTimer.
        currentAI.PerturnCHDCollector = currentAI.PerturnProtCollector = 0;
        enslave.interactable = false;
        //wait till next action can be taken
        currentAI.AttackTimer = 0;
        //close panel
        enslavePanel.SetActive(false);
        //update enslave status
        SetupEnslavedInfo();
        //update tile text
        currentTile.ChangeTileText("Ant Colony\nenslaved", 0);
        //lock
        LockOptions();

    }

    // destroy the ai
    public void Destroy()
    {
        // The soldiers on the tile return to the player's stock before the tile is reset, marked
        // destroyed and its colony removed from AIController. currentAI stays cached until
        // ClearObject runs.
        killColony.interactable = false;
        //add back soldier ants
        GameLogic.instance.SoldierAnts += currentTile.SoldiersOnTile;
        currentTile.SoldiersOnTile = 0;
        currentTile.IsDone = false;
        //set tile and its text
        currentTile.EnableAntSprite("Undo");
        currentTile.tileState = TileState.AINestDestroyed;
        currentTile.ChangeTileText("Ant Colony\ndestroyed", 0);

        //remove ai from list
        AIController.instance.DestroyAI(currentAI);
        //close panel
        destroyPanel.SetActive(false);
        //lock
        LockOptions();
    }

    //Attack setup
    public void SetupKillMenu()
    {
        // Uses the same picker as the map attack: five soldiers, steps of five, plus only from ten
        // soldiers owned, and Send off below five.
        if (currentTile == null)
        {
            gameObject.SetActive(false);
            return;
        }

        //setup of the ui
        kill_minusButton.interactable = false;
        kill_amountOfSoldiers.text = "5";

        //check how many ants we have
        if (GameLogic.instance.SoldierAnts >= 10)
            kill_plusButton.interactable = true;
        else
            kill_plusButton.interactable = false;

        // player has less then 5
        if (GameLogic.instance.SoldierAnts < 5)
        {
            kill_amountOfSoldiers.text = GameLogic.instance.SoldierAnts.ToString();
        }

        //player has less then 5
        if (GameLogic.instance.SoldierAnts < 5)
        {
            kill_sendSoldiers.interactable = false;
            kill_sendSoldiers.GetComponentInChildren<Text>().text = "Not enough Soldiers";
            kill_sendSoldiers.GetComponentInChildren<Text>().fontSize = 24;
        }
        // player has more then 5
        else
        {
            // The selection is set only when the player has five or more soldiers. Below that, the
            // label shows the real count and ChanceOfWinning uses whatever
            // selectedAmountOfSoldiers already holds.
            selectedAmountOfSoldiers = 5;
            kill_amountOfSoldiers.text = selectedAmountOfSoldiers.ToString();
            kill_sendSoldiers.interactable = true;
            kill_sendSoldiers.GetComponentInChildren<Text>().text = "Send";
            kill_sendSoldiers.GetComponentInChildren<Text>().fontSize = 30;
        }

        ChanceOfWinning();

        // The attack submenu replaces the main panel rather than sitting on top of it.
        killMenu.SetActive(true);
        mainPanel.SetActive(false);
    }

    public void SetupEnslavedInfo()
    {
        // Called from SetupMenu for an enslaved colony and from Enslave right after it takes
        // effect.
        chdIncome.text = currentAI.PerTurnCHDIncome.ToString();
        protIncome.text = currentAI.PerTurnProtIncome.ToString();
        enslavedStatus.SetActive(true);
    }

    // main ui element for attack, shows the expected loses
    private void ChanceOfWinning()
    {
        

        // Logs the three power terms before combining them. Example: 5 soldiers at strength 2
        // against 4 AI soldiers and 20 workers at difficulty 2 give 10, 8 and 40/4 = 10, so the
        // share is 10/28, about 0.36, which reads Sure Defeat.
        Debug.Log("Player: " + selectedAmountOfSoldiers * GameLogic.instance.soldierStrength + " AI Soldiers: " + aiSoldiers * aiStrength + " AI Workers: " + (aiWorkers * aiStrength) / 4);

        int playerResult = (selectedAmountOfSoldiers * GameLogic.instance.soldierStrength);
        int aiResult = (aiSoldiers * aiStrength);
        int aiResultWorks = (aiWorkers * aiStrength) / 4;
        int maxRange = playerResult + aiResult + aiResultWorks;

        float result = Mathf.InverseLerp(0f, maxRange, playerResult);

        attack_outcome.value = result;
        kill_chanceOfWinning = (int)(result * 100);

        // The bands match the map fight popup, and every branch replaces this starting text.
        string expectedLoses = "Expected loses: ";
        if (result <= 0.38f)
        {
            expectedLoses = "<color=red>Sure Defeat</color>";
        }
        else if (result > 0.38f && result <= 0.45f)
        {
            expectedLoses = "<color=red> Likely Defeat</color>";
        }
        else if (result > 0.45f && result <= 0.52f)
        {
            expectedLoses = "<color=orange> Indecisive</color>";
        }
        else if (result > 0.52f && result <= 0.59f)
        {
            expectedLoses = "<color=green>Likely Victory</color>";
        }
        else
        {
            expectedLoses = "<color=green>Sure Victory</color>";
        }

        kill_textchanceOfWinning.text = expectedLoses;
    }


    // attack plus was pressed in ui
    public void PlusWasPressed()
    {
        //update soldier amount
        selectedAmountOfSoldiers += 5;
        // Plus stays on only if the player could afford five more than the new selection.
        kill_amountOfSoldiers.text = selectedAmountOfSoldiers.ToString();

        //setup buttons
        kill_minusButton.interactable = true;

        //check how many ants we have to block the button		
        if (GameLogic.instance.SoldierAnts >= selectedAmountOfSoldiers + 5)
            kill_plusButton.interactable = true;
        else
            kill_plusButton.interactable = false;

        //update chance
        ChanceOfWinning();

    }

    //same as above but for minus
    public void MinusWasPressed()
    {
        // The count is parsed from the label, so the label must hold a plain integer. Going from
        // 10 to 5 disables minus.
        int shownSoldiers = int.Parse(kill_amountOfSoldiers.text);
        //update soldier amount
        selectedAmountOfSoldiers = shownSoldiers - 5;
        kill_amountOfSoldiers.text = selectedAmountOfSoldiers.ToString();

        //setup buttons
        kill_plusButton.interactable = true;


        //check amount of ants
        if (selectedAmountOfSoldiers > 5)
            kill_plusButton.interactable = true;
        else
            kill_minusButton.interactable = false;

        //update chance
        ChanceOfWinning();
    }

    /// <summary>
    /// Besides dropping the cached targets, removes the spawned ants and the built rooms of the
    /// view and closes its live fight popup.
    /// </summary>
    public void ClearObject()
    {
        attackResolvePanel.gameObject.SetActive(false);
        currentTile = null;
        currentAI = null;
        GUILink.guiLink.antController.RemoveAIAnts();
        AIBuildGrid.instance.ClearRooms();
    }

    public void Attack()
    {
        // The nest attack raises threat by 100 and adds to any soldiers already on the tile
        // instead of replacing them: 5 present plus 10 sent gives 15.
        currentAI.Threat += 100;
        currentTile.SoldiersOnTile += selectedAmountOfSoldiers;
        currentTile.IsDone = false;
        //remove from player ants
        GameLogic.instance.SoldierAnts -= selectedAmountOfSoldiers;
        currentTile.ChanceOfWinning = kill_chanceOfWinning;

        currentTile.EnableAntSprite("Soldiers");

        //set tile to attack
        currentTile.tileState = TileState.AINestFight;

        // WaitForInput runs before the cached targets are cleared, and then the popup hides
        // itself.
        MapLogic.instance.WaitForInput(12);

        ClearObject();
        gameObject.SetActive(false);
    }
}
