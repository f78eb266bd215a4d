/*
 * Each time the panel is enabled, shows the hatched and collected totals from GameLogic's Stats.
 * If there is no Stats object, every label shows unavailable instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowStats : MonoBehaviour
{
    public Text workers;
    public Text soldiers;
    public Text drones;
    public Text chd;
    public Text prot;

    private void OnEnable()
    {
        if (GameLogic.instance.gameStats != null)
        {
            workers.text = GameLogic.instance.gameStats.hatchedWorkers.ToString();

            soldiers.text = GameLogic.instance.gameStats.hatchedSoldiers.ToString();

            drones.text = GameLogic.instance.gameStats.hatchedDrones.ToString();

            chd.text = GameLogic.instance.gameStats.collectedCHD.ToString();

            prot.text = GameLogic.instance.gameStats.collectedProt.ToString();
        }
        else
        {
            workers.text = "unavailable";
            soldiers.text = "unavailable";
            drones.text = "unavailable";
            chd.text = "unavailable";
            prot.text = "unavailable";
        }
    }
}
