/*
 * Takes a snapshot of 12 buttons and 8 axes from Unity's Input, looked up by the names of the
 * Controls.Button and Controls.Axis members, so enum order is array index order. Callers keep one
 * snapshot per frame and compare it with the previous one through NewPress. The name tables are
 * static and filled on the first construction.
 */
using System;
using UnityEngine;

public class GamepadState
{
    /// <summary>
    /// Unused.
    /// </summary>
    private const float s_buttonThreshold = 0f;
    /// <summary>
    /// Shared name tables that LazyInit fills before any instance reads them.
    /// </summary>
    private static string[] s_buttonNames;
    private static string[] s_axisNames;
    private bool[] m_buttonState;
    private float[] m_axisState;
    /// <summary>
    /// Sizes are fixed at 12 and 8, so the enums need at least that many members and the Input
    /// settings must define a button or axis for each name. Input.GetButton and Input.GetAxis throw
    /// for unknown names.
    /// </summary>
    public GamepadState()
    {
        LazyInit();
        m_buttonState = new bool[12];
        m_axisState = new float[8];
    }
    static bool s_initialized = false;

    /***********************************************************/
    public static GamepadState GetState()
    {
        var state = new GamepadState();
        state.Update();
        return state;
    }

    /***********************************************************/
    public static void Swap(ref GamepadState lhs, ref GamepadState rhs)
    {
        var temp = lhs;
        lhs = rhs;
        rhs = temp;
    }

    /***********************************************************/
    public void Update()
    {
        for (int i = 0; i < 12; ++i)
        {
            // these are skipped for triggers because we don't want to get
            // final values, but instead want to update the value during
            // axis updating
            if (i == (int)Controls.Button.LT || i == (int)Controls.Button.RT)
                continue;
            m_buttonState[i] = Input.GetButton(s_buttonNames[i]);
        }

        for (int i = 0; i < 8; ++i)
            m_axisState[i] = Input.GetAxis(s_axisNames[i]);
        // Trigger buttons come from the dead-zoned axis getter, so they read as pressed only above
        // 0.15, not at any slight pull.
        this[Controls.Button.LT] = this[Controls.Axis.LT] > 0f;
        this[Controls.Button.RT] = this[Controls.Axis.RT] > 0f;
    }

    /***********************************************************/
    public bool this[Controls.Button button]
    {
        get
        {
            return m_buttonState[(int)button];
        }
        set
        {
            m_buttonState[(int)button] = value;
        }
    }

    /***********************************************************/
    public float this[Controls.Axis axis]
    {
        get
        {
            // Dead zone: 0.1 and -0.15 read as 0, while 0.2 and -0.3 pass through unchanged; the
            // raw value stays stored.
            float state = m_axisState[(int)axis];
            if ((state > 0.15f) || (state < -0.15f))
                return state;
            return 0f;
        }
        set
        {
            m_axisState[(int)axis] = value;
        }
    }

    /***********************************************************/
    public bool AnyButton(bool down)
    {
        // Returns true when any button's state equals down, so AnyButtonUp is true as soon as one
        // button is not held, not only when all are released.
        for (int i = 0; i < m_buttonState.Length; ++i)
        {
            if (m_buttonState[i] == down)
                return true;
        }
        return false;
    }

    /***********************************************************/
    public bool AnyButtonDown()
    {
        return AnyButton(true);
    }

    /***********************************************************/
    public bool AnyButtonUp()
    {
        return AnyButton(false);
    }

    /***********************************************************/
    public bool NewPress(Controls.Button button, GamepadState previous)
    {
        // True only on the snapshot where the button went from up in previous to down now.
        return this[button] && !previous[button];
    }

    /***********************************************************/
    static void LazyInit()
    {
        if (!s_initialized)
        {
            s_buttonNames = Enum.GetNames(typeof(Controls.Button));
            s_axisNames = Enum.GetNames(typeof(Controls.Axis));
            s_initialized = true;
        }
    }
}
