/*
 * Refreshes the nest maintenance labels when the panel is enabled, showing "Working" or "Send" for
 * each task flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class NestMaintenance : MonoBehaviour
{
    void OnEnable()
    {
        SetNMText();
    }

    public void SetNMText()
    {
        if (GameLogic.instance.NM_repair) {
            GUILink.guiLink.NM_Repair.text = "Working";
        }
        else {
            GUILink.guiLink.NM_Repair.text = "Send";
        }
        if (GameLogic.instance.NM_remove) {
            GUILink.guiLink.NM_Remove.text = "Working";
        }
        else {
            GUILink.guiLink.NM_Remove.text = "Send";
        }
        if (GameLogic.instance.NM_expand) {
            GUILink.guiLink.NM_Expand.text = "Working";
        }
        else {
            GUILink.guiLink.NM_Expand.text = "Send";
        }

        // Hibernation is offered from turn 9 on, and only while no drones are leaving.
        if (GameLogic.instance.turn >= 9 && GameLogic.instance.dronesLeaving == false) {
            GUILink.guiLink.NM_HibernateButton.interactable = true;
        }
        else {
            GUILink.guiLink.NM_HibernateButton.interactable = false;
        }
    }
}
