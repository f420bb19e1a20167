using UnityEngine;

/// <summary>
/// This specializes MenuAdapter for the mission selection side bar use case, where pressing B means go back to the mission selection,
/// and pressing A means "start " which means go to briefing unless a difficulty is selected.
/// </summary>
public class SideBarMenuAdapter : TransitioningMenuAdapter
{
    public UIButton ForwardButton;
    
    protected override void UpdatePressingInput(GamepadState padState)
    {
        // Base handling runs first, including mapped buttons and transitions. The A check that
        // follows can then fire in the same frame.
        base.UpdatePressingInput(padState);
        
        if(padState.NewPress(Controls.Button.A, m_prevPadState))
        {
            if(IsDifficultySelected())
            {
                // Turned off before the press so the forward transition cannot be retriggered
                // while it runs.
                enabled = false;
                OnButtonPress(ForwardButton);
            }
        }
        else if(padState.NewPress(Controls.Button.B, m_prevPadState))
        {
            enabled = false;
            // The short delay brings the map adapter back on a later frame, so this same B press
            // is not handled there too.
            GetComponent<MissionsMenuAdapter>().SetEnabled(true, 0.25f);
        }
    }
    
    private bool IsDifficultySelected()
    {
        // This is a little messy, but all the difficulty selection things have names like SelectDifficultyEasy, so just search for Difficulty.
        // There's other buttons in the sidebar that are not difficulties.  
        return null != m_selected && !string.IsNullOrEmpty(m_selected.methodToInvoke) && m_selected.methodToInvoke.Contains("Difficulty");
    }
}
