using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a tutorial topic in the tutorial panel the first time it is asked for; later calls for the
/// same topic are ignored.
/// </summary>
public class TutorialControl : MonoBehaviour
{
    public static TutorialControl instance;

    public GameObject tutorialPanel;
    public Text tutorialText;

    //Set by MapLogic when a discovered tile offers food or an enemy
    public bool waitingforHarvest;
    public bool waitingforFight;

    private List<string> shownTopics = new List<string>();

    void Awake()
    {
        instance = this;
    }

    public void ShowTutorial(string topic)
    {
        string text = GetTutorialText(topic);
        if (text == null || shownTopics.Contains(topic))
        {
            return;
        }
        shownTopics.Add(topic);
        tutorialText.text = text;
        tutorialPanel.SetActive(true);
    }

    public void CloseTutorial()
    {
        tutorialPanel.SetActive(false);
    }

    string GetTutorialText(string topic)
    {
        switch (topic)
        {
            case "start":
                return "Welcome! Lay eggs, hatch ants from the larva and send your workers out on the map to find food.";
            case "health":
                return "Your nest is decaying. Send workers to repair it or build a Maintenance room.";
            case "dead":
                return "Dead ants lie in your nest and take up room. Send workers to remove the bodies or build a Cemetery.";
            case "winter":
                return "Winter is coming. Store enough carbohydrates and bring your ants home before it gets cold.";
            case "saving":
                return "The game could not be saved to the SD card. Move the game to the internal storage.";
            case "ads":
                return "An ad was shown. Ads keep the game free; the reward screen lets you turn them off.";
            default:
                return null;
        }
    }
}
