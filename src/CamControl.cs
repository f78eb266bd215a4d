/*
 * Pans the camera in Update from the keyboard axes and from dragging with the left mouse button,
 * unless MapLogic.instance.lockDownMap is set or the cursor is over UI. Keyboard motion is checked
 * against limits before each step, while dragging clamps the target position; the two use
 * different limits. ChangeAngle separately tilts the camera about its X axis.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CamControl : MonoBehaviour
{
    public float leftRightSpeed = 1500f;
    public float upDownSpeed = 1500f;
    private Vector3 Origin;
    private Vector3 Diference;
    public float dampTime = 0.15f;

    //Private Sachen
    private Vector3 hit_position = Vector3.zero;
    private Vector3 current_position = Vector3.zero;
    private Vector3 camera_position = Vector3.zero;

    /// <summary>
    /// Raycasts through every raycaster of the current EventSystem at the mouse position; any hit
    /// counts as being over UI.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    void Update()
    {
        if (!MapLogic.instance.lockDownMap)
        {
            if (!IsPointerOverUIObject())
            {
                if ((Input.GetAxis("Horizontal") > 0))
                {
                    // Limits are checked before moving, so the camera can overshoot by one frame's
                    // step: at x 4990, speed 1500 and deltaTime 0.02 it moves to 5020 and then
                    // stops.
                    if (transform.localPosition.x < 5000)
                    {
                        transform.Translate(Vector3.right * Time.deltaTime * leftRightSpeed, Space.World);
                    }
                }
                if ((Input.GetAxis("Horizontal") < 0))
                {
                    if (transform.localPosition.x > 0)
                    {
                        transform.Translate(Vector3.left * Time.deltaTime * leftRightSpeed, Space.World);
                    }
                }
                if ((Input.GetAxis("Vertical") > 0))
                {
                    if (transform.localPosition.y < 2200)
                    {
                        transform.Translate(Vector3.up * Time.deltaTime * upDownSpeed, Space.World);
                    }
                }
                if ((Input.GetAxis("Vertical") < 0))
                {
                    if (transform.localPosition.y > -400)
                    {
                        transform.Translate(Vector3.down * Time.deltaTime * upDownSpeed, Space.World);
                    }
                }

                if (Input.GetMouseButtonDown(0))
                {
                    // The press stores the screen point and the camera position; each held frame
                    // then recomputes from this anchor instead of adding up per-frame deltas.
                    hit_position = Input.mousePosition;
                    camera_position = transform.position;
                }

                if (Input.GetMouseButton(0))
                {
                    current_position = Input.mousePosition;
                    LeftMouseDrag();
                }
            }
        }
    }
    /// <summary>
    /// Changes the angle of our camera to make a parallax effect 
    /// </summary>
    /// <param name="angle">our new angle</param>
    public void ChangeAngle(float angle)
    {
        float negangle = angle * -1f;
        // The input is negated and then clamped to [-41, -5]: 20 gives -20, 2 gives -5 and 60
        // gives -41.
        if(negangle > -5)
        {
            negangle = -5;
        }
        if (negangle < -41)
        {
            negangle = -41;
        }
        transform.eulerAngles = new Vector3(negangle, transform.eulerAngles.y, transform.eulerAngles.z);
    }

    private void LeftMouseDrag()
    {
        float cameraZ = transform.position.z;
        // Both screen points get the same z, so their world difference contains no depth offset.
        current_position.z = hit_position.z = camera_position.z;
        Vector3 direction = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
        // Negating the delta makes the scene follow the cursor: dragging right moves the camera
        // left.
        direction = direction * -1;
        Vector3 position = camera_position + direction;
        // Clamps y to [-1500, 1400] and x to [-600, 4000], keeping the camera's own z.
        if (position.y < -1500)
        {
            position = new Vector3(position.x, -1500, cameraZ);
        }
        if (position.y > 1400)
        {
            position = new Vector3(position.x, 1400, cameraZ);
        }

        if (position.x > 4000)
        {
            position = new Vector3(4000, position.y, cameraZ);
        }

        if (position.x < -600)
        {
            position = new Vector3(-600, position.y, cameraZ);
        }
        transform.position = new Vector3(position.x, position.y, cameraZ);
    }
}
