/*
 * Each time the object is enabled, fills up to five high score labels from the PlayerPrefs keys
 * score0 to score4; hscores needs at least five entries.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScoreBoard : MonoBehaviour {

    public Text[] hscores;
    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
	
	}
    void OnEnable()
    {

        for (int i = 0; i < 5; i++)
        {


            if (PlayerPrefs.HasKey("score" + i))
            {

                // A stored zero shows as empty, and a missing key leaves its label unchanged.
                if (PlayerPrefs.GetInt("score" + i) == 0)
                {
                    hscores[i].text = (i + 1) + ": empty";
                }
                else
                {
                    hscores[i].text = (i + 1) + ": " + PlayerPrefs.GetInt("score" + i).ToString() + " Points";
                }


            }
        }
    }
}
