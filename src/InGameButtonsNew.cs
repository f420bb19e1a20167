/*
 * Drives the in-game HUD: the special-weapon, HQ, map and zombie-pause buttons, their ammo counts
 * and hotkey icons, and the mission timer. Start caches references and layout positions, hides
 * everything at once, and after 1.2 seconds moves to the ButtonsOnly state. ChangeStateTo moves
 * between button bar, map menu and pause menus: it hides the old view, shows the new one, and
 * pauses or unpauses the game. Each frame, Update switches between keyboard and gamepad
 * presentation, opens and closes menus behind a shared half-second debounce, refreshes ammo icons
 * when inventory counts change and fires weapon hotkeys. The public click handlers and
 * UpdateMissionTimerTime are the entry points for callers outside this class.
 */
using UnityEngine;
using System.Collections;

public class InGameButtonsNew : MonoBehaviour
{
    /// <summary>
    /// Ammo counts above this are shown as 99; the cached counters keep the unclamped inventory
    /// value.
    /// </summary>
    const int MAX_SHOWN_AMMO = 99;
    /// <summary>
    /// Duration in seconds of the iTween moves for the tutorial overlay and the mission timer; the
    /// button slides themselves use a fixed 0.1 seconds.
    /// </summary>
    const float buttonHideTime = 0.5f;

    /// <summary>
    /// HUD states. ChangeStateTo tears down the current one and builds the new one; the three menu
    /// states pause the game while active, and ButtonsOnly shows the button bar.
    /// </summary>
    public enum InGameButtonState
    {
        ShowNothing,
        ButtonsOnly,
        MapMenu,
        PauseMenu,
        ZombiePauseMenu,
    }
	
	//Buttons
	public Transform commandPointsArea;
	/// <summary>
	/// Update treats a null pauseMenu as the signal to send Escape and Start to the zombie pause
	/// menu instead of the HQ menu.
	/// </summary>
	public Transform pauseMenu;
	public Transform mapMenu;

	public Transform hqButton;
    public Transform mapButton;

    public Transform grenadeButton;
    public Transform grenadeAmmoAmount;
    public Transform grenadeAmmoSquare;
	public Transform grenadeGlow;

    public Transform bazookaButton;
    public Transform bazookaAmmoAmount;
    public Transform bazookaAmmoSquare;
	public Transform bazookaGlow;

    public Transform airstrikeButton;
    public Transform airstrikeAmmoAmount;
    public Transform airstrikeAmmoSquare;
	public Transform airstrikeGlow;

    /// <summary>
    /// Enable*Icon turns on only the hotkey set for the current input mode, and Disable*Icon turns
    /// both sets off. Update later moves the visible state from one set to the other when the input
    /// device changes, so an enabled icon in either set also marks a weapon that has ammo.
    /// </summary>
    public Renderer grenadeGamepadHK;
    public Renderer bazookaGamepadHK;
    public Renderer airstrikeGamepadHK;

    public Renderer grenadeKeyboardHK;
    public Renderer bazookaKeyboardHK;
    public Renderer airstrikeKeyboardHK;

    public Renderer grenadeKeyboardHKText;
    public Renderer bazookaKeyboardHKText;
    public Renderer airstrikeKeyboardHKText;
    //MarkerParent
    public Transform markersParent;

    //Misc
    public Transform timerClock;
    public Transform timerGlow;
    /// <summary>
    /// Minutes text receives "M:" and seconds text a two-digit value; only UpdateMissionTimerTime
    /// writes them.
    /// </summary>
    public SpriteText timerClockMinutesText;
    public SpriteText timerClockSecondsText;
    public AudioClip timerBeep;

    public Transform zombieDebriefDialog;
    public Transform zombiePauseButton;

	/// <summary>
	/// Found through the object tagged Features; the weapon buttons write the chosen ammunition
	/// type into it.
	/// </summary>
	SoldierShoot soldierShoot;

    /// <summary>
    /// Last inventory counts seen by Update; an icon is refreshed only when the live count differs.
    /// Starting at zero matches the disabled icons Start sets up, so an empty inventory needs no
    /// first refresh.
    /// </summary>
    private int grenadeammoAmount = 0;
    private int bazookaammoAmount = 0;
    private int airstrikeammoAmount = 0;
    /// <summary>
    /// Last value passed to UpdateMissionTimerTime, used to ignore repeated identical times.
    /// </summary>
    private int missionTimeAmount = 0;
    /// <summary>
    /// Set the first time the timer text is updated while the button bar is showing; animated show
    /// and hide of the timer do nothing until then.
    /// </summary>
    private bool hasTimerBeenShown = false;
    private bool hasTimerAnimateStarted = false;

    private SpriteText grenadeAmmoText;
    private SpriteText bazookaAmmoText;
    private SpriteText airstrikeAmmoText;

    /// <summary>
    /// Offset of (0, -250, 0) in world space. Instant hiding adds it to push elements 250 units
    /// down; the timer's hidden position subtracts it, which places the timer 250 units above its
    /// shown spot.
    /// </summary>
    private readonly Vector3 hidePos = new Vector3(0f, -250f, 0f);
    /// <summary>
    /// Debounce in seconds between menu toggles from keys and buttons.
    /// </summary>
    private readonly float _delay = 0.5f;
    /// <summary>
    /// Set true only by SetTutorialTextBox. When true, showing and hiding also move the tutorial
    /// text box and hand, and the click handlers check boot camp tasks.
    /// </summary>
    private bool isTutorial = false;
    private Transform tutorialTextBox;
    private LevelMusic levelMusic;

    /// <summary>
    /// Org is each element's local position as laid out in the scene. Hide is that position shifted
    /// sideways: weapons right by 75, command points right by 100, HQ, map and zombie pause left by
    /// 50. Show animations start at Hide, and animated hides end there.
    /// </summary>
    private Vector3 grenadeButtonPosOrg, grenadeButtonPosHide;
    private Vector3 airstrikeButtonPosOrg, airstrikeButtonPosHide;
    private Vector3 bazookaButtonPosOrg, bazookaButtonPosHide;
    private Vector3 hqButtonPosOrg, hqButtonPosHide;
    private Vector3 mapButtonPosOrg, mapButtonPosHide;
    private Vector3 cpAreaButtonPosOrg, cpAreaButtonPosHide;
    private Vector3 zombiePauseButtonPosOrg, zombiePauseButtonPosHide;

    private Vector3 timerClockShowPosition, timerClockHidePosition, timerGlowShowPosition, timerGlowHidePosition;
    public Color buttonDisableColor;

    /// <summary>
    /// Real-time timestamp before which menu toggles in Update are ignored; each toggle sets it to
    /// now plus _delay.
    /// </summary>
    private float _currentDelay = 0f;

