// Replacement for the GUI kit's button (UIButton): control states and a click that invokes a method by name.
using UnityEngine;

/// <summary>
/// A clickable sprite. A click (the host's <see cref="Click"/>) calls <see cref="methodToInvoke"/>
/// by name on <see cref="scriptWithMethodToInvoke"/>, unless the button is disabled.
/// </summary>
public class UIButton : SpriteRoot
{
    /// <summary>The states a button can be in.</summary>
    public enum CONTROL_STATE
    {
        /// <summary>Usable, not pressed.</summary>
        NORMAL,
        /// <summary>Pressed or selected.</summary>
        ACTIVE,
        /// <summary>Not usable: clicks are ignored.</summary>
        DISABLED
    }

    /// <summary>The script whose method a click calls.</summary>
    public MonoBehaviour scriptWithMethodToInvoke;

    /// <summary>The name of the method a click calls.</summary>
    public string methodToInvoke = "";

    private CONTROL_STATE state = CONTROL_STATE.NORMAL;

    /// <summary>The button's current state.</summary>
    public CONTROL_STATE controlState
    {
        get { return state; }
    }

    /// <summary>Puts the button into a state; DISABLED makes it ignore clicks.</summary>
    public void SetControlState(CONTROL_STATE s)
    {
        state = s;
    }

    /// <summary>True while the button can be seen: its object is active, the button enabled and its renderer (if any) on.</summary>
    public bool IsVisible()
    {
        if (!isActiveAndEnabled)
        {
            return false;
        }
        Renderer r = GetComponent<Renderer>();
        return r == null || r.enabled;
    }

    /// <summary>
    /// Host call: the player clicks the button. When the button is active, enabled and not DISABLED,
    /// calls methodToInvoke on scriptWithMethodToInvoke and returns true; otherwise does nothing and
    /// returns false.
    /// </summary>
    public bool Click()
    {
        if (!isActiveAndEnabled || state == CONTROL_STATE.DISABLED)
        {
            return false;
        }
        if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
        {
            return false;
        }
        Host.SendMessage(scriptWithMethodToInvoke, methodToInvoke, null);
        return true;
    }
}
