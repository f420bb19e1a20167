/*
 * Scrolls the UIScrollList on the same object while the up or down arrow is held or the right
 * stick is tilted vertically.
 */
using UnityEngine;

public class ControllerScrollList : MonoBehaviour
{
    private UIScrollList ScrollList; 

    /***********************************************************
     * Set base instances
     ***********************************************************/
    void Start()
    {
        ScrollList = GetComponent<UIScrollList>();
    }

    /***********************************************************
     * scroll with arrow keys or right stick
     ***********************************************************/
    void Update()
    {
        GamepadState gamepadState = GamepadState.GetState();
        // The stick indexer already zeroes values within 0.15, so these thresholds pass only
        // deflections beyond that dead zone. The step is applied once per frame, so scroll speed
        // follows the frame rate, and holding both directions cancels out.
        if (Input.GetKey(KeyCode.DownArrow) || gamepadState[Controls.Axis.RStickY] < -0.15f)
        {
            ScrollList.ScrollWheel(-0.0002f);
        }
        if (Input.GetKey(KeyCode.UpArrow) || gamepadState[Controls.Axis.RStickY] > 0.15f)
        {
            ScrollList.ScrollWheel(0.0002f);
        }
    }
}
