/*
 * Snapshot of twelve keys for debug builds only; in other builds no dictionary is created, every
 * key reads false and NewPress never fires. Pair a new GetState with the previous snapshot to
 * detect presses.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyboardState
{
    private Dictionary<KeyCode, bool> m_state;
    public KeyboardState()
    {
        if (Debug.isDebugBuild)
        {
            // Static initializers run before any constructor, so s_trackedCodes is ready here even
            // though it is declared below.
            m_state = new Dictionary<KeyCode, bool>(s_trackedCodes.Length);
        }
    }

    private static KeyCode[] s_trackedCodes = new KeyCode[] 
    {
        KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow,
        KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D,
        KeyCode.Return, KeyCode.Escape, KeyCode.M, KeyCode.N
    };

    /***********************************************************/
    public static KeyboardState GetState()
    {
        var state = new KeyboardState();
        if (Debug.isDebugBuild)
        {
            for (int i = 0; i < s_trackedCodes.Length; ++i)
            {
                KeyCode code = s_trackedCodes[i];
                state.m_state[code] = Input.GetKey(code);
            }
        }
        return state;
    }

    /***********************************************************/
    public bool this[KeyCode key]
    {
        get
        {
            // In a debug build only the tracked keys are present, so reading any other key throws
            // KeyNotFoundException.
            return Debug.isDebugBuild ? m_state[key] : false;
        }
        set
        {
            if (Debug.isDebugBuild)
                m_state[key] = value;
        }
    }

    /***********************************************************/
    public bool NewPress(KeyCode keyCode, KeyboardState previous)
    {
        if (Debug.isDebugBuild)
        {
            return this[keyCode] && !previous[keyCode];
        }
        return false;
    }
}
