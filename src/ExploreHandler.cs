/*
 * Shows the explore menu for a map tile. The send buttons are enabled or greyed out based on the
 * colony's worker and soldier counts. Then one panel is filled for each resource present on the
 * tile, with an icon, a percentage and a fill bar. Finally the stat background is resized to fit
 * the number of panels used.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExploreHandler : MonoBehaviour {
    public Sprite chdImage;
    public Sprite protImage;
    public Sprite constImage;
    public Sprite liceImage;
    public Sprite mushImage;
    public Sprite bugImage;
    public GameObject[] resPanels;
    public GameObject nothingText;
    public GameObject statBackground;
    public Button sendWorkers;
    public Button sendSoldiers;

    void OnEnable() {}

    public void SetupMenu(int[] resOnTile) {
        // Ten workers is the amount the button sends, so smaller colonies get a disabled button
        // and an explanatory label.
        if(GameLogic.instance.WorkerAnts >= 10){
			sendWorkers.interactable = true;
			sendWorkers.transform.FindChild("Text").GetComponent<Text>().text = "Send 10 Workers";

		}else{
			sendWorkers.interactable = false;
			sendWorkers.transform.FindChild("Text").GetComponent<Text>().text = "Not enough Workers";
		}

		if(GameLogic.instance.SoldierAnts >= 5){
			sendSoldiers.interactable = true;
			sendSoldiers.transform.FindChild("Text").GetComponent<Text>().text = "Send 5 Soldiers";

		}
		else{
			sendSoldiers.interactable = false;
			sendSoldiers.transform.FindChild("Text").GetComponent<Text>().text = "Not enough Soldiers";
		}
        

        gameObject.SetActive(true);
        // The default position and size are restored on every call; SetResScreen changes them only
        // for two or three panels, so 0, 1 or more panels keep this default.
        statBackground.transform.localPosition = new Vector3(-313f, -162f, 0);
        statBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(360f, 160f);

        nothingText.SetActive(false);

        SetResScreen(resOnTile);
    }

    void SetResScreen(int[] resDistribution) {
        // Hides every panel first so panels from a previously shown tile don't remain visible.
        foreach (GameObject res in resPanels) {
            res.SetActive(false);
        }

        // panel counts only the resources above zero, so the panels used are packed from the
        // start. Example: {0, 40, 0, 60} fills panel 0 with the protImage icon at 40% and panel 1
        // with the constImage icon at 60%.
        int panel = 0;

        for (int i = 0; i < resDistribution.Length; i++) {
            if (resDistribution[i] > 0) {
                resPanels[panel].SetActive(true);

                resPanels[panel].transform.FindChild("resIcon").GetComponent<Image>().sprite = GetResImage(i);
                resPanels[panel].transform.FindChild("Text").GetComponent<Text>().text = resDistribution[i].ToString() + "%";
                // fillAmount runs from 0 to 1; the float cast avoids integer division, which would
                // turn 40/100 into 0.
                resPanels[panel].transform.FindChild("bar").GetComponent<Image>().fillAmount = (float)resDistribution[i] / 100;

                panel++;
            }
        }

        if (panel == 0) {
            nothingText.SetActive(true);
        }
        else if (panel == 2) {
            statBackground.transform.localPosition = new Vector3(-388f, -162f, 0);
            statBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(210f, 160f);
        }
        else if (panel == 3) {
            statBackground.transform.localPosition = new Vector3(-353f, -162f, 0);
            statBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(280f, 160f);
        }
    }

    Sprite GetResImage(int i) {
        // The index in resDistribution selects the icon; indices above 5 fall back to chdImage.
        Sprite resImage = chdImage;

        switch (i) {
            case 0:
                resImage = chdImage;
                break;
            case 1:
                resImage = protImage;
                break;
            case 2:
                resImage = constImage;
                break;
            case 3:
                resImage = liceImage;
                break;
            case 4:
                resImage = mushImage;
                break;
            case 5:
                resImage = bugImage;
                break;
        }

        return resImage;
    }
}
