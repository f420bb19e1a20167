using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// This adapter specializes MenuAdapter to add support for transitions.  It has some fields for contorlling a list of transitions, and a list
/// for custom button mappings.
///
/// A transition is defined by a UIButton that acts as a trigger and a MenuAdapter that should be turned on when the button is pressed.
///
/// Controller button mappings are derived from inspector mappings like "When the B button is pressed it should act like when button N is pressed".
/// There would be a specialized adapter initializer that goes with this, because I'm trying to avoid typing full menu hierarchy paths in the inspector.
/// </summary>
public class TransitioningMenuAdapter : MenuAdapter
{
    /// <summary>
    /// Holds data for menu transitions.
    /// </summary>
    [System.Serializable]
    public class TransitionData
    {
        /// <summary>
        /// The Trigger is the button that initiates the transition after it's pressed.
        /// </summary>
        [SerializeField]
        public UIButton Trigger;

        /// <summary>
        /// The adapter to enable is the adapter that runs in the subsequent scene.
        /// </summary>
        [SerializeField]
        public MenuAdapter AdapterToEnable;

        /// <summary>
        /// The delay for the SetEnabled call.
        /// </summary>
        [SerializeField]
        public float Delay;
    }

    /// <summary>
    /// Holds data about custom controller button mappings.
    /// </summary>
    [Serializable]
    public class ControllerButtonMapping
    {
        /// <summary>
        /// The controller button.
        /// </summary>
        [SerializeField]
		public Controls.Button ControllerButton;

        /// <summary>
        /// The UI button (target of the controller button).
        /// </summary>
        [SerializeField]
        public UIButton UiButton;
    }

    /// <summary>
    /// List of transitions.
    /// </summary>
    public TransitionData[] Transitions = new TransitionData[0];

    /// <summary>
    /// List of controller button mappings.
    /// </summary>
    public ControllerButtonMapping[] ButtonMappings = new ControllerButtonMapping[0];

    /// <summary>
    /// Maps mouse clicks to transition data for fast lookup.  This is initialized in Start.
    /// </summary>
    private Dictionary<UIButton, TransitionData> m_transitions;

    /// <summary>
    /// Maps controller buttons to UI buttons.  Initialized in Start.
    /// </summary>
    private Dictionary<Controls.Button, UIButton> m_buttonMappings;
    
    protected override void Awake()
    {
        base.Awake();
        m_transitions = new Dictionary<UIButton, TransitionData>();
        m_buttonMappings = new Dictionary<Controls.Button, UIButton>();
    }
    
    protected override void Start()
    {
        base.Start();
        // Runs in Start, after every initializer's Awake has appended its entries. Dictionary.Add
        // throws on a duplicate trigger or controller button, and on a null trigger.
        TransitionsToDictionary();
        ButtonMappingsToDictionary();
    }

    /// <summary>
    /// If any mapped button is pressed, this method activates the UI button it's mapped to.  Otherwise it just calls base.
    /// </summary>
    /// <param name="padState"></param>
    protected override void UpdatePressingInput(GamepadState padState)
    {
        // First scan the list of ButtonMappings to see if at least one of them is pressed.
        UIButton triggeredButton = null;
        if(null == m_buttonMappings)
        {
            Debug.LogError("m_buttonMappings is null!");
        }
        else
        {
            // When several mapped buttons are newly pressed in one frame, only the last one
            // enumerated is acted on.
            foreach(KeyValuePair<Controls.Button, UIButton> mapping in m_buttonMappings)
            {
                if(padState.NewPress(mapping.Key, m_prevPadState))
                {
                    triggeredButton = mapping.Value;
                }
            }
        }
        
        // Decide what to do:
        if(null == triggeredButton) // No mappings were pressed, so just see if we need to set a selection.
        {
            base.UpdatePressingInput(padState);
        }
        else
        {
            // Pretend the mapped button has been pressed.
            OnButtonPress(triggeredButton);
        }
    }
    
    /// <summary>
    /// Calls base, and then sees if the button is found as a Trigger in a transition.  If so, it handles the transition.
    /// </summary>
    /// <param name="button"></param>
    protected override void OnButtonPress(UIButton button)
    {
        TransitionData data;
        // Throws if button is null, because a dictionary key cannot be null.
        if(m_transitions.TryGetValue(button, out data))
        {
            // This adapter is disabled and the next one is enabled before the base press runs, so
            // the base handler already sees the hand-off.
            enabled = false;
            data.AdapterToEnable.SetEnabled(true, data.Delay);
        }
        base.OnButtonPress(button);
    }
    
    private void TransitionsToDictionary()
    {
        for(int i = 0; i < Transitions.Length; i++)
        {
            TransitionData data = Transitions[i];
            m_transitions.Add(data.Trigger, data);
        }
    }
    
    private void ButtonMappingsToDictionary()
    {
        for(int i = 0; i < ButtonMappings.Length; i++)
        {
            ControllerButtonMapping mapping = ButtonMappings[i];
            m_buttonMappings.Add(mapping.ControllerButton, mapping.UiButton);
        }
    }

}
