/*
 * Drives the popup for a map tile held by an AI colony's ants. SetupMenu caches the tile, looks up
 * its colony and records the enemy worker, soldier and strength figures. The scare, capture and
 * attack setups then size their offers against the player's ant stock in GameLogic. The chosen
 * counts live in selectedAmountOfSoldiers and selectedAmountOfWorkers, which the plus/minus
 * handlers and ChanceOfWinning read and update. Capture, Attack and ScareAway move those ants onto
 * the tile, take them from the player, drop the cached targets and pass control to
 * MapLogic.WaitForInput. SetupMenu has to run before any submenu, since each submenu closes the
 * popup when no tile is cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIFightPopup : MonoBehaviour
{
    public Button killButton, captureButton, scareButton;

    public Text antsNrnType, status;
    public Image resType;
    public Text resAmount;

    public Sprite chdImage, protImage;
    public Text sc_AmountSoldiers;
    public Button sc_SendSoldiers;


    public GameObject scareMenu, capMenu, killMenu, mainPanel;

    public Text cap_AmountOfSoldiers, cap_AmountOfWorkers;
    public Button cap_SendAnts;

    public Text kill_amountOfSoldiers;
    public Button kill_minusButton, kill_plusButton;
    /// <summary>
    /// Last win chance in percent, 0 to 100, written by ChanceOfWinning and copied onto the tile by
    /// Attack.
    /// </summary>
    public int kill_chanceOfWinning;
    public Text kill_sliderOutcomeDescr;
    public Button kill_sendSoldiers;
    public Slider attack_outcome;

    /// <summary>
    /// Ants the chosen action will send. The submenu setups and the plus/minus buttons set them,
    /// and Capture, Attack and ScareAway read them.
    /// </summary>
    public int selectedAmountOfSoldiers, selectedAmountOfWorkers = 0;

    private Tile currentTile;
    private AI currentAI;
    /// <summary>
    /// Enemy figures cached by SetupMenu for ChanceOfWinning; they stay zero when no colony is
    /// found for the tile.
    /// </summary>
    private int aiWorkers, aiSoldiers, aiStrength = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Each time the popup is enabled it opens on the main panel with every submenu hidden, so a
    /// submenu left open last time does not reappear.
    /// </summary>
    private void OnEnable()
    {
        scareMenu.SetActive(false);
        killMenu.SetActive(false);
        capMenu.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void SetupMenu(Tile activetile)
    {
        currentTile = activetile;
        currentAI = AIController.instance.GetAIColony(currentTile.AiID);
        // The figures are reset before the lookup, so a tile whose colony is not found shows no
        // numbers left over from the previous tile.
        aiSoldiers = aiWorkers = aiStrength = 0;

        // A harvesting tile is judged by the ants standing on it, any other tile by the whole
        // colony's totals; strength comes from the colony's difficulty in both cases.
        if (currentAI != null)
        {
            //check if our tile is a harvester
            if (currentTile.AIHarvest)
            {
                aiWorkers = currentTile.AIWorkersOnTile;
                aiSoldiers = currentTile.AISoldiersOnTile;
            }
            // we are a queen
            else
            {
                aiWorkers = currentAI.TotalWorkers;
                aiSoldiers = currentAI.TotalSoldiers;
            }
            aiStrength = currentAI.AIDifficulty;
        }

        // The label counts only the workers on this tile, even when the fight figures above use
        // colony totals. Carbon takes precedence over protein when a tile holds both, and with
        // neither the icon and amount keep whatever they showed before.
        antsNrnType.text = activetile.AIWorkersOnTile + " " + activetile.GetNameOfAI() + " Ants";
        if (activetile.TileContentCarbon > 0)
        {
            resAmount.text = activetile.TileContentCarbon.ToString();
            resType.sprite = chdImage;
        }
        else if (activetile.TileContentProt > 0)
        {
            resAmount.text = activetile.TileContentProt.ToString();
            resType.sprite = protImage;
        }
    }

    // scare away, one soldier per 5 workers, at least 1
    public void SetupScareMenu()
    {
        if (currentTile == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Integer division rounds down before the floor of one applies: 12 workers give 2
        // soldiers, 3 workers give 0 and so 1.
        int amountNeeded = currentTile.AIWorkersOnTile / 5;
        amountNeeded = amountNeeded <= 0 ? 1 : amountNeeded;

        sc_AmountSoldiers.text = amountNeeded.ToString();

        // player doesn't have enough ants
        if (GameLogic.instance.SoldierAnts < amountNeeded)
        {
            // The send count is stored only on the affordable branch below. The smaller font fits
            // the longer warning label.
            sc_SendSoldiers.interactable = false;
            sc_SendSoldiers.GetComponentInChildren<Text>().text = "Not enough Soldiers";
            sc_SendSoldiers.GetComponentInChildren<Text>().fontSize = 24;
        }
        // player has enough
        else
        {
            selectedAmountOfSoldiers = amountNeeded;
            sc_SendSoldiers.interactable = true;
            sc_SendSoldiers.GetComponentInChildren<Text>().text = "Send";
            sc_SendSoldiers.GetComponentInChildren<Text>().fontSize = 30;
        }

        scareMenu.SetActive(true);
    }

    // capture menu
    public void SetupCaptureMenu()
    {
        // Both counts are cleared first, so an unaffordable capture leaves no counts from an
        // earlier menu.
        selectedAmountOfSoldiers = selectedAmountOfWorkers = 0;

        if (currentTile == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Soldiers cost one per four enemy workers and workers one per five, each at least one.
        // For example, 20 workers ask for 5 soldiers and 4 workers, and 2 workers ask for 1 of
        // each.
        int amountSoldiersNeeded = currentTile.AIWorkersOnTile / 4;
        int amountWorkersNeeded = currentTile.AIWorkersOnTile / 5;
        amountSoldiersNeeded = amountSoldiersNeeded <= 0 ? 1 : amountSoldiersNeeded;
        amountWorkersNeeded = amountWorkersNeeded <= 0 ? 1 : amountWorkersNeeded;

        cap_AmountOfSoldiers.text = amountSoldiersNeeded.ToString();
        cap_AmountOfWorkers.text = amountWorkersNeeded.ToString();

        // not enough ants
        if (GameLogic.instance.SoldierAnts < amountSoldiersNeeded || GameLogic.instance.WorkerAnts < amountWorkersNeeded)
        {
            cap_SendAnts.interactable = false;
            // When the player is short of both, the label names the soldier shortage.
            cap_SendAnts.GetComponentInChildren<Text>().text = GameLogic.instance.SoldierAnts < amountSoldiersNeeded ? "Not enough Soldiers" : "Not enough Workers";
            cap_SendAnts.GetComponentInChildren<Text>().fontSize = 24;

        }
        // player has enough
        else
        {
            selectedAmountOfSoldiers = amountSoldiersNeeded;
            selectedAmountOfWorkers = amountWorkersNeeded;
            cap_SendAnts.interactable = true;
            cap_SendAnts.GetComponentInChildren<Text>().text = "Capture";
            cap_SendAnts.GetComponentInChildren<Text>().fontSize = 30;

        }

        capMenu.SetActive(true);
    }

    // attack at the start
    public void SetupKillMenu()
    {
        // The attack starts at five soldiers and moves in steps of five, so minus starts disabled
        // at the lowest step.
        selectedAmountOfSoldiers = 5;
        selectedAmountOfWorkers = 0;

        if (currentTile == null)
        {
            gameObject.SetActive(false);
            return;
        }

        //setup of the ui
        kill_minusButton.interactable = false;
        // Plus, set next, is offered only when the player owns at least ten soldiers, which is
        // enough for the next step.
        kill_amountOfSoldiers.text = selectedAmountOfSoldiers.ToString();

        //check how many ants we have
        if (GameLogic.instance.SoldierAnts >= 10)
            kill_plusButton.interactable = true;
        else
            kill_plusButton.interactable = false;

        // player has less then 5
        if (GameLogic.instance.SoldierAnts < 5)
        {
            // Below five soldiers the label shows what the player actually has and the outcome
            // reads Defeat without ChanceOfWinning running, while selectedAmountOfSoldiers stays
            // at 5.
            kill_amountOfSoldiers.text = GameLogic.instance.SoldierAnts.ToString();
            kill_sliderOutcomeDescr.text = "Defeat";
        }
        // calculate chances
        else
        {
            ChanceOfWinning();
        }


        //player has less then 5
        if (GameLogic.instance.SoldierAnts < 5)
        {
            // The same below-five test turns Send off, so no attack can be sent from this menu
            // with fewer than five soldiers.
            kill_sendSoldiers.interactable = false;
            kill_sendSoldiers.GetComponentInChildren<Text>().text = "Not enough Soldiers";
            kill_sendSoldiers.GetComponentInChildren<Text>().fontSize = 24;

        }
        // player has more then 5
        else
        {
            kill_sendSoldiers.interactable = true;
            kill_sendSoldiers.GetComponentInChildren<Text>().text = "Send";
            kill_sendSoldiers.GetComponentInChildren<Text>().fontSize = 30;

        }

        killMenu.SetActive(true);
    }

    public void ClearObject()
    {
        // With the tile dropped, every later submenu setup closes the popup until SetupMenu caches
        // a new tile.
        currentTile = null;
        currentAI = null;
    }

    //capture ai position with soldiers
    public void Capture()
    {
        //increase AIs threat
        if (currentAI != null)
            currentAI.Threat += 15;
        //transfer soldier to tile
        currentTile.SoldiersOnTile = selectedAmountOfSoldiers;
        // The tile's counts are overwritten with the selection rather than added to, and the
        // player's stock is then reduced by those tile values. With 5 soldiers and 4 workers
        // chosen, the tile holds 5 and 4 and the player loses 5 and 4.
        currentTile.WorkersOnTile = selectedAmountOfWorkers;
        //remove from player ants
        GameLogic.instance.SoldierAnts -= currentTile.SoldiersOnTile;
        GameLogic.instance.WorkerAnts -= currentTile.WorkersOnTile;

        // The cached tile and colony are released before WaitForInput runs. Scare, capture and
        // attack pass 9, 10 and 11 respectively.
        ClearObject();

        //wait 10 ticks
        MapLogic.instance.WaitForInput(10);
    }

    //attack ai position
    public void Attack()
    {
        //transfer soldier to tile
        currentTile.SoldiersOnTile = selectedAmountOfSoldiers;
        //increase AIs threat
        if (currentAI != null)
            currentAI.Threat += 25;
        //remove from player ants
        GameLogic.instance.SoldierAnts -= currentTile.SoldiersOnTile;

        // The tile keeps the slider result in percent.
        currentTile.ChanceOfWinning = kill_chanceOfWinning;


        // Attack raises the colony's threat by 25, Capture by 15 and ScareAway not at all. The
        // value stored on the tile comes from the last ChanceOfWinning call.
        ClearObject();
        MapLogic.instance.WaitForInput(11);
    }

    //scare away ants at the position
    public void ScareAway()
    {
        //transfer soldier to tile
        currentTile.SoldiersOnTile = selectedAmountOfSoldiers;
        //remove from player ants
        GameLogic.instance.SoldierAnts -= currentTile.SoldiersOnTile;

        // Scaring sends soldiers only, leaving the tile's workers and the colony's threat as they
        // were.
        ClearObject();

        MapLogic.instance.WaitForInput(9);
    }

    // attack plus button was pressed
    public void PlusWasPressed()
    {
        //update soldier amount
        selectedAmountOfSoldiers += 5;
        // Plus stays enabled only while the player owns at least five more than the new selection.
        // With 17 soldiers, going from 10 to 15 would need 20, so plus turns off.
        kill_amountOfSoldiers.text = selectedAmountOfSoldiers.ToString();

        //setup buttons
        kill_minusButton.interactable = true;

        //check how many ants we have to block the button		
        if (GameLogic.instance.SoldierAnts >= selectedAmountOfSoldiers + 5)
            kill_plusButton.interactable = true;
        else
            kill_plusButton.interactable = false;

        // The slider and outcome label are recomputed after every step.
        ChanceOfWinning();

    }

    //same as above but for minus
    public void MinusWasPressed()
    {
        // The count is read back from the label rather than from selectedAmountOfSoldiers, so the
        // label must hold a plain integer or int.Parse throws a FormatException.
        int shownSoldiers = int.Parse(kill_amountOfSoldiers.text);
        //update soldier amount
        selectedAmountOfSoldiers = shownSoldiers - 5;
        // Going from 10 down to 5 disables minus. Above 5 only plus is touched, and minus keeps
        // the state PlusWasPressed gave it.
        kill_amountOfSoldiers.text = selectedAmountOfSoldiers.ToString();

        //setup buttons
        kill_plusButton.interactable = true;


        //check amount of ants
        if (selectedAmountOfSoldiers > 5)
            kill_plusButton.interactable = true;
        else
            kill_minusButton.interactable = false;

        ChanceOfWinning();
    }

    // calculate the chance of winning in accuracy with the game
    private void ChanceOfWinning()
    {
        // Each enemy worker counts a quarter as much as a soldier, and the win share is the
        // player's power over the sum of all three terms, clamped to 0..1 by Mathf.InverseLerp.
        // Example: 10 soldiers at strength 2 give 20, 5 AI soldiers at difficulty 3 give 15, and 8
        // AI workers give 24/4 = 6. That makes 20/41, about 0.49, shown as Indecisive and stored
        // as 48 because the cast truncates.
        int playerResult = (selectedAmountOfSoldiers * GameLogic.instance.soldierStrength);
        int aiResult = (aiSoldiers * aiStrength);
        int aiResultWorks = (aiWorkers * aiStrength) / 4;
        int maxRange = playerResult + aiResult + aiResultWorks;

        float result = Mathf.InverseLerp(0f, maxRange, playerResult);

        attack_outcome.value = result;
        kill_chanceOfWinning = (int)(result * 100);

        // The starting text is replaced on every branch. The bands run up to 0.38 for sure defeat,
        // up to 0.45 for likely defeat, up to 0.52 for indecisive and up to 0.59 for likely
        // victory, and anything higher is sure victory.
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


        kill_sliderOutcomeDescr.text = expectedLoses;
    }
}
