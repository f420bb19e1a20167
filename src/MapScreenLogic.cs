/*
 * Drives the campaign map screen: it picks the mission to show from the shared MenuProperties
 * state, fills the info panel with localized titles, briefings and objectives, and lets the player
 * choose a difficulty and move on. Update loads the screen on its first frame, keeps the selected
 * difficulty button lit and runs the info window alpha fades, while ShowObjects and HideObjects
 * tween the whole screen in from and out to hidePosition. The map slider reports page changes
 * through SlideChanged, which maps a world index to a mission and calls SetCurrentMission, which
 * in turn runs ChangeLevel and CheckZombieUI. Nonzero multiples of 8 are zombie missions, whose
 * side panel opens by collected stars or owned unlock items.
 */
using UnityEngine;
using System.Collections;

public class MapScreenLogic : MonoBehaviour
{
	
	public GameObject topBar;
	public Transform missionName;
	public Transform infoWindow;
	public Transform blackBackgroundForInfoWindow;
	public Transform primaryObjectivesList;
	public Transform secondaryObjectivesList;
	public Transform bonusObjectivesText;
	public GameObject mapSlide;
	public SpriteText missionObjectiveTitle;
	public Transform missionObjectiveText;
	public Transform missionDescriptionText;
	
	public GameObject[] pageIndicator;
	public SpriteText worldName;
	
	public Transform ZombieMissionName;
	public Transform ZombieMissionDesc;
	public SpriteText ZombieHiscore;
	
	public GameObject ZombieOpen;
	public GameObject ZombieClosed;
	public GameObject  DefaultSide;
	
	public GameObject DifficultySection;
	public GameObject NonLockedSection;
	
	public Camera camera3D;

	public Transform activeParticle;
	

	
	//UI
	public UIButton[] difficultyButtons = null;
 
	/// <summary>
	/// Global mission index: 0 is the tutorial, nonzero multiples of 8 are zombie missions, and all
	/// others are regular missions whose number within their world is index % 8.
	/// </summary>
	private int currentMission;
	/// <summary>
	/// True only from OnInfoWindowOpen until the next hide; while true, SetCurrentMission is
	/// ignored and B or a background click closes the window.
	/// </summary>
	private bool isInfoWindowOpen = false;
	private Vector3 infoWindowPos;
	private Vector3 infoWindowHiddenPos;
	private Vector3 blackPlanePos;
	private int currentWorld = 0;
	/// <summary>
	/// Off-screen position of the whole screen; ShowObjects moves back to x and y zero while
	/// keeping this z.
	/// </summary>
	private Vector3 hidePosition = new Vector3 (0, 270, 200);
	
	/// <summary>
	/// Index 0 to 4 into difficultyButtons, stored as stars minus one when the player moves on.
	/// </summary>
	private int selectedDifficultyLevel = 0;
	
	private TopBarLogic topBarLogic;
	private MapSlider mapSlider;
	
	/// <summary>
	/// Set by the first SetCurrentMission; OpenInfo and ForwardButton do nothing until then.
	/// </summary>
	private bool isLevelSelected = false;
	/// <summary>
	/// Blocks repeated ForwardButton presses until ShowObjects clears it.
	/// </summary>
	private bool isForwardPressed = false;
	
	private bool isLoaded = false;
	
	
	private float hideDuration = 0.3f;
	private float showDuration = 0.3f;
	
	
	//Unlocking particle
	public Transform LevelUnlockParticle;
	public Transform ZombieUnlockParticle;
	public Transform ZombieSmokeParticle;
	
	public AudioSource levelOpenSound;
	public AudioSource zombieOpenSound;
	
	/// <summary>
	/// Makes the first SlideChanged call refresh the page even when the slide index did not change.
	/// </summary>
	private bool firstTimePageIndicator = true;
	
	/// <summary>
	/// Filled once in Load from the info window's children and faded together by
	/// infoWindowSetAlpha, so that method must not run before Load.
	/// </summary>
	private MeshRenderer[] meshRenderers = null;
	private UIActionBtn[] buttons = null;
	private SpriteText[] texts = null;
	private bool fadeAway = false;
	private bool fadeIn = false;
	/// <summary>
	/// Opaque background colour read once in Load; the show and hide tweens fade between it and its
	/// fully transparent copy.
	/// </summary>
	private Color infoBGPlaneColor;
	
	/// <summary>
	/// Zero means not yet captured; ShowObjects records the side panel's local rest position on its
	/// first run.
	/// </summary>
	private Vector3 orginalSlidePos = Vector3.zero;
	
