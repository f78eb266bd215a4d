/*
 * Lets the player choose how many worker ants to send, from 1 up to the current worker count, in
 * single steps or steps of ten, and shows how many turns the selected tile's harvest would take.
 * Each handler updates selectedAmountOfWorkers and its label together, resets which buttons are
 * usable, then recomputes the turn estimate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Text = UnityEngine.UI.Text;

public class HarvestPopup : MonoBehaviour
{
    public Button minusButton;
    public Button plusButton;
    public Text amountofWorkers;
    public GameLogic gameLink;
    public Text textTurnsUntilDone;

    public int selectedAmountOfWorkers = 10;

    /// <summary>
    /// Starts at 10, or at all workers if there are fewer; with one or no workers the selection is
    /// forced to 1 and both buttons end up disabled. Example: 4 workers gives 4, with minus enabled
    /// and plus disabled.
    /// </summary>
    void OnEnable()
    {
        if (gameLink.WorkerAnts >= 10)
        {
            selectedAmountOfWorkers = 10;
        }
        else
        {
            selectedAmountOfWorkers = gameLink.WorkerAnts;
        }

        //Check if minus button can be pressed
        if (gameLink.WorkerAnts > 1)
        {
            minusButton.interactable = true;
        }
        else
        {
            minusButton.interactable = false;
            selectedAmountOfWorkers = 1;
        }

        amountofWorkers.text = selectedAmountOfWorkers.ToString();

        //Check if plus button can be pressed
        if (gameLink.WorkerAnts > selectedAmountOfWorkers)
        {
            plusButton.interactable = true;
        }
        else
        {
            plusButton.interactable = false;
        }

        GetTurnsUntilFinished();
    }

    public void PlusWasPressed()
    {
        selectedAmountOfWorkers++;
        amountofWorkers.text = selectedAmountOfWorkers.ToString();

        minusButton.interactable = true;

        // Plus stays usable only while one more worker fits: with 11 workers, going from 10 to 11
        // disables it.
        if (gameLink.WorkerAnts >= (selectedAmountOfWorkers + 1))
        {
            plusButton.interactable = true;
        }
        else
        {
            plusButton.interactable = false;
        }

        GetTurnsUntilFinished();
    }

    public void Plus10()
    {
        // Adds 10 if that many workers are free, otherwise caps at the worker count; with 12
        // workers, 5 becomes 12.
        if (gameLink.WorkerAnts >= (selectedAmountOfWorkers + 10))
        {
            selectedAmountOfWorkers = selectedAmountOfWorkers + 10;
            amountofWorkers.text = selectedAmountOfWorkers.ToString();
        }
        else
        {
            selectedAmountOfWorkers = gameLink.WorkerAnts;
            amountofWorkers.text = selectedAmountOfWorkers.ToString();
        }

        minusButton.interactable = selectedAmountOfWorkers > 1;

        if (gameLink.WorkerAnts >= (selectedAmountOfWorkers + 1))
        {
            plusButton.interactable = true;
        }
        else
        {
            plusButton.interactable = false;
        }

        GetTurnsUntilFinished();
    }

    public void MinusWasPressed()
    {
        // The count is read back from the label, which each handler keeps equal to
        // selectedAmountOfWorkers.
        int amount = int.Parse(amountofWorkers.text);

        selectedAmountOfWorkers = amount - 1;
        amountofWorkers.text = selectedAmountOfWorkers.ToString();

        plusButton.interactable = true;

        if (selectedAmountOfWorkers > 1)
        {
            minusButton.interactable = true;
        }
        else
        {
            minusButton.interactable = false;
        }

        GetTurnsUntilFinished();
    }

    public void Minus10()
    {
        // Subtracting 10 must leave at least 1: 15 becomes 5, but 10 becomes 1.
        if ((selectedAmountOfWorkers - 10) > 0)
        {
            selectedAmountOfWorkers = selectedAmountOfWorkers - 10;
            amountofWorkers.text = selectedAmountOfWorkers.ToString();
        }
        else
        {
            selectedAmountOfWorkers = 1;
            amountofWorkers.text = selectedAmountOfWorkers.ToString();
        }

        plusButton.interactable = gameLink.WorkerAnts > selectedAmountOfWorkers;

        if (selectedAmountOfWorkers > 1)
        {
            minusButton.interactable = true;
        }
        else
        {
            minusButton.interactable = false;
        }

        GetTurnsUntilFinished();
    }

    void GetTurnsUntilFinished()
    {
        // With no selected tile an analytics event is sent, and the label keeps its previous
        // value.
        if (MapLogic.instance.SelectedTile == null)
        {
            string message = "ST null in HarvestPopUp";
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add("Count", 1);
            Analytics.CustomEvent(message, eventData);
            return;
        }


        Tile tileComponent = MapLogic.instance.SelectedTile.GetComponent<Tile>();

        // Total carbon, protein and material left on the tile; the estimate below assumes each
        // worker removes one unit per turn.
        int foodAmount = tileComponent.TileContentCarbon + tileComponent.TileContentProt +
                         tileComponent.TileContentMaterial;
        tileComponent = null;

        // Rounded up so a partial turn counts: 25 units with 10 workers is 2.5, shown as 3.
        int turnsUntilDone = Mathf.CeilToInt(((float)foodAmount) / (float)selectedAmountOfWorkers);

        textTurnsUntilDone.text = turnsUntilDone.ToString();
    }
}