    /// <summary>
    /// Gamepad navigation adapters; StopGamepad disables all of them and ResetGamepad re-enables
    /// only the one for the current state.
    /// </summary>
    public MenuAdapter pauseMenuAdapter;
    public MenuAdapter mapMenuAdapter;
    public MenuAdapter zombiePauseMenuAdapter;

    /// <summary>
    /// Swapped in Update: BackMapButton is shown in gamepad mode and TabMapButton in keyboard mode.
    /// </summary>
    public GameObject BackMapButton;
    public GameObject TabMapButton;
	// Use this for initialization
	void Start ()
	{
        // Registers this HUD with the first SoldierShoot in the scene. The soldierShoot field used
        // by the weapon buttons is looked up separately, through the Features tag.
        FindObjectOfType<SoldierShoot>().buttons = this;
		GameObject features = GameObject.FindGameObjectWithTag("Features");

		if(features != null)
		{
			soldierShoot = features.GetComponent<SoldierShoot>();
		}

        

        // The ammo labels are SpriteText components on the amount transforms, cached because the
        // Enable/Disable icon methods write them on every inventory change.
        grenadeAmmoText = grenadeAmmoAmount.GetComponent<SpriteText>();
        bazookaAmmoText = bazookaAmmoAmount.GetComponent<SpriteText>();
        airstrikeAmmoText = airstrikeAmmoAmount.GetComponent<SpriteText>();

        // Dead zones are measured from the scene layout before any hiding moves the buttons.
        SetButtonDeadZones();

        if (MenuProperties.nextMissionIsZombie)
        {
            ZombieModeInit();
        }
        else
        {
            // In these three levels the map button is greyed out and disabled, and Update's
            // Tab/Back handler will not open the map.
            if (Application.loadedLevelName == "Level4" || Application.loadedLevelName == "Level12" || Application.loadedLevelName == "Level29")
            {
                DriveMissionInit();
            }

            // Captured only outside zombie missions. The hidden spot is position minus hidePos,
            // which is 250 units above the shown one.
            timerClockShowPosition = timerClock.position;
            timerClockHidePosition = timerClock.position - hidePos;
            timerGlowShowPosition = timerGlow.position;
            timerGlowHidePosition = timerGlow.position - hidePos;
        }

        // Both vectors start from the current local position, and only Hide is shifted; a grenade
        // button at x = -40 gets a hide x of 35.
        grenadeButtonPosOrg = grenadeButtonPosHide = grenadeButton.localPosition;
        grenadeButtonPosHide.x += 75;

        airstrikeButtonPosOrg = airstrikeButtonPosHide = airstrikeButton.localPosition;
        airstrikeButtonPosHide.x += 75;

        bazookaButtonPosOrg = bazookaButtonPosHide = bazookaButton.localPosition;
        bazookaButtonPosHide.x += 75;

        // The HQ, map and zombie pause buttons are optional here; Org and Hide are recorded only
        // for the ones assigned.
        if (hqButton != null)
        {
            hqButtonPosOrg = hqButtonPosHide = hqButton.localPosition;
            hqButtonPosHide.x -= 50;
        }

        if (mapButton != null)
        {
            mapButtonPosOrg = mapButtonPosHide = mapButton.localPosition;
            mapButtonPosHide.x -= 50;
        }

        cpAreaButtonPosOrg = cpAreaButtonPosHide = commandPointsArea.localPosition;
        cpAreaButtonPosHide.x += 100;

        if (zombiePauseButton != null)
        {
            zombiePauseButtonPosOrg = zombiePauseButtonPosHide = zombiePauseButton.localPosition;
            zombiePauseButtonPosHide.x -= 50;
        }

        // Everything starts hidden without animation. The animated reveal comes from DebugStart,
        // once the state changes to ButtonsOnly.
        HideAllButtons(false);
        if (!MenuProperties.nextMissionIsZombie)
        {
            // The menus are hidden instantly as well, so only the button bar appears when the
            // level starts.
            mapMenu.GetComponent<InGameMapMenu>().HideAllElements(false);
            pauseMenu.GetComponent<InGameMenuNew>().HideAllElements(false);
        }
        else
        {
            transform.Find("ZombiPauseMenu").GetComponent<ZombiePauseMenuNew>().HideAllElements(false);
        }

        // Icons start disabled; Update enables each one when its inventory count first differs
        // from the cached zero.
        DisableGrenadeIcon();
        DisableBazookaIcon();
        DisableAirStrikeIcon();
        // soldierMove is used later by ChangeStateTo when a menu closes; if the Features object is
        // missing it stays null and those calls are skipped.
        if (GameObject.FindGameObjectWithTag("Features") != null)
        {
            this.soldierMove = GameObject.FindGameObjectWithTag("Features").GetComponent<SoldierMove>();
        }
        GameObject musicObj = GameObject.FindGameObjectWithTag("LevelMusic");
        if(musicObj != null)
        {
            levelMusic = musicObj.GetComponent<LevelMusic>();
        }
        // The buttons come in once the level has begun.
        StartCoroutine(DebugStart());
    }
    IEnumerator DebugStart()
    {
        // WaitForSeconds counts scaled game time, unlike the real-time polling in ButtonHideTween.
        yield return new WaitForSeconds(1.2f);
        // Leaving ShowNothing does nothing, so this only runs the animated ShowAllButtons.
        ChangeStateTo(InGameButtonState.ButtonsOnly);
    }

    void ZombieModeInit()
    {
    }

    void DriveMissionInit()
    {
        // The disabled control state stops clicks, and the explicit dark color makes the button
        // look inactive.
        mapButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        mapButton.GetComponent<UIActionBtn>().Color = new Color(0.2f, 0.2f, 0.2f, 1.0f);        
    }

