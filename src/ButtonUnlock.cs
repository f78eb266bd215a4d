/*
 * Reveals a room's hatch buttons or overlay icons once it is unlocked, then builds up to two
 * add-ons. Activate chooses what to show from roomIdentifier and sets states to 1. Each BuildAddon
 * call shows the next add-on and returns the stored identifier, and both methods report to
 * eventTextHandler.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Activates Buttons to build a new room or add additional aspects
/// </summary>
public class ButtonUnlock : MonoBehaviour {

    public GameObject firstAddon;
    public GameObject secondAddon;
    public GameObject hatchWorkerButton;
    public GameObject hatchSoldierButton;

    public GameObject hatchDroneButton;
    public GameObject buildDroneRoomButton;
    public Text droneButtonText;

    public GameObject secondOverlay;

    public int states;

    private int roomIdentifier;

    public EventPanelHandler eventTextHandler;

    /// <summary>
    /// Activate fills this in order from secondOverlay's children; it holds four, so the overlay
    /// may have at most four children, and cases 2 and 6 need all four.
    /// </summary>
    private GameObject[] sOIcons = new GameObject[4];
    void Start () {
        // The object named Baseline is activated with 9, which returns before any event is sent,
        // and then stores 2 as the identifier that BuildAddon reports.
        if (this.name == "Baseline")
        {
            Activate(9);
            roomIdentifier = 2;
        }
    }
    void Update () {
		
	}

    public void Activate(int roomIdentifier)
    {
        int counter = 0;
        if(name != "Baseline")
        {
            foreach(Transform child in secondOverlay.transform)
            {
                sOIcons[counter] = child.transform.gameObject;
                counter++;
            }
        }
        gameObject.SetActive(true);
        // states 1 means no add-on is built yet, and BuildAddon moves it to 2 and then 3; without
        // Activate it stays 0 and BuildAddon only logs.
        states = 1;
        this.roomIdentifier = roomIdentifier;
        switch (roomIdentifier)
        {
            case 0:
                hatchSoldierButton.SetActive(true);
                break;
            case 1:
                hatchWorkerButton.SetActive(true);
                break;
            case 2:
                secondOverlay.SetActive(true);
                sOIcons[2].SetActive(true);
                sOIcons[3].GetComponent<Text>().text = "+100";
                break;
            case 3:
                hatchDroneButton.SetActive(true);
                droneButtonText.text = "Limit Reached";
                buildDroneRoomButton.GetComponent<Button>().interactable = false;
                break;
            case 4:
                secondOverlay.SetActive(true);
                sOIcons[0].SetActive(true);
                break;
            case 5:
                secondOverlay.SetActive(true);
                sOIcons[1].SetActive(true);
                break;
            case 6:
                secondOverlay.SetActive(true);
                sOIcons[2].SetActive(true);
                sOIcons[3].GetComponent<Text>().text = "+100";
                break;
            case 7:
                break;
            case 9:
                // Base Queen
                return;
            default:
                break;
        }

        eventTextHandler.BuildEvent(0);

    }

    public int BuildAddon()
    {
        if(states == 1)
        {
            firstAddon.SetActive(true);
            states++;
        }
        else if (states == 2)
        {
            secondAddon.SetActive(true);
            states++;
        }
        else
        {
            Debug.Log(this.name);
        }
        // The event fires and the identifier is returned even when both add-ons already exist.
        eventTextHandler.BuildEvent(1);
        return roomIdentifier;
    }

    public void ChangeDroneCount(int amount)
    {

    }
}
