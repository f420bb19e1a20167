using System.Linq;
using UnityEngine;

/// <summary>
/// Gamepad adapter for the mission map. Only the map's current level counts as a selection, so
/// selection follows the map rather than a scan of buttons.
/// </summary>
public class MissionsMenuAdapter : TransitioningMenuAdapter
{
    private MapScreenLogic m_mapLogic;

    #region MenuAdapter implementation

    protected override void Awake()
    {
        // The map logic must be found before base.Awake runs, in case the base setup calls the
        // overrides below that read it.
        m_mapLogic = transform.Find("UI").GetComponent<MapScreenLogic>();
        base.Awake();
    }

    protected override void Update()
    {
        base.Update();
        // Re-selects every frame the selection is lost, so the gamepad always has the current
        // level's Open button to act on.
        if(m_selected == null)
        {
            ReAutoSelect();
        }
    }

    protected override UIButton GetButtonForAutoSelect()
    {
        Transform level = GetLevel();
        // Returns null while the Open button is hidden, which leaves nothing selected until the
        // level becomes openable.
        Transform open = level.Find("Buttons").Find("Open");
        if(open.gameObject.activeSelf)
        {
            return open.GetComponent<UIButton>();
        }
        else
        {
            return null;
        }
    }
    
    protected override void UpdatePressingInput(GamepadState gamepadState)
    {
        if(gamepadState.NewPress(Controls.Button.A, m_prevPadState) && IsMissionSelected())
        {
            // This adapter is turned off before handing control on, so the same A press is not
            // handled again next frame.
            enabled = false;
            // GetLevelNumber returns 1 to 8, so this branch is not reached for any mission value
            // with (mission-1)%8 >= 0.
            if(GetLevelNumber() == 0)
            {
                GetComponentInChildren<MapScreenLogic>().ForwardButton();  
            }
            else
            {
                GetComponent<SideBarMenuAdapter>().enabled = true;
            }
        }
        else
        {
            base.UpdatePressingInput(gamepadState);
        }
    }
    
    // Makes no sense to scan for items, since there's only one selection that counts.  This is controlled by the map, not the adapter.
    protected override bool SetSelected(UIButton button, bool selected)
    {
        bool result;
        result = base.SetSelected(button, selected);
        // A mission marker that takes the highlight is pressed as well, so the highlighted mission is the map's mission.
        if(selected == true && null != button && (result == false || IsMissionSelected()))
        {
            // This next line is from AutoSelect, but it's what makes mouse selection compatible with the A button.
            OnButtonPress(button);
            return true;
        }
        return result;
    }
    
    #endregion
    
    private Transform GetLevel()
    {
        // The world is zero-based in the map logic and one-based in the hierarchy names, so world
        // 0 resolves to "World1".
        int world = m_mapLogic.GetCurrentWorld()+1;
        int levelNum = GetLevelNumber();
        return transform.Find("UI/Slide/World"+world+"/LevelIndicators/L"+levelNum);
    }
    
    private int GetLevelNumber()
    {
        int mission = m_mapLogic.GetCurrentMission();
        // Missions are one-based and grouped 8 per world. For example, mission 11 gives (10 % 8) +
        // 1 = 3, so the path ends in "L3". Mission 0 gives -1 % 8 = -1 and level 0.
        int levelIndex = (mission - 1)%8; // number of stages in a world..
        return levelIndex + 1;
    }
    
    private bool IsMissionSelected()
    {
        if(null != m_selected)
        {
            // A mission counts as selected only when the selected button invokes a
            // MapLevelSelectLogic.
            return m_selected.scriptWithMethodToInvoke is MapLevelSelectLogic;
        }
        return false;
    }
}