	/// <summary>
	/// Escape is ignored until realtime passes this value, set half a second ahead whenever the
	/// screen is shown or left for the squad screen.
	/// </summary>
	private float _currentDelay = 0;
	private float _delay = 0.5f;
	
	/// <summary>
	/// Set while a show or hide tween of the info window runs, so OpenInfo cannot start a second
	/// one.
	/// </summary>
	private bool animatingInfoWindow = false;
	
	/// <summary>
	/// Runs from the first Update rather than Start and reads the mission from
	/// MenuProperties.nextLevel. The info window is switched on only long enough to collect its
	/// renderers, buttons and texts, because GetComponentsInChildren skips inactive children by
	/// default, and is then switched off again.
	/// </summary>
	private void Load() 
	{
		isLoaded = true;
		
		currentMission = MenuProperties.nextLevel;
		MenuProperties.isNextMissionTutorial = false;
		
		SetCurrentMission(currentMission);
		SelectCorrectMapPageViaLevelNumber();
		selectedDifficultyLevel = MenuProperties.lastDifficultSelection;
		
		mapSlider.ShowCurrentSlide();
		infoWindow.gameObject.SetActiveRecursively(true);
		
		meshRenderers = infoWindow.gameObject.GetComponentsInChildren<MeshRenderer>();
		buttons = infoWindow.gameObject.GetComponentsInChildren<UIActionBtn>();
		texts = infoWindow.gameObject.GetComponentsInChildren<SpriteText>();
		infoBGPlaneColor = blackBackgroundForInfoWindow.transform.renderer.material.color;
		
		infoWindow.gameObject.SetActiveRecursively(false);
		
		//Bullet count
		SpriteText bullets = ZombieClosed.transform.FindChild("Locked/Medals").GetComponent<SpriteText>();
		ShopItem.ShopPrice price = ShopInventory.GetItem(ItemBase.ItemName.ZombieLevel1).GetPrice();
		bullets.Text = Functions.GetSpaceToCPAmount(price.cpPrice.ToString());
	}
	// Use this for initialization 
	void Start ()
	{
		// Caches the top bar and slider, records the shown positions of the info window and its
		// background plane, then parks the screen at hidePosition until ShowMap is called.
		topBarLogic = topBar.GetComponent<TopBarLogic>();
		mapSlider = mapSlide.GetComponent<MapSlider>();
		
		infoWindowPos = infoWindow.position;
		infoWindow.position = infoWindowPos;
		blackPlanePos = blackBackgroundForInfoWindow.position;
		
		SetToHidden();

		infoWindowHiddenPos = infoWindowPos;
		
		
		bonusObjectivesText.renderer.enabled = true;
		secondaryObjectivesList.renderer.enabled = true;
	}
	
	/// <summary>
	/// Adds addAmount to the alpha of every mesh material that has a _Color property and of every
	/// SpriteText collected by Load, clamping to 0..1. A call with -1 makes everything transparent;
	/// a 0.016 s frame in Update adds 0.064, so a full fade takes about a quarter second.
	/// </summary>
	private void infoWindowSetAlpha(float addAmount)
	{
		int i;
		
		for(i = 0; i < meshRenderers.Length; i++)
		{
			if(meshRenderers[i] != null && meshRenderers[i].material.HasProperty("_Color") )
			{
				Color c = meshRenderers[i].material.color;	
				c.a += addAmount;
				if(c.a < 0)
					c.a = 0;
				if(c.a > 1)
					c.a = 1;
				
		
				meshRenderers[i].material.color = c;
			}
		}
		
		
		for(i = 0; i < texts.Length; i++)
		{
			if(texts[i])
			{
				Color c = texts[i].color;	
				c.a += addAmount;
				if(c.a < 0)
					c.a = 0;
				if(c.a > 1)
					c.a = 1;
				
		
				texts[i].SetColor(c);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isLoaded == false)
		{
			Load();
		}
		
		// Only the selected index passes the check, so this reasserts ACTIVE on the chosen
		// difficulty button every frame; Difficulty1 to Difficulty5 only reset the other buttons
		// to NORMAL.
		for(int i = 0; i < 5; i++)
		{
			if(i != selectedDifficultyLevel) 
				continue;
			
			difficultyButtons[selectedDifficultyLevel].SetControlState (UIButton.CONTROL_STATE.ACTIVE);
			
		}
		
		// fadeAway stays set after a hide and fadeIn stays set until OnInfoWindowOpen;
		// ShowInfoWindow clears fadeAway so that the two flags do not cancel each other.
		if(fadeAway == true)
		{
			float time = 4 * Time.deltaTime;
			infoWindowSetAlpha(-time);
		}
		
		if(fadeIn == true)
		{
			float time = 4 * Time.deltaTime;
			infoWindowSetAlpha(time);
		}
		
		// Escape first closes an open popup found by its instance name; when there is none, it
		// acts as the top bar back button.
		if (Time.realtimeSinceStartup > _currentDelay)
		{
			
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				GameObject _popup = GameObject.Find("PopupNew(Clone)");
				if (_popup != null)
				{
					PopupController _popupInfo = _popup.GetComponent<PopupController>();
					_popupInfo.HideAllElements(false);
					_popupInfo.Remove();
				}
				else
				{
					topBarLogic.BackButton();
				}	
			}
		}
		
		// B while the window is open toggles it shut; OpenInfo clears the open flag at once, so
		// holding B does not repeat the toggle.
		if(isInfoWindowOpen == true)
		{
			if(Input.GetButton("B") == true)
			{
				OpenInfo();
			}
		}
		
	}
	
