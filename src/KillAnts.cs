/*
 * Lets the player remove one ant of a chosen kind per click, and keeps each kill button usable
 * only while that kind has members left. Kill changes GameLogic's counts, rechecks the buttons and
 * refreshes the displayed numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class KillAnts : MonoBehaviour
{
    public Button killWorker;
    public Button killSoldier;
    public Button killDrone;
    public Button killLarva;
    public Button killQueen;

    void OnEnable()
    {
        CheckButtons();
    }

    /// <summary>
    /// Types 0 and 1 also add to the dead worker and soldier tallies, 2 and 3 only lower drones or
    /// larva, and 4 shows game-over screen 3 instead of changing counts.
    /// </summary>
    public void Kill(int type)
    {
        switch (type)
        {
            case 0:
                GameLogic.instance.WorkerAnts--;
                GameLogic.instance.DeadWorkerAnts++;
                break;
            case 1:
                GameLogic.instance.SoldierAnts--;
                GameLogic.instance.DeadSoldierAnts++;
                break;
            case 2:
                GameLogic.instance.Drones--;
                break;
            case 3:
                GameLogic.instance.Larva--;
                break;
            case 4:
                GameLogic.instance.GameOverScreen(3);
                break;
        }

        CheckButtons();
        GameLogic.instance.UpdateNumbers();
    }

    void CheckButtons()
    {
        if (GameLogic.instance.WorkerAnts > 0)
        {
            killWorker.interactable = true;
        }
        else
        {
            killWorker.interactable = false;
        }
        if (GameLogic.instance.SoldierAnts > 0)
        {
            killSoldier.interactable = true;
        }
        else
        {
            killSoldier.interactable = false;
        }
        // Drones cannot be removed while they are leaving.
        if (GameLogic.instance.Drones > 0 && !GameLogic.instance.dronesLeaving)
        {
            killDrone.interactable = true;
        }
        else
        {
            killDrone.interactable = false;
        }
        if (GameLogic.instance.Larva > 0)
        {
            killLarva.interactable = true;
        }
        else
        {
            killLarva.interactable = false;
        }
    }
}
