/*
 * Each time the reward screen opens, it sets the three ad reward buttons from their turn counters.
 * A counter above zero disables the button and shows the turns left; for example, a counter of 3
 * reads "Ready in 3 turns". At zero the button is enabled and reads "Watch".
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardScreen : MonoBehaviour
{
    public void OnEnable()
    {
        if (GameLogic.instance.getAntsCounter > 0) {
            Ads.adInstance.getAntsButton.interactable = false;
            Ads.adInstance.getAntsButton.GetComponentInChildren<Text>().text = "Ready in " + GameLogic.instance.getAntsCounter + " turns";
        }
        else {
            Ads.adInstance.getAntsButton.interactable = true;
            Ads.adInstance.getAntsButton.GetComponentInChildren<Text>().text = "Watch";
        }
        
        if (GameLogic.instance.getCHDCounter > 0) {
            Ads.adInstance.getCHDButton.interactable = false;
            Ads.adInstance.getCHDButton.GetComponentInChildren<Text>().text = "Ready in " + GameLogic.instance.getCHDCounter + " turns";
        }
        else {
            Ads.adInstance.getCHDButton.interactable = true;
            Ads.adInstance.getCHDButton.GetComponentInChildren<Text>().text = "Watch";
        }
        
        if (GameLogic.instance.getProtCounter > 0) {
            Ads.adInstance.getProtButton.interactable = false;
            Ads.adInstance.getProtButton.GetComponentInChildren<Text>().text = "Ready in " + GameLogic.instance.getProtCounter + " turns";
        }
        else {
            Ads.adInstance.getProtButton.interactable = true;
            Ads.adInstance.getProtButton.GetComponentInChildren<Text>().text = "Watch";
        }

        Ads.adInstance.watchAdResultText.text = "Allowed only once every 2 years";
    }
}
