/*
 * Keeps a top-five score table in PlayerPrefs under keys score0 to score4, reading missing keys as
 * 0. IsHighscore only compares the current GameLogic score against the table. SaveScore makes the
 * same comparison and also writes the score into the table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class ScoreSaver : MonoBehaviour
{
    private List<int> scoreList = new List<int>();
    private bool isHighscore;

    public GameLogic gameLink;

    public bool IsHighscore()
    {
        int newScore = gameLink.Score;

        List<int> savedScores = new List<int>();

        for (int i = 0; i < 5; i++)
        {


            if (PlayerPrefs.HasKey("score" + i))
            {
                savedScores.Add(PlayerPrefs.GetInt("score" + i));
            }
            else
            {
                savedScores.Add(0);
            }
        }

        savedScores = savedScores.OrderByDescending(p => p).ToList();

        // Ties count, and with an empty table any score of zero or more qualifies.
        if (newScore >= savedScores[0])
        {
            return true;
        }

        return false;
    }

    public bool SaveScore()
    {
        int newScore = gameLink.Score;
        scoreList.Clear();
        isHighscore = false;

        for (int i = 0; i < 5; i++)
        {
            if (PlayerPrefs.HasKey("score" + i))
            {
                scoreList.Add(PlayerPrefs.GetInt("score" + i));
            }
            else
            {
                scoreList.Add(0);
            }
        }

        scoreList = scoreList.OrderByDescending(p => p).ToList();

        if (newScore >= scoreList[0])
        {
            isHighscore = true;
        }

        // The new score is added to the five stored ones and only the top five are written back,
        // so the lowest is dropped. For example, stored 50, 40, 30, 20, 10 and a new 35 give 50,
        // 40, 35, 30, 20. Each call inserts the score again.
        scoreList.Add(newScore);

        scoreList = scoreList.OrderByDescending(p => p).ToList();

        for (int i = 0; i < 5; i++)
        {
            PlayerPrefs.SetInt("score" + i, scoreList[i]);
        }

        PlayerPrefs.Save();

        return isHighscore;
    }
}
