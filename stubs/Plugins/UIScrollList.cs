// Replacement for the GUI kit's scroll list (UIScrollList): a scroll position moved by the scroll wheel.
using UnityEngine;

/// <summary>A list whose view scrolls between its top (0) and its bottom (1).</summary>
public class UIScrollList : MonoBehaviour
{
    // How far one unit of wheel movement scrolls, in list lengths.
    private const float WheelFactor = 100f;

    private float scrollPosition;

    /// <summary>Where the view is: 0 at the top of the list, 1 at the bottom.</summary>
    public float ScrollPosition
    {
        get { return scrollPosition; }
        set { scrollPosition = Mathf.Clamp01(value); }
    }

    /// <summary>Scrolls as the mouse wheel does: a negative amount moves down the list, a positive one up.</summary>
    public void ScrollWheel(float amt)
    {
        ScrollPosition = scrollPosition - amt * WheelFactor;
    }
}
