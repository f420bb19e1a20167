using System;
using UnityEngine;

/// <summary>
/// This adapter initializer is responsible for initializing transitioning menu adapters.  It lets you specify the transitions in the inspector,
/// which is easier than via code.
/// </summary>
[RequireComponent(typeof(TransitioningMenuAdapter))]
public class TransitioningAdapterInitializer : AdapterInitalizer
{
    /// <summary>
    /// A transition just has a name to look for in the hierarchy, and a delay.
    /// </summary>
    [Serializable]
    public class TransitionMetaData
    {
        [SerializeField]
        public string TriggerName;

        [SerializeField]
        public string AdapterNameToEnable;

        [SerializeField]
        public float Delay;

    }

    /// <summary>
    /// A button mapping has a button and a name to look for in the hierarchy.
    /// </summary>
    [Serializable]
    public class ButtonMappingMetaData
    {
        [SerializeField]
        public Controls.Button ControllerButton;

        [SerializeField]
        public string UiButtonName;
    }

    /// <summary>
    /// This is the data for transitioning menu adapters.
    /// </summary>
    public TransitionMetaData[] Transitions = new TransitionMetaData[0];

    /// <summary>
    /// This is the list of controller button to UI button name assignemnts.
    /// </summary>
    public ButtonMappingMetaData[] ButtonMapping = new ButtonMappingMetaData[0];

    /// <summary>
    /// For each transition, find references and set them as data on the adapter
    /// </summary>
    protected override void Awake()
    {
        // Runs in Awake, so the arrays are filled before TransitioningMenuAdapter.Start converts
        // them into dictionaries.
        base.Awake();
        TransitioningMenuAdapter adapter = GetComponent<TransitioningMenuAdapter>();
        SetTransitions(adapter);
        SetButtonMappings(adapter);
    }

    private void SetTransitions(TransitioningMenuAdapter adapter)
    {
        // Loop through the meta data and attach all the real data.
        TransitioningMenuAdapter.TransitionData[] transitions = new TransitioningMenuAdapter.TransitionData[Transitions.Length];
        int index = 0;
        for(int i = 0; i < Transitions.Length; i++)
        {
            // These turn out null if the name is NOT found.
            UIButton trigger = null;
            MenuAdapter adapterToEnable = null;
            // Both names are looked up with GameObject.Find, which only finds active objects. An
            // inactive trigger or target makes the transition drop silently.
            FindReferencesForTransition(i, out trigger, out adapterToEnable);

            // Only fill in the data if the assignment actually worked.
            if(null != trigger && null != adapterToEnable)
            {
                // load up the information.
                transitions[index] = new TransitioningMenuAdapter.TransitionData()
                    {
                        Trigger = trigger,
                        AdapterToEnable = adapterToEnable,
                        Delay = Transitions[i].Delay,
                    };

                // Move the index up.
                index++;
            }
        }

        // Now just set the list.
        AppendToArray(ref adapter.Transitions, transitions, index);
    }

    private void SetButtonMappings(TransitioningMenuAdapter adapter)
    {
        // This is virtually identical to transitions.
        TransitioningMenuAdapter.ControllerButtonMapping[] buttons = new TransitioningMenuAdapter.ControllerButtonMapping[ButtonMapping.Length];
        int index = 0;
        for(int i = 0; i < ButtonMapping.Length; i++)
        {
            // These being null means the name is not found.
            UIButton button = null;
            FindReferencesForButtonMapping(i, out button);
            
            // Only fill in the data if the assignment actually worked.
            if(null != button)
            {
                // Detect if the name resolves to a button that's not on screen in landscape, and skip it.
                Camera camera = GameObject.Find("UICamera").GetComponent<Camera>();
                bool onScreen = MenuAdapter.IsInView(camera, button);
                
                // Off-screen targets are skipped, so their controller button keeps its default
                // behaviour instead of pressing a hidden button.
                if(onScreen)
                {
                    // load up the information.
                    buttons[index] = new TransitioningMenuAdapter.ControllerButtonMapping()
                        {
                            ControllerButton = ButtonMapping[i].ControllerButton,
                                UiButton = button
                        };
    
                    // Move the index up.
                    index++;
                }
            }
        }
        
        // Now just set the list.
        AppendToArray(ref adapter.ButtonMappings, buttons, index);
    }

    private void FindReferencesForTransition(int i, out UIButton trigger, out MenuAdapter adapterToEnable)
    {
        TransitionMetaData data = Transitions[i];
        GameObject triggerObj = GameObject.Find(data.TriggerName);
        GameObject enableObj = GameObject.Find(data.AdapterNameToEnable);
        
        if(null != triggerObj && null != enableObj)
        {
            trigger = triggerObj.GetComponent<UIButton>();
            // If the object exists but has no UIButton or MenuAdapter component, GetComponent
            // yields null and the caller skips the entry.
            adapterToEnable = enableObj.GetComponent<MenuAdapter>();
        }
        else
        {
            trigger = null;
            adapterToEnable = null;
        }
    }

    private void FindReferencesForButtonMapping(int i, out UIButton button)
    {
        ButtonMappingMetaData data = ButtonMapping[i];
        GameObject buttonObj = GameObject.Find(data.UiButtonName);
        if(null != buttonObj)
        {
            button = buttonObj.GetComponent<UIButton>();
        }
        else
        {
            button = null;
        }
    }
}
