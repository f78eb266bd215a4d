/*
 * Adds layer 10 to the camera's culling mask, or replaces the mask with every layer except 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraControl : MonoBehaviour
{

    public void ActivateBuildView()
    {
        GetComponent<Camera>().cullingMask = GetComponent<Camera>().cullingMask | 1 << 10;
    }

    public void DeactivateBuildView()
    {


        GetComponent<Camera>().cullingMask = ~(1 << 10);
    }
}
