using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets a gamepad drive an EZ GUI menu. The buttons below this object that can be seen and are not
/// disabled are the usable buttons; one of them is the selected button (shown in the ACTIVE state).
/// The stick or the d-pad moves the selection to the nearest usable button in that direction, and A
/// presses the selected button the way a click does.
///
/// The adapter that is enabled first becomes the current adapter and stays current until it is
/// disabled, so a popup can find whose focus it takes.
/// </summary>
public class MenuAdapter : MonoBehaviour
{
    /// <summary>
    /// How far the stick or the d-pad has to be pushed for one step of the selection.
    /// </summary>
    private const float s_stepThreshold = 0.5f;

    private static MenuAdapter s_currentAdapter;

    /// <summary>
    /// The adapter that has the input focus, or null when none has it.
    /// </summary>
    public static MenuAdapter CurrentAdapter
    {
        get
        {
            return s_currentAdapter;
        }
        set
        {
            s_currentAdapter = value;
        }
    }

    /// <summary>
    /// The pad as it was on the previous frame, so a press counts once.
    /// </summary>
    protected GamepadState m_prevPadState;

    /// <summary>
    /// The button that A presses; null when nothing is selected.
    /// </summary>
    protected UIButton m_selected;

    /// <summary>
    /// The buttons the selection may move to, refreshed every frame.
    /// </summary>
    protected List<UIButton> m_usableButtons;

    #region Unity Methods
    protected virtual void Awake()
    {
        m_prevPadState = new GamepadState();
        m_usableButtons = new List<UIButton>();
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
        if (null == CurrentAdapter)
        {
            CurrentAdapter = this;
        }
        // Buttons already held when the adapter comes on count as old presses, so the press that
        // handed the input over is not handled a second time here.
        m_prevPadState = GamepadState.GetState();
        FindUsableButtons();
        // A selection kept from before (e.g. while a popup had the focus) stays.
        if (null == m_selected || !m_usableButtons.Contains(m_selected))
        {
            ReAutoSelect();
        }
    }

    protected virtual void OnDisable()
    {
        if (CurrentAdapter == this)
        {
            CurrentAdapter = null;
        }
    }

    protected virtual void Update()
    {
        GamepadState padState = GamepadState.GetState();
        FindUsableButtons();
        // A selected button that went away (hidden, disabled, destroyed) is no selection any more.
        if (null != m_selected && !m_usableButtons.Contains(m_selected))
        {
            m_selected = null;
        }
        UpdatePressingInput(padState);
        m_prevPadState = padState;
    }
    #endregion Unity Methods

    /// <summary>
    /// Turns the adapter on or off, after a delay in real seconds (menus also run while the game is
    /// paused).
    /// </summary>
    public void SetEnabled(bool enabled, float delay)
    {
        if (delay <= 0f)
        {
            this.enabled = enabled;
        }
        else
        {
            StartCoroutine(SetEnabledAfterDelay(enabled, delay));
        }
    }

