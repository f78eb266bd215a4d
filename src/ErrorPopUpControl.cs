/*
 * Shows a popup for a numeric message code and hides it again after two seconds. Codes 0 to 10 put
 * a resource name into errorMessage and also show the notEnough line. Codes 11 to 14 put a status
 * sentence into other. Every call restarts the closing coroutine, so the popup stays up for two
 * seconds after the latest message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ErrorPopUpControl : MonoBehaviour {
    public Text errorMessage;
    public Text notEnough;
    public Text other;

    public void ShowErrorMessage(int type) {
        gameObject.SetActive(true);

        // Codes up to 10 are resource shortages. Higher codes only switch other on and rely on the
        // last ClosePopup having hidden the shortage lines.
        if (type <= 10) {
            errorMessage.gameObject.SetActive(true);
            notEnough.gameObject.SetActive(true);
            other.gameObject.SetActive(false);

        } else {
            other.gameObject.SetActive(true);
        }
        switch (type) {
            case 0:
                errorMessage.text = "Drones";
                break;
            case 1:
                errorMessage.text = "Eggs";
                break;
            case 2:
                errorMessage.text = "Larva";
                break;
            case 3:
                errorMessage.text = "Workers";
                break;
            case 4:
                errorMessage.text = "Soldiers";
                break;
            case 5:
                errorMessage.text = "Proteins";
                break;
            case 6:
                errorMessage.text = "Carbohydrate";
                break;
            case 7:
                errorMessage.text = "Materials";
                break;
            case 8:
                errorMessage.text = "Lice";
                break;
            case 9:
                errorMessage.text = "Mushrooms";
                break;
            case 10:
                errorMessage.text = "space";
                break;
            case 11:
                other.text = "Come back later";
                break;
            case 12:
                other.text = "AI battle in progress";
                break;
            case 13:
                other.text = "Preparing for battle";
                break;
            case 14:
                other.text = "Ants returning";
                break;
            // Codes outside 0 to 14 change no text, so whatever the field already held is shown
            // again.
            default:
                break;
        }

        // A new message restarts the two-second timer.
        StopAllCoroutines();
        StartCoroutine(ClosePopup());
    }

    IEnumerator ClosePopup() {
        // WaitForSeconds counts scaled game time, so a time scale of 0 keeps the popup open.
        yield return new WaitForSeconds(2);

        gameObject.SetActive(false);
        errorMessage.gameObject.SetActive(false);
        notEnough.gameObject.SetActive(false);
        other.gameObject.SetActive(false);

    }
}