	/// <summary>
	/// Clicks on the darkened background close the info window but never open it.
	/// </summary>
	public void ClickBackround()
	{
		if(isInfoWindowOpen == true)
		{
			OpenInfo();	
		}
	}
	
	
	/// <summary>
	/// Tweens the window to infoWindowPos.y over 0.3 s, or 0.1 s when fast, fades its contents out
	/// through Update and fades the background plane from its stored colour to transparent.
	/// InfoWindowHiddenDone deactivates the window when the move ends.
	/// </summary>
	private void HideInfoWindow(bool fast)
	{
		animatingInfoWindow = true;
		float time = 0.3f;
		if(fast == true)
			time = 0.1f;
		
		Hashtable hash = new Hashtable();
		hash.Add("y",infoWindowPos.y);
		hash.Add("easeType", "linear");	
		hash.Add("time", time);
		
		hash.Add("oncomplete", "InfoWindowHiddenDone");
		hash.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(infoWindow.gameObject, hash);
		
		
		
		fadeAway = true;
		
		blackBackgroundForInfoWindow.position = blackPlanePos;
		
		Color color = infoBGPlaneColor;
		Color transparentColor = color;
		transparentColor.a = 0;	
		
		blackBackgroundForInfoWindow.transform.renderer.material.color = color;
		
		iTween.ColorTo(blackBackgroundForInfoWindow.gameObject, iTween.Hash("color", transparentColor, "time", time, "easeType", "linear"));
	}
	
	/// <summary>
	/// iTween oncomplete target of HideInfoWindow; OpenInfo can start a new animation only after
	/// this runs.
	/// </summary>
	public void InfoWindowHiddenDone()
	{
		infoWindow.gameObject.SetActiveRecursively(false);
		animatingInfoWindow = false;
	}
	
	/// <summary>
	/// Activates the window at half scale and zero alpha, scales it to full size over 0.3 s, or 0.2
	/// s when fast, regardless of Time.timeScale, and fades the background plane in while moving it
	/// in front of the map. The open flag is set only by OnInfoWindowOpen when the scale finishes.
	/// </summary>
	private void ShowInfoWindow(bool fast)
	{
		animatingInfoWindow = true;
		float time = 0.3f;
		if(fast == true)
			time = 0.2f;
		

		
		infoWindow.gameObject.SetActiveRecursively(true);
		
		float scale = 0.5f;
		infoWindow.localScale = new Vector3(scale, scale, 1);
		infoWindow.position = infoWindowPos;
		
		iTween.ScaleTo(infoWindow.gameObject, iTween.Hash("scale", Vector3.one, "easeType", "linear", 
			"time", time, "ignoretimescale", true, "oncomplete", "OnInfoWindowOpen", "oncompletetarget", this.transform.gameObject));
		
		fadeIn = true;
		fadeAway = false;
		
		infoWindowSetAlpha(-1);
						
		Color transparentColor = infoBGPlaneColor;
		transparentColor.a = 0;	
		blackBackgroundForInfoWindow.transform.renderer.material.color = transparentColor;
		
		iTween.ColorTo(blackBackgroundForInfoWindow.gameObject, iTween.Hash("color", infoBGPlaneColor, "time", time, "easeType", "linear"));
		blackBackgroundForInfoWindow.position = new Vector3(0, 0, 326.1f);
	}
	
	public void OnInfoWindowOpen()
	{
		isInfoWindowOpen = true;
		animatingInfoWindow = false;
		fadeIn = false;
	}
	
