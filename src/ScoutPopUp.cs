/*
 * Lets the player pick how many worker ants to send scouting, from 1 up to 10, and shows 10
 * percent accuracy per worker. OnEnable sets the starting count and button states. The plus and
 * minus handlers change the count and keep the label, the buttons and the accuracy text in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoutPopUp : MonoBehaviour
{
    public int selectedAmountOfWorkers = 5;

    public Button minusButton;
    public Button plusButton;
    public Text amountofWorkers;
    public Text text_accuracy;

    private void OnEnable()
    {
        // Starts at five, or at all workers if there are fewer.
        if (GameLogic.instance.WorkerAnts >= 5)
        {
            selectedAmountOfWorkers = 5;
        }
        else
        {
            selectedAmountOfWorkers = GameLogic.instance.WorkerAnts;
        }

        // With one worker or none, the count is forced to 1 and minus is disabled.
        if (GameLogic.instance.WorkerAnts > 1)
        {
            minusButton.interactable = true;
        }
        else
        {
            minusButton.interactable = false;
            selectedAmountOfWorkers = 1;
        }

        amountofWorkers.text = selectedAmountOfWorkers.ToString();

        if (GameLogic.instance.WorkerAnts > selectedAmountOfWorkers)
        {
            plusButton.interactable = true;
        }
        else
        {
            plusButton.interactable = false;
        }

        GetAccuracy();
    }

    public void PlusWasPressed()
    {
        selectedAmountOfWorkers++;
        amountofWorkers.text = selectedAmountOfWorkers.ToString();
        minusButton.interactable = true;

        // Plus stays enabled only while another worker is free and the count is below 10. For
        // example, with 7 workers, reaching 7 disables it.
        if (GameLogic.instance.WorkerAnts >= selectedAmountOfWorkers + 1 && selectedAmountOfWorkers < 10)
        {
            plusButton.interactable = true;
        }
        else
        {
            plusButton.interactable = false;
        }

        GetAccuracy();
    }

    public void MinusWasPressed()
    {
        // Reads the count from the label rather than the field, so the label must always hold the
        // current value; OnEnable and both handlers keep it updated.
        selectedAmountOfWorkers = int.Parse(amountofWorkers.text) - 1;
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

        GetAccuracy();
    }

    void GetAccuracy()
    {
        // For example, 5 workers show 50% and 10 workers show 100%.
        text_accuracy.text = (selectedAmountOfWorkers * 10).ToString() + "%";
    }
}
