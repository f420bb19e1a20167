/*
 * A popup's adapter takes over input by disabling whichever adapter was current while it is
 * enabled and re-enabling that adapter when it is disabled. It auto-selects the leftmost usable
 * button.
 */
using UnityEngine;

public class PopupMenuAdapter : TransitioningMenuAdapter
{
    private MenuAdapter m_previousAdapter;
    #region Unity Methods
    protected override void OnEnable()
    {
        m_previousAdapter = MenuAdapter.CurrentAdapter;
        if(m_previousAdapter != null)
        {
            m_previousAdapter.enabled = false;
            // CurrentAdapter is cleared before base.OnEnable runs; OnDisable restores the saved
            // adapter only after base.OnDisable.
            MenuAdapter.CurrentAdapter = null;
        }
        base.OnEnable();
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();
        if(m_previousAdapter != null)
        {
            m_previousAdapter.enabled = true;
        }
    }
    #endregion Unity Methods

    protected override UIButton GetButtonForAutoSelect()
    {
        // in a popup, it is assumed that the furthest left of the usable buttons is the one to select.
        UIButton bestOption = null;
        for(int i = 0; i < m_usableButtons.Count; i++)
        {
            UIButton option = m_usableButtons[i];
            // Strict less-than keeps the earlier button when x is equal; with no usable buttons
            // the result is null.
            if(null == bestOption || option.transform.position.x < bestOption.transform.position.x)
            {
                bestOption = option;
            }
        }
        return bestOption;
    }
}