	/// <summary>
	/// Toggles the info window; requests made during a running animation are dropped rather than
	/// queued.
	/// </summary>
	public void OpenInfo()
	{
		//If no level selected it will not open (allso safeguard)
		if(isLevelSelected == false)
		{
			return;	
		}
		
		
		if(animatingInfoWindow == false)
		{
			if(isInfoWindowOpen == false)
			{
				ShowInfoWindow(false);
			}
			else
			{
				HideInfoWindow(false);
				isInfoWindowOpen = false;
			}
		}
	}
	
	
	/// <summary>
	/// Joins the localized primary objective texts, each followed by a newline, so three keys give
	/// three lines plus a trailing newline. It also writes the briefing into the zombie panel
	/// description.
	/// </summary>
	private void HandlePrimaryObjectives(int mission)
	{
		string text = string.Empty;
		
		string[] missiontext = PrimaryMissions.GetLevelPrimaryMissionTexts(mission);
		
		for(int i = 0; i < missiontext.Length; i++)
		{
			text += TextManager.GetText(missiontext[i]);
			text += "\n";
		}
		
		primaryObjectivesList.GetComponent<SpriteText>().Text = text;
		ZombieMissionDesc.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + mission + "_BRIEFING");
	}
	
	/// <summary>
	/// A mission whose only secondary mode is Normal hides the bonus heading and list and leaves
	/// the list text empty.
	/// </summary>
	private void HandleSecondaryObjectives(int mission)
	{
		string text = string.Empty;
		SecondaryMissions.SecondaryLevelEndModes[] level = SecondaryMissions.GetLevelSecondaryMissions(mission);
		
		if(level.Length == 1 && level[0] == SecondaryMissions.SecondaryLevelEndModes.Normal)
		{
			bonusObjectivesText.renderer.enabled = false;
			secondaryObjectivesList.renderer.enabled = false;
		}
		else
		{
			bonusObjectivesText.renderer.enabled = true;
			secondaryObjectivesList.renderer.enabled = true;
			
			string[] _text = SecondaryMissions.GetLevelSecondaryMissionTexts(mission);
		
			
			for(int i = 0; i < _text.Length; i++)
			{
				text += TextManager.GetText(_text[i]);
				text += "\n";
			}
		}
		
		secondaryObjectivesList.GetComponent<SpriteText>().Text = text;
	}
	
	/// <summary>
	/// Fills the panel for a mission index. Index 0 takes a tutorial path that sets
	/// MenuProperties.isNextMissionTutorial and hides secondary objectives and difficulty; any
	/// other index is written back to MenuProperties as the next level. It reads the currentMission
	/// field as well as its argument, so callers set the field first, as SetCurrentMission does.
	/// </summary>
	private void ChangeLevel(int level)
	{
		CheckZombieUI();
		
		if(level == 0) // tutorial
		{
			MenuProperties.isNextMissionTutorial = true;
			
			//title
			missionName.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
			
			//story info
			missionDescriptionText.GetComponent<SpriteText>().Text = TextManager.GetText("TUTORIAL").ToUpper();
			
			//mission objective
			missionObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
			missionDescriptionText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_BRIEFING").ToUpper();
			
			//primary
			primaryObjectivesList.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_SCREEN_TUTORIAL_COMPLETE").ToUpper();
			
			//no secondary
			bonusObjectivesText.renderer.enabled = false; 
			secondaryObjectivesList.renderer.enabled = false; 
			CheckZombieUI();
			
			DifficultySection.SetActiveRecursively(false);
			return;	
		}
		else
		{
			// Only regular missions turn the difficulty section on here; for a zombie mission it
			// is left as it was.
			if(currentMission % 8 != 0)
				DifficultySection.SetActiveRecursively(true);
		}
		
		//if not the tutorial
				
		MenuProperties.isNextMissionTutorial = false;
		MenuProperties.nextLevel = currentMission;
		MenuProperties.nextLevelStr = "Level" + currentMission;
		
		//title
		missionName.GetComponent<SpriteText>().Text = (currentMission % 8) + ". " + TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
		ZombieMissionName.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
		
		//mission objective
		missionObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
		missionDescriptionText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_BRIEFING").ToUpper();
		
		HandlePrimaryObjectives(level);
		HandleSecondaryObjectives(level);
		ZombieHiscore.Text = "" + Functions.GetSpaceToCPAmount(ZombieScore.GetHighScore().ToString());
	}
	
	/// <summary>
	/// Ignored while the info window is open, so the panel text does not change under it.
	/// </summary>
	public void SetCurrentMission(int mission)
	{
		if(isInfoWindowOpen == true)
		{
			return;
		}
		
		currentMission = mission;
		ChangeLevel(currentMission);
		
		ActivateButtons();
	}
	
	
	public int GetCurrentWorld()
	{
		return currentWorld;
	}
	
	public int GetCurrentMission()
	{
		return currentMission;
	}
	
	
	/// <summary>
	/// Moves on from the selected mission. The tutorial and zombie missions go straight to the
	/// loading state and keep the forward arrow's glow; other missions hide the map, open the squad
	/// screen and store the difficulty as a star count.
	/// </summary>
	public void ForwardButton()
	{
		
		if(currentMission != 0)
		{
			MenuProperties.lastDifficultSelection = selectedDifficultyLevel;
		}
		
		// isForwardPressed is set before the selection check, so even an ignored press blocks
		// later ones until ShowObjects runs.
		if(isForwardPressed == true)
		{
			return;
		}
		
		isForwardPressed = true;
		
		
		//If no level selected it will not open (allso safeguard)
		if(isLevelSelected == false)
		{
			return;	
		}
		
		
		//if tutorial selected start it and load it
		if(currentMission == 0)
		{
			MenuProperties.nextMissionIsZombie = false;
			MenuProperties.nextLevelStr = "boot_camp";
			PlayerPurchasedStuff.PutSpecialistToStorage();
			
			topBarLogic.SetState(TopBarLogic.TopBarState.Loading);
			
			Transform button = transform.FindChild("Side/NonLocked/ArrowForward");
			
			if(button != null)
			{
				if(button.GetComponent<ButtonAnimations>() != null)
				{
					button.GetComponent<ButtonAnimations>().DoNotDestroyBlueGlow();
				}
			}

			return;
		}
		
		//if zombie mission, go to loading
		if(currentMission % 8 == 0 && currentMission != 0)
		{
			MenuProperties.nextMissionIsZombie = true;
			PlayerPurchasedStuff.PutSpecialistToStorage();
			
			topBarLogic.SetState(TopBarLogic.TopBarState.Loading);
			
			Transform button = transform.FindChild("SideZombie/Open/ArrowForward");
			
			if(button != null)
			{
				if(button.GetComponent<ButtonAnimations>() != null)
				{
					button.GetComponent<ButtonAnimations>().DoNotDestroyBlueGlow();
				}
			}
			
			return;
		}
		
		//if mission among 1 through 32, go to weapon selection screen
		ResetToHiddenState();
		
		topBarLogic.SetState(TopBarLogic.TopBarState.SquadScreen);
		_currentDelay = Time.realtimeSinceStartup + _delay;
		MenuProperties.nextMissionIsZombie = false;
		
		if(currentMission != 0)
		{
			// Difficulty index 0..4 becomes 1..5 stars for the level.
			LevelStatics.SetLevelStars(selectedDifficultyLevel + 1);
			MenuProperties.lastDifficultSelection = selectedDifficultyLevel;
		}
	}
	
	/// <summary>
	/// Closes the info window quickly, snaps the side panel to its rest position and slides it 100
	/// units right while the whole screen moves to hidePosition after a 0.23 s delay. The zombie
	/// side parent gets the same target plus 200 on z.
	/// </summary>
	private void HideObjects()
	{
		if(isInfoWindowOpen == true)
		{
			HideInfoWindow(true);
			isInfoWindowOpen = false;
		}
		
		
		//Basic Side
		Vector3 _cuPos = orginalSlidePos;
		
		DefaultSide.transform.localPosition = _cuPos;
		_cuPos.x += 100;
		
		
		//Move window
		iTween.MoveTo(this.gameObject, iTween.Hash("position", hidePosition, "delay", 0.23f, "time", hideDuration, "easeType", iTween.EaseType.linear));
		
		//Move sides
		iTween.MoveTo(DefaultSide, iTween.Hash("position", _cuPos, "time", 0.2f, "easeType", "linear"));
		iTween.MoveTo(ZombieClosed.transform.parent.gameObject, iTween.Hash("position", _cuPos + new Vector3(0,0,200), "time", 0.2f, "easeType", iTween.EaseType.linear));	
	}
	
	/// <summary>
	/// Reverse of HideObjects: the side panel starts 100 units right of its rest position and
	/// slides back, starting 0.03 s after the screen move ends. With fast, the screen move takes
	/// zero time and the slide has no delay. On arrival DisableMainMenu turns off the main menu.
	/// </summary>
	private void ShowObjects(bool fast)
	{
		_currentDelay = Time.realtimeSinceStartup + _delay;
		infoWindow.position = infoWindowHiddenPos;
		
		
		if(orginalSlidePos == Vector3.zero)
		{
			orginalSlidePos = DefaultSide.transform.localPosition;
		}
		
		Vector3 _cuPos = orginalSlidePos;
		
		_cuPos.x += 100;
		DefaultSide.transform.localPosition = _cuPos;
		_cuPos.x -= 100;
		
		float showTime = showDuration;
		
		if(fast == true)
			showTime = 0f;

		
		//Move window
		Hashtable hash = iTween.Hash("position", new Vector3(0,0,hidePosition.z), "time", showTime, "easeType", iTween.EaseType.linear, "oncomplete", "DisableMainMenu", "oncompletetarget", this.gameObject);
		iTween.MoveTo(this.gameObject, hash);
		
		bool enabled = DefaultSide.active;
		
		float delay = showTime + 0.03f;
		
		if(fast == true)
			delay = 0;
		
		
		//Move sides
		iTween.MoveTo(DefaultSide, iTween.Hash("position", _cuPos, "time", 0.2f, "delay", delay, "easeType", iTween.EaseType.linear, "isLocal", true));
		
		iTween.MoveTo(ZombieClosed.transform.parent.gameObject, iTween.Hash("position", _cuPos + new Vector3(0,0,200), "time", 0.2f, "delay", delay, "easeType", iTween.EaseType.linear));
		
		
		Camera camMain = CameraSelector.GetPerspective();
		
		// Re-enables ForwardButton for the next visit.
		isForwardPressed = false;
		
		
		SelectCorrectMapPageViaLevelNumber();
	}
	
	
	public void DisableMainMenu()
	{
		topBarLogic.mainScreenLogic.transform.gameObject.SetActiveRecursively(false);	
	}
	

	public void SetToHidden()
	{
		transform.position = hidePosition;
		
		
	}
	
	public void ResetToHiddenState()
	{
		HideObjects();
	}
	
	/// <summary>
	/// Turns off the 3D camera before tweening the map in.
	/// </summary>
	public void ShowMap(bool fast)
	{
		camera3D.gameObject.SetActiveRecursively(false);
		ShowObjects(fast);
	}
	
	
	private void ActivateButtons()
	{
		isLevelSelected = true;
	}
	
	/// <summary>
	/// Consumes MenuProperties.chapterChange by zeroing it, so it plays once: it forces the slide
	/// two below the value, for example 3 gives slide 1, then calls ChangeSlideToRight after 1.2 s.
	/// </summary>
	private IEnumerator ChapterChangeSlide()
	{
		int newChapter = MenuProperties.chapterChange;
		MenuProperties.chapterChange = 0;
		mapSlide.GetComponent<MapSlider>().ChangeSlideForce(newChapter - 2);
		yield return new WaitForSeconds(1.2f);
		mapSlide.GetComponent<MapSlider>().ChangeSlideToRight();
		yield break;
	}
	
	/// <summary>
	/// Maps MenuProperties.nextLevel to a slide, eight missions per slide: 1 to 8 give 0, 9 to 16
	/// give 1, 17 to 24 give 2 and anything above 24 gives 3. A world's zombie mission, such as 16,
	/// therefore stays on that world's page.
	/// </summary>
	private void SelectCorrectMapPageViaLevelNumber()
	{
		if(MenuProperties.chapterChange > 0)
		{
			StartCoroutine( ChapterChangeSlide());
			return;
		}
		
		if(MenuProperties.nextLevel > 24)
		{
			mapSlide.GetComponent<MapSlider>().ChangeSlideForce(3);
		}
		else if(MenuProperties.nextLevel > 16)
		{
			mapSlide.GetComponent<MapSlider>().ChangeSlideForce(2);
		}
		else if(MenuProperties.nextLevel > 8)
		{
			mapSlide.GetComponent<MapSlider>().ChangeSlideForce(1);
		}
		else
		{
			mapSlide.GetComponent<MapSlider>().ChangeSlideForce(0);
		}
	}
	
	/// <summary>
	/// Each difficulty handler sets the index and resets the other four buttons to NORMAL; Update
	/// then marks the chosen one ACTIVE.
	/// </summary>
	private void Difficulty1()
	{
		selectedDifficultyLevel = 0;
		
		difficultyButtons[1].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[2].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[3].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[4].SetControlState (UIButton.CONTROL_STATE.NORMAL);
	}
	private void Difficulty2()
	{
		selectedDifficultyLevel = 1;
		
		difficultyButtons[0].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[2].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[3].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[4].SetControlState (UIButton.CONTROL_STATE.NORMAL);
	}
	private void Difficulty3()
	{
		selectedDifficultyLevel = 2;
		
		difficultyButtons[0].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[1].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[3].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[4].SetControlState (UIButton.CONTROL_STATE.NORMAL);
	}
	private void Difficulty4()
	{
		selectedDifficultyLevel = 3;
		
		difficultyButtons[0].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[1].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[2].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[4].SetControlState (UIButton.CONTROL_STATE.NORMAL);
	}
	private void Difficulty5()
	{
		selectedDifficultyLevel = 4;
		
		difficultyButtons[0].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[1].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[2].SetControlState (UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[3].SetControlState (UIButton.CONTROL_STATE.NORMAL);
	}
	
	
	
	/// <summary>
	/// Called with the new and previous slide index; sets currentWorld and, on a real change or the
	/// first call, redraws the page indicators and world name and picks the mission to show in that
	/// world. pageIndicator must hold four entries and slide must be 0 to 3.
	/// </summary>
	public void SlideChanged(int slide, int lastSlide)
	{
		currentWorld = slide;
		
		//Change Page
		if(lastSlide != slide || firstTimePageIndicator == true)
		{
			
			
			
			//If we pressed PLAY ALL LEVELS 
			if(MenuProperties.campaignProgress == 0)
			{
				// With no campaign progress at all, the next level becomes the tutorial.
				MenuProperties.nextLevel = 0 ;
			}
			
			
			firstTimePageIndicator = false;
			
			//Close all pages
			for(int i = 0; i < 4; i++)
			{
				// Collapses all four indicators before the new one scales up.
				pageIndicator[i].transform.localScale = Vector3.zero;
				iTween.ScaleTo(pageIndicator[i], iTween.Hash("x", 0f, "y", 0f,  "time", 0.3f, "easeType", iTween.EaseType.easeOutCubic));
			}
			// World name keys count from 1 while slides count from 0.
			worldName.Text = "[" + TextManager.GetText("OPRATION_NAME_" + ( slide + 1) ) + "]";
			//Change world pageIndicator
			iTween.ScaleTo(pageIndicator[slide], iTween.Hash("x", 1f, "y", 1f,  "time", 0.3f, "easeType", iTween.EaseType.easeOutCubic));
			
			
			//current mission shows the selected level, in the proper world
			int currentMission = MenuProperties.campaignProgress - ((MenuProperties.campaignProgress/8) * 8) + (currentWorld * 8);
			
			//if the next level lies in a later world, this world is passed: select its last mission
			if((MenuProperties.nextLevel - 1) / 8 > currentWorld)
			{
				// When the next level lies in a later world and has been reached, this world shows
				// its last regular mission, world * 8 + 7. The default above is progress % 8 in
				// this world, so progress 11 on world 2 gives 3 + 16 = 19; the local holding it
				// shadows the field until SetCurrentMission.
				if(MenuProperties.nextLevel <= MenuProperties.campaignProgress)
				{
					currentMission = (currentWorld * 8 + 7);
				}
			}
			else if(MenuProperties.nextLevel / 8 == currentWorld)
			{
				// Next level inside this world: nextLevel 19 on world 2 gives 19 - 16 + 16 = 19.
				currentMission = MenuProperties.nextLevel - (MenuProperties.nextLevel/8) * 8 + (currentWorld * 8);
			}
			
			//Hack move to first zombie
			if(MenuProperties.nextLevel % 8 == 0 && MenuProperties.nextLevel != 0)
			{
				// A zombie next level overrides both cases and selects this world's zombie
				// mission, world * 8 + 8; nextLevel 16 on world 1 gives 16.
				currentMission = (currentWorld * 8 + 8);
			}
			
			//Dis if not unlocked
			if(MenuProperties.campaignProgress <= currentWorld * 8 && currentMission != 0)
			{
				
				currentMission = 1;
				
				// World not reached: shows a locked panel with the default side and without
				// difficulty or play controls, leaving the currentMission field unchanged.
				ZombieClosed.transform.parent.gameObject.SetActiveRecursively(false);
				DefaultSide.SetActiveRecursively(true);
				
				missionName.GetComponent<SpriteText>().Text = TextManager.GetText("SPECIALIST_LOCKED");
				
				DifficultySection.SetActiveRecursively(false);
				NonLockedSection.SetActiveRecursively(false);
				missionObjectiveTitle.Text = TextManager.GetText("WORLD_LOCKED");
			}
			else
			{
				missionObjectiveTitle.Text = TextManager.GetText("MAIN_OBJECTIVES");
				SetCurrentMission(currentMission);
			}

		}
	}
	
	/// <summary>
	/// Charges the price of the first zombie level whatever the world, buys the item offset by the
	/// world index from ZombieLevel1 (world 3 named directly as ZombieLevel4), saves and refreshes
	/// the panel; without enough command points it shows a popup instead.
	/// </summary>
	private void ZombieBuyLevelOpen()
	{
		int cpReq = ShopInventory.GetItem(ItemBase.ItemName.ZombieLevel1).GetPrice().cpPrice;
		
		if(CommandPoints.GetCommandPoints() >= cpReq)
		{
			CommandPoints.ReduceCommandPoints(cpReq);
			if(currentWorld == 3)
				ShopInventory.BuyItem(ItemBase.ItemName.ZombieLevel4);
			else
				ShopInventory.BuyItem(ItemBase.ItemName.ZombieLevel1 + currentWorld);
			SaveSystem.Save();
			CheckZombieUI();
		}
		else
		{
			PopupFactory.CreateSingleButton(PopupController.PopupImage.Medal, TextManager.GetText("NOT_ENOUGH_CP_TOPIC"), TextManager.GetText("NOT_ENOUGH_CP_DESC"), TextManager.GetText("OK"));
		}	
	}
	
	
	/// <summary>
	/// Shows the zombie side panel only for nonzero multiples of 8, in its open or closed state,
	/// and otherwise the default side. The closed state shows collected stars over the requirement,
	/// such as 9/14 on world 1, and the high score slot is mission / 8, so mission 16 uses slot 2.
	/// </summary>
	public void CheckZombieUI()
	{
		ZombieClosed.transform.parent.gameObject.SetActiveRecursively(false);
		
		if(currentMission % 8 == 0  && currentMission != 0)
		{
			ZombieClosed.transform.parent.gameObject.SetActiveRecursively(true);
			ZombieOpen.SetActiveRecursively(false);
			ZombieClosed.SetActiveRecursively(false);
			DefaultSide.SetActiveRecursively(false);
			
			if(IsZombieLevelOpen(GetCurrentWorld()) == true)
			{
				ZombieOpen.SetActiveRecursively(true);
			}
			else
			{
				ZombieClosed.SetActiveRecursively(true);
				int bulletsRequired = GetZombieBulletCount(GetCurrentWorld());
				ZombieClosed.transform.FindChild("BulletsNeeded").GetComponent<SpriteText>().Text = GetBulletAmountInWorld(GetCurrentWorld()) + "/" + bulletsRequired;
			}
			ZombieScore.SetSlot(currentMission / 8);
		}
		else
		{
			DefaultSide.SetActiveRecursively(true);
		}
	}
	
	
	/// <summary>
	/// Sums stars capped at 3 for the eight indices world * 8 to world * 8 + 7, so world 1 counts 8
	/// to 15 and a total is at most 24.
	/// </summary>
	private int GetBulletAmountInWorld(int world)
	{
		int missionStart = world * 8;
		int count = 0;
		
		for(int i = missionStart; i < missionStart + 8; i++)
		{
			count += Mathf.Min(MenuProperties.GetLevelStars(i), 3);
		}
		
		return count;
	}
	
	private int GetZombieBulletCount(int world)
	{
		// Any world outside 0 to 3 needs 99, more than the 24 stars a world can give, so only
		// unlock items open it.
		int returnValue = 99;
		switch(world)
		{
		case 0:
			returnValue = 7;
			break;
			
		case 1:
			returnValue = 14;
			break;
		case 2:
			returnValue = 21;
			break;	
		case 3:
			returnValue = 21;
			break;	
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// Open if the player owns the general unlock item, has enough stars in the world, or owns that
	/// world's zombie level item, checked in that order.
	/// </summary>
	public bool IsZombieLevelOpen(int world)
	{
		int bulletsRequired = GetZombieBulletCount(world);
		
		if(PlayerInventory.GetAmount(ItemBase.ItemName.ZombieUnlock) > 0)
		{
			return true; 
		}
		
		if(GetBulletAmountInWorld(world) >= bulletsRequired)
		{
			return true;
		}
		switch(world)
		{
		case 0:
			if(PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel1) > 0)
			{
				return true;
			}
			break;
		case 1:
			if(PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel2) > 0)
			{
				return true;
			}
			break;
		case 2:
			if(PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel3) > 0)
			{
				return true;
			}
			break;
		case 3:
			if(PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel4) > 0)
			{
				return true;
			}
			break;
		}
		
		return false;
	}
}
