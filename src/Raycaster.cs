using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Logs a click only when the ray from the main camera hits a 3D collider; UI and 2D colliders are
/// not hit.
/// </summary>
public class Raycaster : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit = new RaycastHit();
        
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit)) {
            Debug.Log("MouseDown");
        }
    }

}
