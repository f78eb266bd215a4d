/*
 * On enable, shows the current score and adds a high score note if it qualifies. With
 * savingEnabled the score is also stored via SaveScore; otherwise it is only checked with
 * IsHighscore.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePuller : MonoBehaviour {
    public GameLogic gameLink;
    public ScoreSaver savingScript;
    public bool savingEnabled = true;
    void OnEnable()
    {
        GetComponent<Text>().text = gameLink.Score.ToString();

        if(savingEnabled)
        {
            if (savingScript.SaveScore())
            {
                GetComponent<Text>().text += "\nNew Highscore!";
            }
        }
        else
        {
            if(savingScript.IsHighscore())
            {
                GetComponent<Text>().text += " New Highscore!";
            }
        }

    }
}