    private IEnumerator SetEnabledAfterDelay(bool enabled, float delay)
    {
        float endTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }
        this.enabled = enabled;
    }

    /// <summary>
    /// Selects the button the menu wants selected now (GetButtonForAutoSelect), e.g. after the menu
    /// has been shown or its buttons have changed.
    /// </summary>
    public void ReAutoSelect()
    {
        FindUsableButtons();
        UIButton button = GetButtonForAutoSelect();
        if (null != m_selected && m_selected != button)
        {
            SetSelected(m_selected, false);
        }
        SetSelected(button, true);
    }

    /// <summary>
    /// Selects or deselects a button. Only a usable button can take the selection; returns whether
    /// the selection changed as asked.
    /// </summary>
    protected virtual bool SetSelected(UIButton button, bool selected)
    {
        if (null == button)
        {
            return false;
        }
        if (selected)
        {
            if (!m_usableButtons.Contains(button))
            {
                return false;
            }
            if (null != m_selected && m_selected != button)
            {
                ShowSelected(m_selected, false);
            }
            m_selected = button;
            ShowSelected(button, true);
            return true;
        }
        if (button != m_selected)
        {
            return false;
        }
        ShowSelected(button, false);
        m_selected = null;
        return true;
    }

    /// <summary>
    /// The button to select when nothing is: the first usable button in reading order (top row
    /// first, then from the left); null when no button is usable.
    /// </summary>
    protected virtual UIButton GetButtonForAutoSelect()
    {
        UIButton best = null;
        for (int i = 0; i < m_usableButtons.Count; i++)
        {
            UIButton option = m_usableButtons[i];
            if (null == best)
            {
                best = option;
                continue;
            }
            Vector3 position = option.transform.position;
            Vector3 bestPosition = best.transform.position;
            if (position.y > bestPosition.y + 0.01f ||
                (Mathf.Abs(position.y - bestPosition.y) <= 0.01f && position.x < bestPosition.x))
            {
                best = option;
            }
        }
        return best;
    }

    /// <summary>
    /// A presses the selected button; the stick or the d-pad moves the selection one step, or
    /// selects a button when none is selected.
    /// </summary>
    protected virtual void UpdatePressingInput(GamepadState padState)
    {
        if (padState.NewPress(Controls.Button.A, m_prevPadState))
        {
            if (null != m_selected)
            {
                OnButtonPress(m_selected);
            }
            return;
        }

        int stepX = GetStep(padState, m_prevPadState, Controls.Axis.DPadX, Controls.Axis.Horizontal);
        int stepY = GetStep(padState, m_prevPadState, Controls.Axis.DPadY, Controls.Axis.Vertical);
        if (0 == stepX && 0 == stepY)
        {
            return;
        }
        if (null == m_selected)
        {
            ReAutoSelect();
        }
        else
        {
            MoveSelection(stepX, stepY);
        }
    }

    /// <summary>
    /// Presses the button as a click does: its methodToInvoke is called on its
    /// scriptWithMethodToInvoke. A disabled button does nothing.
    /// </summary>
    protected virtual void OnButtonPress(UIButton button)
    {
        if (null == button || button.controlState == UIButton.CONTROL_STATE.DISABLED)
        {
            return;
        }
        if (null != button.scriptWithMethodToInvoke && !string.IsNullOrEmpty(button.methodToInvoke))
        {
            button.scriptWithMethodToInvoke.Invoke(button.methodToInvoke, 0f);
        }
    }

    /// <summary>
    /// Tries the usable buttons that lie in the step's direction, nearest first (a button off to
    /// the side counts as farther), until one takes the selection.
    /// </summary>
    private void MoveSelection(int stepX, int stepY)
    {
        Vector3 from = m_selected.transform.position;
        List<UIButton> candidates = new List<UIButton>();
        List<float> distances = new List<float>();
        for (int i = 0; i < m_usableButtons.Count; i++)
        {
            UIButton option = m_usableButtons[i];
            Vector3 offset = option.transform.position - from;
            float along = offset.x * stepX + offset.y * stepY;
            if (option == m_selected || along <= 0f)
            {
                continue;
            }
            float aside = 0 != stepX ? Mathf.Abs(offset.y) : Mathf.Abs(offset.x);
            float distance = along + 2f * aside;
            int index = 0;
            while (index < distances.Count && distances[index] <= distance)
            {
                index++;
            }
            candidates.Insert(index, option);
            distances.Insert(index, distance);
        }
        for (int i = 0; i < candidates.Count; i++)
        {
            if (SetSelected(candidates[i], true))
            {
                return;
            }
        }
    }

    /// <summary>
    /// -1, 0 or 1: the direction the d-pad or the stick (whichever is pushed further) was pushed
    /// to on this frame.
    /// </summary>
    private static int GetStep(GamepadState padState, GamepadState previous, Controls.Axis dPad, Controls.Axis stick)
    {
        int now = GetDirection(padState[dPad], padState[stick]);
        int before = GetDirection(previous[dPad], previous[stick]);
        return now != before ? now : 0;
    }

    private static int GetDirection(float dPad, float stick)
    {
        float value = Mathf.Abs(dPad) >= Mathf.Abs(stick) ? dPad : stick;
        if (value > s_stepThreshold)
        {
            return 1;
        }
        if (value < -s_stepThreshold)
        {
            return -1;
        }
        return 0;
    }

    private void FindUsableButtons()
    {
        m_usableButtons.Clear();
        // A button out of the UI camera's view (e.g. on a map page that is not shown) is not usable;
        // a scene without a UI camera shows them all.
        GameObject uiCamera = GameObject.Find("UICamera");
        UIButton[] buttons = GetComponentsInChildren<UIButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].IsVisible() && buttons[i].controlState != UIButton.CONTROL_STATE.DISABLED &&
                (null == uiCamera || IsInView(uiCamera.GetComponent<Camera>(), buttons[i])))
            {
                m_usableButtons.Add(buttons[i]);
            }
        }
    }

    /// <summary>
    /// Whether the camera shows the button: in front of it and within its view.
    /// </summary>
    public static bool IsInView(Camera camera, UIButton button)
    {
        Vector3 location = camera.WorldToViewportPoint(button.transform.position);
        return 0 < location.z && // still need this, since WorldToViewportPoint returns backwards values for behind so everything looks on-screen
            0 <= location.x && location.x <= 1 && 0 <= location.y && location.y <= 1;
    }

    private static void ShowSelected(UIButton button, bool selected)
    {
        if (null == button)
        {
            return;
        }
        if (selected && button.controlState == UIButton.CONTROL_STATE.NORMAL)
        {
            button.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
        }
        else if (!selected && button.controlState == UIButton.CONTROL_STATE.ACTIVE)
        {
            button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
    }
}
