using UnityEngine;

public class UpgradesMenuAdapter : TransitioningMenuAdapter
{
    public UIButton BuyButton;
    
    public UIButton EquipButton;
    
    protected override void Update()
    {
        // The base runs first so m_selected reflects this frame's input.
        base.Update();
        
        // The upgrades menu always has a "selected" button, which is either buy or equip.  So this mechanism just gets the mouse to
        // trigger a press of these buttons without involving the A button.
        if(null != m_selected)
        {
            // Every frame with a selection re-presses it. This relies on SetSelected refusing
            // selection in this menu, so m_selected is only set elsewhere.
            OnButtonPress(m_selected);
        }
    }

    protected override void UpdatePressingInput(GamepadState padState)
    {
        // The upgrades menu doesn't use selection logic.  If the A button is pressed, it tries to buy or equip.  Otherwise, it does the normal thing.
        if(padState.NewPress(Controls.Button.A, m_prevPadState))
        {
            if(CanBuyCurrent())
            {
                // Buy takes priority over equip. If neither button is visible, A does nothing.
                OnButtonPress(BuyButton);
            }
            else if(CanEquipCurrent())
            {
                OnButtonPress(EquipButton);
            }
        }
        else
        {
            base.UpdatePressingInput(padState);
        }
    }
    
    // Makes no sense to scan for items in the upgrades screen, because there's no horizontal arrangement, and no grid.
    protected override bool SetSelected(UIButton button, bool selected)
    {
        // Always reports failure, so gamepad scanning never moves the selection here.
        return false;
    }

    private bool CanBuyCurrent()
    {
        return CanUseButton(BuyButton);
    }
    
    private bool CanEquipCurrent()
    {
        return CanUseButton(EquipButton);
    }
    
    private bool CanUseButton(UIButton button)
    {
        return null != button && button.IsVisible();
    }
    
    protected override UIButton GetButtonForAutoSelect()
    {
        UIButton buy = base.GetButtonForAutoSelect();
        if(null == buy && m_usableButtons.Count > 0)
        {
            // Falls back to the first usable button when the base finds none, and stays null only
            // when no buttons are usable.
            buy = m_usableButtons[0];
        }
        return buy;
    }
}
