/*
 * Fills the per-turn event panel with lines for the season, construction, storage change, drone
 * swarm and ant deaths. StorageText and DiedAnts compare current totals from gameLink with values
 * remembered in eventData on their previous call, so each should run once per turn. ClearEvents
 * resets every line when the season changes. eventData comes from GameLogic.instance in Awake, so
 * GameLogic.instance must already be set by then.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventPanelHandler : MonoBehaviour
{

    public static EventPanelHandler eventPanelHandler;
    public Text seasonText;
    public Text storageText;
    public Text buildingText;
    public Text droneSwarmText;
    public Text frozenAnts;
    public EventPanelData eventData;
    public GameLogic gameLink;
    public AudioSource antsdied;

    void Awake()
    {
        eventPanelHandler = this;
        eventData = GameLogic.instance.eventData;
    }


    /// <summary>
    /// Text for current season.
    /// </summary>
    /// <param name="season"></param>
    public void SeasonChange(int season)
    {
        // Seasons 0 to 11 form three steps per season: spring and summer (0 to 5) are green,
        // autumn (6 to 8) orange and winter (9 to 11) red. Any other value leaves the text as it
        // was.
        switch (season)
        {
            case 0:
                seasonText.text = "Season: <color=green>Early Spring</color>";
                break;
            case 1:
                seasonText.text = "Season: <color=green>Mid Spring</color>";
                break;
            case 2:
                seasonText.text = "Season: <color=green>Late Spring</color>";
                break;
            case 3:
                seasonText.text = "Season: <color=green>Early Summer</color>";
                break;
            case 4:
                seasonText.text = "Season: <color=green>Mid Summer</color>";
                break;
            case 5:
                seasonText.text = "Season: <color=green>Late Summer</color>";
                break;
            case 6:
                seasonText.text = "Season: <color=orange>Early Autumn</color>";
                break;
            case 7:
                seasonText.text = "Season: <color=orange>Mid Autumn</color>";
                break;
            case 8:
                seasonText.text = "Season: <color=orange>Late Autumn</color>";
                break;
            case 9:
                seasonText.text = "Season: <color=red>Early Winter</color>";
                break;
            case 10:
                seasonText.text = "Season: <color=red>Mid Winter</color>";
                break;
            case 11:
                seasonText.text = "Season: <color=red>Late Winter</color>";
                break;
            default:
                break;
        }
    }

    public void BuildEvent(int type)
    {
        // Type 0 means a room was finished, 5 one under construction and 6 nothing new. Every
        // other value is reported as an expansion.
        if (type == 0)
        {
            buildingText.text = "<color=green>Construction: A new room was built</color>";
        }
        else if (type == 5)
        {
            buildingText.text = "A new room is being constructed";
        }
        else if (type == 6)
        {
            buildingText.text = "Construction: no new event";
        }
        else
        {
            buildingText.text = "Construction: A new expansion was built";
        }
    }

    /// <summary>
    /// Clears events everytime the season changes.
    /// </summary>
    public void ClearEvents()
    {
        seasonText.text = "Season:";
        buildingText.text = "Construction: no new event";
        storageText.text = "Storage: unchanged";
        droneSwarmText.text = string.Empty;
        frozenAnts.text = string.Empty;
    }

    public void StorageText()
    {
		// On the first call there is no previous stock yet, so the starting values stand in for it
		// and the first change is measured from the game's start values.
		if(eventData.firstTurn){
			eventData.protThisTurn = GameLogic.instance.protStartValue;
			eventData.carbonThisTurn = GameLogic.instance.chdStartValue;
			eventData.firstTurn = false;
		}
		
		// Here carbonThisTurn holds the absolute stock from the last call, so the
		// difference below is the change since that call. Example: 120 last time, 95 now gives
		// -25, shown in red.
		eventData.carbonLastTurn = eventData.carbonThisTurn;
		eventData.protLastTurn = eventData.protThisTurn;
		
        // carbonThisTurn and protThisTurn now hold the difference only until the end of this
        // method.
        eventData.carbonThisTurn = gameLink.FoodCarbon - eventData.carbonLastTurn;
		eventData.protThisTurn = gameLink.FoodProtein - eventData.protLastTurn;
		
        storageText.text = "Storage changed by:  ";

        // A change of zero counts as non-negative and is shown in green.
        if (eventData.carbonThisTurn < 0)
        {
            storageText.text += "<color=red>" + eventData.carbonThisTurn + " CHD </color>";
        }
        else
        {
            storageText.text += "<color=green>" + eventData.carbonThisTurn + " CHD </color>";
        }

        if (eventData.protThisTurn < 0)
        {
            storageText.text += "<color=red>" + eventData.protThisTurn + " P</color>";
        }
        else
        {
            storageText.text += "<color=green>" + eventData.protThisTurn + " P</color>";
        }
		// Puts the absolute stocks back so the next call has something to subtract from.
		eventData.carbonThisTurn = gameLink.FoodCarbon;
		eventData.protThisTurn = gameLink.FoodProtein;
    }

    public void DronesSwarm(int stage, int drones)
    {
        string isAre = string.Empty;
        // Counts of 1 or less, including 0, use the singular form.
        if (drones > 1)
        {
            isAre = " Drones are";
        }
        else
        {
            isAre = " Drone is";
        }

        // Stages 0 to 3 report the count; stage 4 ignores it, and other stages leave the text
        // unchanged.
        if (stage == 0)
        {
            droneSwarmText.text = drones + isAre + " preparing for flight";
        }

        if (stage == 1)
        {
            droneSwarmText.text = drones + isAre + " leaving the nest";
        }

        if (stage == 2)
        {
            droneSwarmText.text = drones + isAre + " trying to find a mate";
        }
        if (stage == 3)
        {
            droneSwarmText.text = drones + isAre + " survived and started a new nest";
        }

        if (stage == 4)
        {
            // From turn 9 on, the loss is reported as freezing instead of a plain death.
            if (gameLink.turn >= 9)
            {
                droneSwarmText.text = "All Drones froze to death";
            }
            else
            {
                droneSwarmText.text = "All Drones died";
            }
        }
    }
    public void DiedAnts()
    {
        int died = 0;
        // Only an increase counts. If totaldead fell below the stored value, died stays 0 and just
        // the stored value is updated. Example: stored 12, totaldead 15 gives "3 Ants died" and
        // plays the sound.
        if (eventData.tempDeadAnts < gameLink.totaldead)
        {
            died = gameLink.totaldead - eventData.tempDeadAnts;
        }
        eventData.tempDeadAnts = gameLink.totaldead;

        string ant = "Ants";

        if (died == 1)
        {
            ant = "Ant";
        }
        else if (died == 0)
        {
            frozenAnts.text = string.Empty;
            return;
        }
        frozenAnts.text = died + " " + ant + " died";
        if (died > 0) {
            antsdied.Play();
        }
    }
}