	// Update is called once per frame
	void Update ()
    {
        // Check Mouse
        if (MenuProperties.isUsingGamepad)
        {
            // The cursor follows the gamepad flag and is reapplied every frame.
            Screen.showCursor = false;
        }
        else
        {
            Screen.showCursor = true;
        }

        // Check Keyboard
        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
        {
            // Switching from gamepad to keyboard or mouse: the menu adapters stop driving
            // navigation, the Tab hint replaces the Back hint, and the mode flag is cleared.
            if (MenuProperties.isUsingGamepad)
            {
                StopGamepad();
                if (BackMapButton != null)
                {
                    BackMapButton.SetActive(false);
                }
                if (TabMapButton != null)
                {
                    TabMapButton.SetActive(true);
                }

                MenuProperties.isUsingGamepad = false;
            }
            // For each weapon, a visible gamepad icon means the weapon has ammo, so that
            // visibility passes to the keyboard icon and its text before the gamepad icon is
            // turned off. A weapon without ammo stays with everything off.
            if (airstrikeGamepadHK.enabled)
            {
                airstrikeKeyboardHK.enabled = true;
                airstrikeKeyboardHKText.enabled = true;
            }
            airstrikeGamepadHK.enabled = false;
            if (bazookaGamepadHK.enabled)
            {
                bazookaKeyboardHK.enabled = true;
                bazookaKeyboardHKText.enabled = true;
            }
            bazookaGamepadHK.enabled = false;
            if (grenadeGamepadHK.enabled)
            {
                grenadeKeyboardHK.enabled = true;
                grenadeKeyboardHKText.enabled = true;
            }
            grenadeGamepadHK.enabled = false;
        }
        // Check Gamepad
        else if (Input.GetButtonDown("A") || Input.GetButtonDown("B") || Input.GetButtonDown("X") || Input.GetButtonDown("Y") || Mathf.Abs(Input.GetAxis("Horizontal")) > 0.3 || Mathf.Abs(Input.GetAxis("Vertical")) > 0.3)
        {
            // Any face button, or a stick tilted past 0.3 on either axis, counts as gamepad use.
            // On the first such input, ResetGamepad re-enables the adapter for the open menu
            // before the flag is set.
            if (!MenuProperties.isUsingGamepad)
            {
                if (BackMapButton != null)
                {
                    BackMapButton.SetActive(true);
                }
                if (TabMapButton != null)
                {
                    TabMapButton.SetActive(false);
                }
                ResetGamepad();
                MenuProperties.isUsingGamepad = true;
            }
            // Mirror of the keyboard case: a visible keyboard icon becomes a visible gamepad icon.
            // The keyboard text has no gamepad counterpart and is turned off in every case.
            if (airstrikeKeyboardHK.enabled)
            {
                airstrikeGamepadHK.enabled = true;
            }
            airstrikeKeyboardHK.enabled = false;
            airstrikeKeyboardHKText.enabled = false;
            if (bazookaKeyboardHK.enabled)
            {
                bazookaGamepadHK.enabled = true;
            }
            bazookaKeyboardHK.enabled = false;
            bazookaKeyboardHKText.enabled = false;
            if (grenadeKeyboardHK.enabled)
            {
                grenadeGamepadHK.enabled = true;
            }
            grenadeKeyboardHK.enabled = false;
            grenadeKeyboardHKText.enabled = false;
        }

        // Escape is handled only after the debounce expires, and each handled press restarts it
        // for another 0.5 seconds.
        if (Time.realtimeSinceStartup > _currentDelay)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                _currentDelay = Time.realtimeSinceStartup + _delay;
                // An open popup is found by its instantiated name and takes priority: Escape
                // closes it instead of toggling a menu.
                GameObject tempPopup = GameObject.Find("PopupNew(Clone)");
                if (tempPopup != null)
                {
                    PopupController popup = tempPopup.GetComponent<PopupController>();
                    popup.HideAllElements(false);
                    popup.Remove(); 
                }
                else
                {
                    // While the game runs, Escape opens the HQ pause menu, or the zombie pause
                    // menu when pauseMenu is null. While paused, Escape asks the open menu to
                    // close itself.
                    if (!PauseGame.IsPaused())
                    {
                        if (pauseMenu != null)
                        {
                            HqButtonClicked();
                        }
                        else
                        {
                            ZombiePauseButtonClicked();
                        }
                    }
                    else
                    {
                        if (pauseMenu != null)
                        {
                            // Closing goes through the menu's own CloseHqButton, not through
                            // ChangeStateTo directly.
                            pauseMenu.GetComponent<InGameMenuNew>().CloseHqButton();
                        }
                        else
                        {
                            transform.Find("ZombiPauseMenu").GetComponent<ZombiePauseMenuNew>().BackButton();
                        }
                    }
                }
            }
        }
        // The Start button toggles in the same way, with three differences: it is ignored while a
        // popup is open, it is ignored while the level is not in play, and it enables the pause
        // menu's transitioning adapter for gamepad navigation.
        if (Time.realtimeSinceStartup > _currentDelay && Input.GetButtonDown("StartButton"))
        {
            _currentDelay = Time.realtimeSinceStartup + _delay;
            GameObject tempPopup = GameObject.Find("PopupNew(Clone)");
            if (tempPopup == null && LevelStatics.isLevelGameOn)
            {
                if (!PauseGame.IsPaused())
                {
                    if (pauseMenu != null)
                    {
                        HqButtonClicked();
                        this.pauseMenu.GetComponent<TransitioningMenuAdapter>().enabled = true;
                    }
                    else
                    {
                        ZombiePauseButtonClicked();
                    }
                }
                else
                {
                    if (pauseMenu != null)
                    {
                        pauseMenu.GetComponent<InGameMenuNew>().CloseHqButton();
                    }
                    else
                    {
                        transform.Find("ZombiPauseMenu").GetComponent<ZombiePauseMenuNew>().BackButton();
                    }
                }
            }
        }
        if (Time.realtimeSinceStartup > _currentDelay)
        {
            // Tab or Back opens the map only outside zombie missions and outside the three
            // excluded levels. While paused, it closes through the pause menu's CloseHqButton,
            // whichever menu is open.
            if (Input.GetKeyDown(KeyCode.Tab) || Input.GetButtonDown("BackButton"))
            {
                _currentDelay = Time.realtimeSinceStartup + _delay;
                GameObject tempPopup = GameObject.Find("PopupNew(Clone)");
                if (tempPopup == null && pauseMenu != null && LevelStatics.isLevelGameOn)
                {

                    if (!PauseGame.IsPaused())
                    {
                        if (Application.loadedLevelName != "Level4" && Application.loadedLevelName != "Level12" && Application.loadedLevelName != "Level29")
                        {
                            MapButtonClicked();
                            this.mapMenu.GetComponent<TransitioningMenuAdapter>().enabled = true;
                        }
                    }
                    else
                    {
                        pauseMenu.GetComponent<InGameMenuNew>().CloseHqButton();
                    }

                }
            }
        }

        // Nothing below runs while paused, so ammo icons and weapon hotkeys are frozen while a
        // menu is open.
        if (PauseGame.IsPaused())
        {
            return;
        }

        // Each weapon compares the cached count with the live one and refreshes only on a change.
        // A count going from 3 to 0 disables the icon; from 0 to 2 enables it and shows "2".
        if (grenadeammoAmount != PlayerInventory.GetAmount(ItemBase.ItemName.Grenade))
        {
            grenadeammoAmount = PlayerInventory.GetAmount(ItemBase.ItemName.Grenade);

            if (grenadeammoAmount > 0)
            {
                EnableGrenadeIcon();
            }
            else
            {
                DisableGrenadeIcon();
            }
        }

        if (bazookaammoAmount != PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka))
        {
            bazookaammoAmount = PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka);

            if (bazookaammoAmount > 0)
            {
                EnableBazookaIcon();
            }
            else
            {
                DisableBazookaIcon();
            }
        }

        if (airstrikeammoAmount != PlayerInventory.GetAmount(ItemBase.ItemName.AirStrike))
        {
            airstrikeammoAmount = PlayerInventory.GetAmount(ItemBase.ItemName.AirStrike);

            if (airstrikeammoAmount > 0)
            {
                EnableAirStrikeIcon();
            }
            else
            {
                DisableAirStrikeIcon();
            }
        }

        // Key 1 or joystick button 3 selects the grenade, but only with ammo. The return blocks a
        // second weapon hotkey in the same frame, so with 1 and 2 pressed together the grenade
        // wins.
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.JoystickButton3))
        {
            if (grenadeammoAmount > 0)
            {
                GranadeButtonClicked();
                return;
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.JoystickButton2))
        {
            if (bazookaammoAmount > 0)
            {
                BazookaButtonClicked();
                return;
            }
        }

        // Airstrike is checked last, so it needs no return.
        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            if (airstrikeammoAmount > 0)
            {
                AirStrikeButtonClicked();
            }
        }
    }

    /// <summary>
    /// Disables gamepad navigation wherever it may be active: the three menu adapters if assigned,
    /// plus the options and popup clones found by name.
    /// </summary>
    void StopGamepad()
    {
        if(mapMenuAdapter != null)
        {
            mapMenuAdapter.enabled = false;
        }
        if (pauseMenuAdapter != null)
        {
            pauseMenuAdapter.enabled = false;
        }
        if (zombiePauseMenuAdapter != null)
        {
            zombiePauseMenuAdapter.enabled = false;
        }
        GameObject options = GameObject.Find("OptionsLitePrefab(Clone)");
        GameObject popup = GameObject.Find("PopupNew(Clone)");
        if (options != null)
        {
            options.GetComponent<MenuAdapter>().enabled = false;
        }
        if (popup != null)
        {
            popup.GetComponent<MenuAdapter>().enabled = false;
        }
    }

    /// <summary>
    /// Starts from a fully disabled state, then enables the one menu adapter matching currentState;
    /// ButtonsOnly enables none.
    /// </summary>
    void ResetGamepad()
    {
        StopGamepad();
        
        GameObject options = GameObject.Find("OptionsLitePrefab(Clone)");
        GameObject popup = GameObject.Find("PopupNew(Clone)");
        switch (currentState)
        {
            case InGameButtonState.MapMenu:
                mapMenuAdapter.enabled = true;
                break;
            case InGameButtonState.PauseMenu:
                pauseMenuAdapter.enabled = true;
                break;
            case InGameButtonState.ShowNothing:
                break;
            case InGameButtonState.ZombiePauseMenu:
                zombiePauseMenuAdapter.enabled = true;
                break;
            default:
                break;
        }
        // When both clones exist, only the popup's adapter is enabled.
        if (popup != null)
        {
            popup.GetComponent<MenuAdapter>().enabled = true;

        }
        else if (options != null)
        {
            options.GetComponent<MenuAdapter>().enabled = true;
        }
        
    }

    /// <summary>
    /// Starts as ShowNothing, so the first ChangeStateTo from DebugStart runs the full show path.
    /// </summary>
    InGameButtonState currentState = InGameButtonState.ShowNothing;
    /// <summary>
    /// Works in two phases: tear down the current state, then build the new one. The field is
    /// assigned last, so code reached during the switch still sees the old state. A request for the
    /// state already active returns at once.
    /// </summary>
    public void ChangeStateTo(InGameButtonState newState)
	{
		if(newState == this.currentState) return;
		
		switch(this.currentState)
		{
		case InGameButtonState.ShowNothing: break;
		// Leaving the button bar always animates the buttons away.
		case InGameButtonState.ButtonsOnly: HideAllButtons(true); break;
		case InGameButtonState.MapMenu:
            // In boot camp, closing the map restores the tutorial text, and advances the tutorial
            // when the current task is the map task.
            if (Application.loadedLevelName == "boot_camp")
            {
                GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().ShowTextAndBackground();
                if(GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().GetTutorialTask() == BootCamp.TutorialTasks.Map)
                {
                    GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().NextTask();
                }
            }
            mapMenu.GetComponent<InGameMapMenu>().HideAllElements(true);
            // Each menu exit calls DoNotTakeNextTouch on the soldier mover when one was found,
            // then unpauses the game.
            if (soldierMove != null)
            {
                soldierMove.DoNotTakeNextTouch();
            }
            PauseGame.Unpause();
	   break;
		case InGameButtonState.PauseMenu:
            pauseMenu.GetComponent<InGameMenuNew>().HideAllElements(true);
            if (soldierMove != null)
            {
                soldierMove.DoNotTakeNextTouch();
            }
            PauseGame.Unpause();
            break;
        case InGameButtonState.ZombiePauseMenu:
            transform.Find("ZombiPauseMenu").GetComponent<ZombiePauseMenuNew>().HideAllElements(true);
            if (soldierMove != null)
            {
                soldierMove.DoNotTakeNextTouch();
            }
            PauseGame.Unpause();
            break;
		default: break;
		}
		
		switch(newState)
		{
		case InGameButtonState.ShowNothing: break;
		case InGameButtonState.ButtonsOnly: ShowAllButtons(true);  break;
		// Each menu state shows its elements with animation and pauses the game; ButtonsOnly shows
		// the bar without pausing.
		case InGameButtonState.MapMenu: mapMenu.GetComponent<InGameMapMenu>().ShowAllElements(true); PauseGame.Pause(); break;
		case InGameButtonState.PauseMenu: pauseMenu.GetComponent<InGameMenuNew>().ShowAllElements(true); PauseGame.Pause(); break;
        case InGameButtonState.ZombiePauseMenu: 
            transform.Find("ZombiPauseMenu").GetComponent<ZombiePauseMenuNew>().ShowAllElements(true);
            PauseGame.Pause(); break;
		default: break;
		}
		
        // The music ducks while a menu pauses the game.
        if (levelMusic != null)
        {
            // The music follows the pause state left after both phases. A switch from map to pause
            // menu unpauses and then pauses again, and still ends with the menu music active.
            if (PauseGame.IsPaused())
            {
                levelMusic.ActivateMenu();
            }
            else
            {
                levelMusic.DeactivateMenu();
            }
        }
		currentState = newState;
	}
	
	 /// <summary>
	 /// Waits out the delay by polling real time each frame, so it works while the game is paused.
	 /// Then it slides the button to dest in local space over 0.1 seconds, also ignoring time
	 /// scale.
	 /// </summary>
	 System.Collections.IEnumerator ButtonHideTween(GameObject button, Vector3 orgPos, Vector3 dest, float delay)
	 {
		 float endTime = Time.realtimeSinceStartup + delay;
		 while(Time.realtimeSinceStartup < endTime)
		 {
			yield return 0;
		 }
		 iTween.MoveTo(button, iTween.Hash("position", dest, "time", 0.1f, "ignoretimescale", true, "islocal", true, "easetype", "linear"));
	 }
	 
	 /// <summary>
	 /// Snaps the button to dest first, so the slide always starts from there. After the delay it
	 /// slides back to orgPos over 0.1 seconds in local space.
	 /// </summary>
	 System.Collections.IEnumerator ButtonShowTween(GameObject button, Vector3 orgPos, Vector3 dest, float delay)
	 {
		 button.transform.localPosition = dest;
		 yield return new WaitForSeconds(delay);
		 iTween.MoveTo(button, iTween.Hash("position", orgPos, "time", 0.1f, "ignoretimescale", true, "islocal", true, "easetype", "linear"));
	 }
	 
	 /// <summary>
	 /// Same as ButtonShowTween plus a small pop. Scale is forced to 0.45; 0.05 seconds after the
	 /// slide starts it grows toward 0.495 (0.45 × 1.1), and 0.1 seconds later it heads back to
	 /// 0.45. Both scale moves are 0.3-second easeOutExpo tweens.
	 /// </summary>
	 IEnumerator ButtonShowTweenScale(GameObject button, Vector3 orgPos, Vector3 dest, float delay)
	 {		
		 button.transform.localPosition = dest;
		 button.transform.localScale = new Vector3(0.45f,0.45f,0.45f);
		 Vector3 localScale = button.transform.localScale;

		 yield return new WaitForSeconds(delay);
		 iTween.MoveTo(button, iTween.Hash("position", orgPos, "time", 0.1f, "ignoretimescale", true, "islocal", true, "easetype", "linear"));		 
		 Vector3 newScale = localScale * 1.1f;
		
		 float delayScale = 0.1f;
         yield return new WaitForSeconds(0.05f);        
		 iTween.ScaleTo(button, iTween.Hash("scale", newScale, "easeType", "easeOutExpo", "time", 0.3f));
		 yield return new WaitForSeconds(delayScale);
		 iTween.ScaleTo(button, iTween.Hash("scale", localScale, "easeType", "easeOutExpo", "time", 0.3f));
	 }

    /// <summary>
    /// Hides in one of two ways. Animated slides each element sideways to its stored hide position;
    /// instant shifts world positions down by hidePos. The timer is hidden the same way at the end.
    /// </summary>
    void HideAllButtons(bool useAnimation)
    {
       
		if(useAnimation)
		{
             
			float delta = 0.0f;
			
            StartCoroutine(ButtonHideTween(commandPointsArea.gameObject, cpAreaButtonPosOrg, cpAreaButtonPosHide, delta));
            // Zombie missions hide only the zombie pause button; other missions hide the HQ and
            // map buttons.
            if(MenuProperties.nextMissionIsZombie)
            {
                StartCoroutine(ButtonHideTween(zombiePauseButton.gameObject, zombiePauseButtonPosOrg, zombiePauseButtonPosHide, delta));
            }
            else
            {
                StartCoroutine(ButtonHideTween(hqButton.gameObject, hqButtonPosOrg, hqButtonPosHide, delta));
                StartCoroutine(ButtonHideTween(mapButton.gameObject, mapButtonPosOrg, mapButtonPosHide, delta));
            }

			StartCoroutine(ButtonHideTween(grenadeButton.gameObject, grenadeButtonPosOrg, grenadeButtonPosHide, 0.0f));
			StartCoroutine(ButtonHideTween(bazookaButton.gameObject, bazookaButtonPosOrg, bazookaButtonPosHide, 0.0f));
			StartCoroutine(ButtonHideTween(airstrikeButton.gameObject, airstrikeButtonPosOrg, airstrikeButtonPosHide, 0.0f));
			
            // The tutorial box and hand move by hidePos in world space over buttonHideTime, and
            // the hand's animation is paused.
            if(isTutorial)
            {
                iTween.MoveTo(tutorialTextBox.gameObject, iTween.Hash("position", tutorialTextBox.position + hidePos, "time", InGameButtonsNew.buttonHideTime, "ignoretimescale", true));

                GameObject tutorialHand = GameObject.FindGameObjectWithTag("TutorialHand"); 
                if(tutorialHand != null)
                {
                    tutorialHand.GetComponent<TutorialHand>().Pause();
                    iTween.MoveTo(tutorialHand, iTween.Hash("position", tutorialHand.transform.position + hidePos, "time", InGameButtonsNew.buttonHideTime, "ignoretimescale", true));
                }
            }
		}
		else
		{
            // The instant path is relative (+=), so each call moves elements another 250 units
            // down; Start calls it once.
            if (MenuProperties.nextMissionIsZombie)
            {
                zombiePauseButton.position += hidePos;
            }
            else
            {
                hqButton.position += hidePos;
                mapButton.position += hidePos;
            }

            grenadeButton.position += hidePos;
            bazookaButton.position += hidePos;
            airstrikeButton.position += hidePos;
            commandPointsArea.position += hidePos;
        	if(isTutorial)
            {
                tutorialTextBox.position += hidePos;
                GameObject tutorialHand = GameObject.FindGameObjectWithTag("TutorialHand"); 
                if(tutorialHand != null)
                {
                    tutorialHand.GetComponent<TutorialHand>().Pause();
                    tutorialHand.transform.position += hidePos;
                }
            }
		}

        HideMissionTimer(useAnimation);
    }
	
	/// <summary>
	/// Mirrors HideAllButtons. The animated path starts every element at its hide position, slides
	/// it to its original spot, and staggers the weapon buttons.
	/// </summary>
	void ShowAllButtons(bool useAnimation)
	{
        if (useAnimation)
		{
			// Delays: command points, HQ and map start at 0, then grenade at 0.05, bazooka at 0.10
			// and airstrike at 0.15. In zombie missions the HQ/map step is skipped, so the weapon
			// delays become 0, 0.05 and 0.10.
			float delta = 0.0f;
			
            // The command points area slides back without the scale pop the other buttons get.
            StartCoroutine(ButtonShowTween(commandPointsArea.gameObject, cpAreaButtonPosOrg, cpAreaButtonPosHide, delta));
            if (MenuProperties.nextMissionIsZombie)
            {
                StartCoroutine(ButtonShowTweenScale(zombiePauseButton.gameObject, zombiePauseButtonPosOrg, zombiePauseButtonPosHide, delta));
            }
            else
            {
                StartCoroutine(ButtonShowTweenScale(hqButton.gameObject, hqButtonPosOrg, hqButtonPosHide, delta));
                StartCoroutine(ButtonShowTweenScale(mapButton.gameObject, mapButtonPosOrg, mapButtonPosHide, delta));
                delta += 0.05f;
            }
			StartCoroutine(ButtonShowTweenScale(grenadeButton.gameObject, grenadeButtonPosOrg, grenadeButtonPosHide, delta));
			delta += 0.05f;
			StartCoroutine(ButtonShowTweenScale(bazookaButton.gameObject, bazookaButtonPosOrg, bazookaButtonPosHide, delta));
			delta += 0.05f;
			StartCoroutine(ButtonShowTweenScale(airstrikeButton.gameObject, airstrikeButtonPosOrg, airstrikeButtonPosHide, delta));
			delta += 0.05f;
			
            // Subtracting hidePos undoes the tutorial offsets added by HideAllButtons, and the
            // hand's animation resumes.
            if (isTutorial)
            {
                iTween.MoveTo(tutorialTextBox.gameObject, iTween.Hash("position", tutorialTextBox.position - hidePos, "time", InGameButtonsNew.buttonHideTime, "ignoretimescale", true));
                GameObject tutorialHand = GameObject.FindGameObjectWithTag("TutorialHand");
                if (tutorialHand != null)
                {
                    tutorialHand.GetComponent<TutorialHand>().Unpause();
                    iTween.MoveTo(tutorialHand, iTween.Hash("position", tutorialHand.transform.position - hidePos, "time", InGameButtonsNew.buttonHideTime, "ignoretimescale", true));
                }
            }
		}
		else
		{
            if (MenuProperties.nextMissionIsZombie)
            {
                zombiePauseButton.position = zombiePauseButtonPosHide;
            }
            else
            {
                hqButton.position = hqButtonPosHide;
                mapButton.position = mapButtonPosHide;
            }

            grenadeButton.position = grenadeButtonPosHide;
            bazookaButton.position = bazookaButtonPosHide;
            airstrikeButton.position = airstrikeButtonPosHide;
            commandPointsArea.position = cpAreaButtonPosHide;
            
            if (isTutorial)
            {
                tutorialTextBox.position -= hidePos;
                GameObject tutorialHand = GameObject.FindGameObjectWithTag("TutorialHand");
                if (tutorialHand != null)
                {
                    tutorialHand.GetComponent<TutorialHand>().Unpause();
                    tutorialHand.transform.position -= hidePos;
                }
            }
		}
        
        // The timer animates back only if it has been shown before; see ShowMissionTimer.
        ShowMissionTimer(useAnimation);        
	}

	/// <summary>
	/// Opens the map only from the button bar. The debounce stamp stops Update's Tab handler from
	/// toggling it again straight away.
	/// </summary>
	public void MapButtonClicked()
	{
		if(currentState == InGameButtonState.ButtonsOnly)
        {
            _currentDelay = Time.realtimeSinceStartup + _delay;
            // During the boot camp map task, the map menu's back animation is started before the
            // menu opens.
            if(isTutorial && GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().GetTutorialTask() == BootCamp.TutorialTasks.Map)
            { 
                transform.GetComponentInChildren<InGameMapMenu>().StartBackAnimation();
            }
            ChangeStateTo(InGameButtonState.MapMenu);
        }
	}

    /// <summary>
    /// Opens the HQ pause menu only from the button bar, with the same debounce. During the boot
    /// camp buy-bazookas task it starts the bazooka animation, and it clears any HQ reminder
    /// highlight before switching state.
    /// </summary>
    public void HqButtonClicked()
    {
        if (currentState == InGameButtonState.ButtonsOnly)
        {
            _currentDelay = Time.realtimeSinceStartup + _delay;
            if(isTutorial && GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().GetTutorialTask() == BootCamp.TutorialTasks.BuyBazookas)
            {
                transform.GetComponentInChildren<InGameMenuNew>().StartBazookaAnimation();
            }
            if (gameObject.GetComponentInChildren<HQReminder>())
            {
                gameObject.GetComponentInChildren<HQReminder>().CheckAndDestroyHightlight();
            }
            ChangeStateTo(InGameButtonState.PauseMenu);
        }
    }

    public void ZombiePauseButtonClicked()
    {
        // Unlike the HQ and map handlers, this does not stamp the debounce; the transitioning
        // adapter is enabled after the menu is shown.
        if (currentState == InGameButtonState.ButtonsOnly)
        {
            ChangeStateTo(InGameButtonState.ZombiePauseMenu);
            transform.Find("ZombiPauseMenu").GetComponent<TransitioningMenuAdapter>().enabled = true;
        }
    }

    /// <summary>
    /// Each weapon button writes its ammunition type into soldierShoot and moves the selection
    /// glow. Ammo is not checked here, so Update's hotkeys check the cached count before calling.
    /// </summary>
    public void GranadeButtonClicked()
	{
		soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
		SelectSpecialWeapon(Ammunition.AmmunitionType.Grenade);
	}
	
	public void BazookaButtonClicked()
	{
		soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
		SelectSpecialWeapon(Ammunition.AmmunitionType.Bazooka);
	}
	
	public void AirStrikeButtonClicked()
	{
		soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
		SelectSpecialWeapon(Ammunition.AmmunitionType.AirStrike);
	}
	
	/// <summary>
	/// Clears all three glows, then lights the one for type; any other ammunition type leaves all
	/// glows off.
	/// </summary>
	public void SelectSpecialWeapon(Ammunition.AmmunitionType type)
	{
		grenadeGlow.gameObject.SetActive(false);
		bazookaGlow.gameObject.SetActive(false);
		airstrikeGlow.gameObject.SetActive(false);
		
		switch(type)
		{
		case Ammunition.AmmunitionType.Grenade:
			grenadeGlow.gameObject.SetActive(true);
			break;
		case Ammunition.AmmunitionType.Bazooka:
			bazookaGlow.gameObject.SetActive(true);
			break;
		case Ammunition.AmmunitionType.AirStrike:
			airstrikeGlow.gameObject.SetActive(true);
			break;
		}
	}

    /// <summary>
    /// Publishes screen rectangles to GameSettings. Normal missions get map and HQ zones; in zombie
    /// missions the zombie pause button serves as the HQ zone. One further zone spans the weapon
    /// buttons.
    /// </summary>
    void SetButtonDeadZones()
    {
        if (!MenuProperties.nextMissionIsZombie)
        {
            GameSettings.SetMapButtonCancelZone(CalculateDeadZone(mapButton));
            GameSettings.SetHQButtonCancelZone(CalculateHqDeadZone(hqButton));
        }
        else
        {
            GameSettings.SetHQButtonCancelZone(CalculateHqDeadZone(zombiePauseButton));
        }
        GameSettings.SetSpecialWeaponCancel(CalculateSpecialWeaponCancelZone(grenadeButton, airstrikeButton));
    }

    /// <summary>
    /// Measures the button's corners in screen pixels and returns a size-only rect at the screen
    /// origin, padded by the button's scale plus 0.215. A button 100 by 80 pixels at scale 1 gives
    /// a zone of 121.5 by 97.2 pixels.
    /// </summary>
    Rect CalculateDeadZone(Transform buttonTransform)
    {
        Vector3 topLeft = buttonTransform.GetComponent<UIActionBtn>().TopLeft;
        // The corners are transformed through this HUD's transform, not the button's own, before
        // being projected with the button's render camera.
        Vector3 pointTopLeft = buttonTransform.GetComponent<UIActionBtn>().renderCamera.WorldToScreenPoint(transform.TransformPoint(topLeft));
        Vector2 topLeftToScreen = new Vector2(pointTopLeft.x, pointTopLeft.y);

        Vector3 bottomRight = buttonTransform.GetComponent<UIActionBtn>().BottomRight;
        Vector3 pointBottomRight = buttonTransform.GetComponent<UIActionBtn>().renderCamera.WorldToScreenPoint(transform.TransformPoint(bottomRight));
        Vector2 bottomRightToScreen = new Vector2(pointBottomRight.x, pointBottomRight.y);

        Rect zone = new Rect(0f,
                            0f,
                            (buttonTransform.localScale.x + 0.215f) * Mathf.Abs(bottomRightToScreen.x - topLeftToScreen.x),
                            (buttonTransform.localScale.y + 0.215f) * Mathf.Abs(bottomRightToScreen.y - topLeftToScreen.y));
        return zone;
    }

    /// <summary>
    /// Moves the zone to the top of the screen. On a 768-pixel-high screen, a zone 97.2 high gets y
    /// = 670.8, so it covers the top-left corner, since Unity screen coordinates start at the
    /// bottom-left.
    /// </summary>
    Rect CalculateHqDeadZone(Transform buttonTransform)
    {
        Rect hqZone = CalculateDeadZone(buttonTransform);
        hqZone.y = Screen.height - hqZone.height;
        return hqZone;
    }

    /// <summary>
    /// Spans from the grenade button's top-left corner to the airstrike button's bottom-right,
    /// using each button's own transform. The result is then grown 30 pixels downward and 60 pixels
    /// wider.
    /// </summary>
    Rect CalculateSpecialWeaponCancelZone(Transform grenadebutton, Transform airstrikebutton)
    {
        Vector3 topLeft = grenadebutton.GetComponent<UIActionBtn>().TopLeft;
        Vector3 pointTopLeft = grenadebutton.GetComponent<UIActionBtn>().renderCamera.WorldToScreenPoint(grenadebutton.TransformPoint(topLeft));
        Vector2 topLeftToScreen = new Vector2(pointTopLeft.x, pointTopLeft.y);

        Vector3 bottomRight = airstrikebutton.GetComponent<UIActionBtn>().BottomRight;
        Vector3 pointBottomRight = airstrikebutton.GetComponent<UIActionBtn>().renderCamera.WorldToScreenPoint(airstrikebutton.TransformPoint(bottomRight));
        Vector2 bottomRightToScreen = new Vector2(pointBottomRight.x, pointBottomRight.y);
        // Example: a top-left at (800, 200) and a bottom-right at (1000, 60) give a rect at (800,
        // 30) sized 260 by 170.
        Rect result = new Rect(topLeftToScreen.x, bottomRightToScreen.y - 30f, Mathf.Abs(topLeftToScreen.x - bottomRightToScreen.x) + 60f, Mathf.Abs(topLeftToScreen.y - bottomRightToScreen.y) + 30f);
        return result;
    }

    /// <summary>
    /// Clamps only the upper end: 150 becomes 99, while zero and negative counts pass through
    /// unchanged.
    /// </summary>
    int LimitAmmo(int ammoCount)
    {
        if (ammoCount > MAX_SHOWN_AMMO)
        {
            return MAX_SHOWN_AMMO;
        }
        else
        {
            return ammoCount;
        }
    }

    /// <summary>
    /// Disables the button through its control state, blanks the label with a single space, and
    /// hides the count square and every hotkey icon.
    /// </summary>
    void DisableGrenadeIcon()
    {
        SetButtonToDisableState(grenadeButton);
        grenadeAmmoText.Text = " ";
        grenadeAmmoSquare.renderer.enabled = false;
        grenadeGamepadHK.enabled = false;
        grenadeKeyboardHK.enabled = false;
        grenadeKeyboardHKText.enabled = false;
    }

    /// <summary>
    /// Shows the clamped count and only the hotkey set matching the current input mode; Update
    /// swaps sets later if the mode changes.
    /// </summary>
    void EnableGrenadeIcon()
    {
        SetButtonToNormalState(grenadeButton);
        grenadeAmmoText.Text = LimitAmmo(grenadeammoAmount).ToString();
        grenadeAmmoSquare.renderer.enabled = true;
        if (MenuProperties.isUsingGamepad)
        {
            grenadeGamepadHK.enabled = true;
        }
        else
        {
            grenadeKeyboardHK.enabled = true;
            grenadeKeyboardHKText.enabled = true;
        }
    }

    void DisableBazookaIcon()
    {
        SetButtonToDisableState(bazookaButton);
        bazookaAmmoText.Text = " ";
        bazookaAmmoSquare.renderer.enabled = false;
        bazookaGamepadHK.enabled = false;
        bazookaKeyboardHK.enabled = false;
        bazookaKeyboardHKText.enabled = false;
    }

    void EnableBazookaIcon()
    {
        SetButtonToNormalState(bazookaButton);
        bazookaAmmoText.Text = LimitAmmo(bazookaammoAmount).ToString();
        bazookaAmmoSquare.renderer.enabled = true;
        if (MenuProperties.isUsingGamepad)
        {
            bazookaGamepadHK.enabled = true;
        }
        else
        {
            bazookaKeyboardHK.enabled = true;
            bazookaKeyboardHKText.enabled = true;
        }
    }

    void DisableAirStrikeIcon()
    {
        SetButtonToDisableState(airstrikeButton);
        airstrikeAmmoText.Text = " ";
        airstrikeAmmoSquare.renderer.enabled = false;
        airstrikeGamepadHK.enabled = false;
        airstrikeKeyboardHK.enabled = false;
        airstrikeKeyboardHKText.enabled = false;
    }

    void EnableAirStrikeIcon()
    {
        SetButtonToNormalState(airstrikeButton);
        airstrikeAmmoText.Text = LimitAmmo(airstrikeammoAmount).ToString();
        airstrikeAmmoSquare.renderer.enabled = true;
        if (MenuProperties.isUsingGamepad)
        {
            airstrikeGamepadHK.enabled = true;
        }
        else
        {
            airstrikeKeyboardHK.enabled = true;
            airstrikeKeyboardHKText.enabled = true;
        }
    }

    /// <summary>
    /// The two state helpers change only UIActionBtn's control state; color is set separately by
    /// the color helpers below.
    /// </summary>
    void SetButtonToDisableState(Transform buttonToSet)
    {
        UIActionBtn temp = buttonToSet.GetComponent<UIActionBtn>();
        temp.SetControlState(UIActionBtn.CONTROL_STATE.DISABLED);
    }

    void SetButtonToNormalState(Transform buttonToSet)
    {
        UIActionBtn temp = buttonToSet.GetComponent<UIActionBtn>();
        temp.SetControlState(UIActionBtn.CONTROL_STATE.NORMAL);
    }

    /// <summary>
    /// SetButtonColorToGrey uses the inspector color buttonDisableColor, while
    /// SetButtonColorToNormal sets Color.gray.
    /// </summary>
    void SetButtonColorToGrey(Transform buttonToSet)
    {
        UIActionBtn temp = buttonToSet.GetComponent<UIActionBtn>();
        temp.SetColor(buttonDisableColor);
    }

    void SetButtonColorToNormal(Transform buttonToSet)
    {
        UIActionBtn temp = buttonToSet.GetComponent<UIActionBtn>();
        temp.SetColor(Color.gray);
    }

    /// <summary>
    /// Shrinks the markers to near-zero scale without deactivating them, so they stay active but
    /// practically invisible; ShowMapMarkers restores unit scale.
    /// </summary>
    public void HideMapMarkers()
    {
        markersParent.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
    }

    public void ShowMapMarkers()
    {        
        markersParent.localScale = Vector3.one;
    }

    /// <summary>
    /// Animated showing waits for hasTimerBeenShown, so the timer stays hidden until
    /// UpdateMissionTimerTime first reports a time under the show limit. The instant path always
    /// snaps to the show position.
    /// </summary>
    private void ShowMissionTimer(bool useAnimation)
    {
        if (useAnimation)
        {
            if (hasTimerBeenShown)
            {
                iTween.MoveTo(timerClock.gameObject, iTween.Hash("position", timerClockShowPosition, "time", buttonHideTime, "ignoretimescale", true));
                iTween.MoveTo(timerGlow.gameObject, iTween.Hash("position", timerGlowShowPosition, "time", buttonHideTime, "ignoretimescale", true));
            }
        }
        else
        {
            timerClock.position = timerClockShowPosition;
            timerGlow.position = timerGlowShowPosition; 
        }
    }

    /// <summary>
    /// Returns at once in zombie missions, where Start never captured the timer positions.
    /// </summary>
    public void HideMissionTimer(bool useAnimation)
    {
        if (MenuProperties.nextMissionIsZombie)
        {
            return;
        }
        if (useAnimation)
        {
            if (hasTimerBeenShown)
            {
                iTween.MoveTo(timerClock.gameObject, iTween.Hash("position", timerClockHidePosition, "time", buttonHideTime, "ignoretimescale", true));
                iTween.MoveTo(timerGlow.gameObject, iTween.Hash("position", timerGlowHidePosition, "time", buttonHideTime, "ignoretimescale", true));
            }
        }
        else
        {
            timerClock.position = timerClockHidePosition;
            timerGlow.position = timerGlowHidePosition;
        }
    }

    /// <summary>
    /// Replaces the show positions with the hide positions, so later show calls keep the timer
    /// off-screen; nothing in this class restores the old show positions.
    /// </summary>
    public void SetMissionTimerToPermanentHidden()
    {
        timerClockShowPosition = timerClockHidePosition;
        timerGlowShowPosition = timerGlowHidePosition;
    }

    /// <summary>
    /// Takes the remaining time in whole seconds. Repeated values are ignored, and values at or
    /// above GameSettings.LimitToShowMissionTimer update only the cached value, leaving the display
    /// untouched.
    /// </summary>
    public void UpdateMissionTimerTime(int newTime)
    {
        if (newTime == missionTimeAmount)
        {
            return;
        }

        missionTimeAmount = newTime;

        if (newTime < GameSettings.LimitToShowMissionTimer)
        {
            // For 125 seconds the text reads "2:" and "05": 125 / 60 = 2, 125 % 60 = 5, and values
            // under 10 get a leading zero.
            timerClockMinutesText.Text = (newTime / 60).ToString() + ":";

            if (newTime % 60 < 10)
            {
                timerClockSecondsText.Text = "0" + (newTime % 60).ToString();
            }
            else
            {
                timerClockSecondsText.Text = (newTime % 60).ToString();
            }

            // Punches the clock at each whole minute above zero, e.g. at 120 and 60 but not at 0.
            if (newTime % 60 == 0 && newTime / 60 > 0)
            {
                iTween.PunchScale(timerClock.gameObject, new Vector3(1.7f, 1.7f, 1.7f), 1.2f);
            }

            // Holds for the final 0 to 29 seconds. Each new second beeps at the effects volume,
            // triggers the music action, pops the glow down from scale 4.5 and flashes both texts
            // from red.
            if (newTime / 60 < 1 && newTime % 60 < 30)
            {
                if(levelMusic != null)
                {
                    levelMusic.TriggerAction();
                }
                AudioSource.PlayClipAtPoint(timerBeep, Vector3.zero, GameSettings.audioEffectVolume);
                iTween.ScaleFrom(timerGlow.gameObject, iTween.Hash("scale", new Vector3(4.5f, 4.5f, 4.5f), "time", 0.9f, "easetype", "easeInOutQuad", "ignoretimescale", true));

                FadeText.Do(timerClockSecondsText, EZAnimation.ANIM_MODE.By, Color.red, Color.white, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.CircularInOut), 0.9f, 0.0f, null, null);
                FadeText.Do(timerClockMinutesText, EZAnimation.ANIM_MODE.By, Color.red, Color.white, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.CircularInOut), 0.9f, 0.0f, null, null);
            }

            // The flag is set before ShowMissionTimer(true) because that method animates only once
            // the flag is true. It is set only while the button bar is showing, so a timer that
            // crosses the limit during a menu appears on the first update after the menu closes.
            if (!hasTimerBeenShown && currentState == InGameButtonState.ButtonsOnly)
            {
                hasTimerBeenShown = true;
                ShowMissionTimer(true);
            }

            if (newTime < GameSettings.LimitToAnimateMissionTimer && !hasTimerAnimateStarted)
            {
                hasTimerAnimateStarted = true;
            }

            // At zero, the map markers are shrunk away through HideMapMarkers.
            if (newTime == 0)
            {
                HideMapMarkers();
            }
        }
    }

    public InGameButtonState GetCurrentState()
    {
        return currentState;
    }

    /// <summary>
    /// Returns the same offset that the instant hide and the tutorial moves use.
    /// </summary>
    public Vector3 GetHidePos()
    {
        return hidePos;
    }

    /// <summary>
    /// Marks the level as a tutorial and stores the text box that showing and hiding move along
    /// with the buttons; it affects only show and hide calls made after it.
    /// </summary>
    public void SetTutorialTextBox(Transform tutorialTextBox)
    {
        isTutorial = true;
        this.tutorialTextBox = tutorialTextBox;
    }

    Rect cancelzone;
    Rect cancelzone1;
    Rect cancelzone2;
    /// <summary>
    /// Assigned in Start from the Features object; while null, ChangeStateTo skips its
    /// DoNotTakeNextTouch calls.
    /// </summary>
    private SoldierMove soldierMove;
}
