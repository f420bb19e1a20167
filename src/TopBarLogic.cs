using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopBarLogic : MonoBehaviour {

	public enum TopBarState{ MainScreen=0, MapScreen=1, SquadScreen=2, Options=3, Loading=4};

	/* Command Points */
	private int lastCPAmount = -1;
	public SpriteText CPAmount;

	/* Dog Tags */
	private int lastMedalAmount = -1;
	public SpriteText MedalAmount;

	/* Getting current/last state */
	public TopBarState currentState;
	public TopBarState lastState;

	/* Screens logics for back button compatibility */
	public MainScreenLogic 	mainScreenLogic;
	public MapScreenLogic 	mapScreenLogic;
	public SquadLogic 		squadLogic;
	OptionsLogic 			optionsLogic;

	//	Positions and animations
	Transform mTransform;
	Vector3 orgPos;
	Vector3 hidePos;

	//Lock Back Button
	bool backButtonLocked = false;

	//Gamepad
	public MenuAdapter mainMenuAdapter;
	public MenuAdapter mapLeftAdapter;
	public MenuAdapter mapRightAdapter;
	public MenuAdapter squadAdapter;
	public UIButton backButton;
	
	#region DEBUG
	bool showReset=false;
	bool canReset=false;
	public bool showDebugButtons = false ;
	#endregion

	/* Initial things to do */
	void Start()
	{
		//Update CP
		UpdateCurrency();

		mTransform = transform;
		// Shown position is the scene position; hidden is 35 units above it, and the bar starts
		// hidden.
		hidePos = orgPos = mTransform.localPosition;
		hidePos.y += 35;
		mTransform.localPosition = hidePos;
	}

	IEnumerator UnlockBackButton ()
	{
		// Back presses within half a second of the last one are ignored, which stops one tap from
		// going back two screens.
		yield return new WaitForSeconds (0.5f);

		backButtonLocked = false;
	}

	/* Updating Top bar state */
	void Update()
	{
		//Update CP
		UpdateCurrency () ;
		//Gamepad
		CheckGamepad ();
	}

	void CheckGamepad()
	{
		if (MenuProperties.isUsingGamepad)
			Screen.showCursor = false ;
		else
			Screen.showCursor = true ;
		// A mouse click switches to mouse mode; any gamepad button or stick past 0.3 switches back
		// to gamepad mode.
		if(Input.GetMouseButtonDown(0))
		{
			if(MenuProperties.isUsingGamepad)
			{
				StopGamepad();
				MenuProperties.isUsingGamepad = false;
			}
		}
		else if(Input.GetButton("A") || Input.GetButton("B") ||
           Mathf.Abs(Input.GetAxis("DPadX")) > 0.3 || 
           Mathf.Abs(Input.GetAxis("DPadY")) > 0.3 ||
           Mathf.Abs(Input.GetAxis("Horizontal")) > 0.3 || 
           Mathf.Abs(Input.GetAxis("Vertical")) > 0.3 )
		{
			if(!MenuProperties.isUsingGamepad)
			{
				ResetGamepad();
				MenuProperties.isUsingGamepad = true;
			}
		}
	}

	void StopGamepad()
	{
		mainMenuAdapter.enabled = false;

		mapLeftAdapter.enabled 	= false;
		mapRightAdapter.enabled = false;

		squadAdapter.enabled	= false;
		
		// Prefabs are found by their instance names, so renaming the prefabs stops this lookup.
		GameObject options = GameObject.Find("OptionsPrefab(Clone)");
		GameObject popup = GameObject.Find("PopupNew(Clone)");
		GameObject uniforms = GameObject.Find("UniformsPrefab(Clone)");
		GameObject specialists = GameObject.Find("SpecialistsPrefab(Clone)");
		GameObject upgrades = GameObject.Find("UpgradePrefab(Clone)");
		
		if(options != null)
		{
			options.GetComponent<MenuAdapter>().enabled = false;
		}
		// An open popup keeps its adapter on and returns, so the shop adapters below stay as they
		// were.
		if(popup != null)
		{
			popup.GetComponent<MenuAdapter>().enabled = true;
			return;
		}
		if(uniforms != null)
		{
			uniforms.GetComponent<MenuAdapter>().enabled = false;
		}
		else if(specialists != null)
		{
			specialists.GetComponent<MenuAdapter>().enabled = false;
		}
		else if(upgrades != null)
		{
			upgrades.GetComponent<MenuAdapter>().enabled = false;
		}
	}

	void ResetGamepad()
	{
		// All adapters are switched off first so only the one for the current screen ends up
		// active.
		StopGamepad();

		GameObject options = GameObject.Find("OptionsPrefab(Clone)");
		GameObject popup = GameObject.Find("PopupNew(Clone)");
		
		switch (currentState)
		{
			case TopBarLogic.TopBarState.MainScreen:
				mainMenuAdapter.enabled = true;
				break;
			case TopBarLogic.TopBarState.MapScreen:
				mapLeftAdapter.enabled 	= true;
				break;
			case TopBarLogic.TopBarState.SquadScreen:

				GameObject uniforms = GameObject.Find("UniformsPrefab(Clone)");
				GameObject specialists = GameObject.Find("SpecialistsPrefab(Clone)");
				GameObject upgrades = GameObject.Find("UpgradePrefab(Clone)");

				if(uniforms != null)
				{
					uniforms.GetComponent<MenuAdapter>().enabled = true;
				}
				else if(specialists != null)
				{
					specialists.GetComponent<MenuAdapter>().enabled = true;
				}
				else if(upgrades != null)
				{
					upgrades.GetComponent<MenuAdapter>().enabled = true;
				}
				else{
					squadAdapter.enabled	= true;
				}
				break;
			case TopBarLogic.TopBarState.Loading:
				break;
		}
		
		// A popup takes input over options, and either takes input over the screen adapter enabled
		// above.
		if(popup != null)
		{
			popup.GetComponent<MenuAdapter>().enabled = true;
		}
		else if (options != null)
		{
			options.GetComponent<MenuAdapter>().enabled = true;
		}
	}

	/* When back button has been pressed */
	public void BackButton()
	{
		if (backButtonLocked)
			return;
		backButtonLocked = true;
		StartCoroutine (UnlockBackButton ());
		/* We are in options menu */
		if (optionsLogic != null) 
		{
			OptionsButton();
			return ;
		}

		switch (currentState)
		{
			/* We are in main screen so dont want to do anything */
			case TopBarLogic.TopBarState.MainScreen :
				break;
			case TopBarLogic.TopBarState.MapScreen :
				mainScreenLogic.transform.gameObject.SetActiveRecursively(true);
				SetState (TopBarLogic.TopBarState.MainScreen);
			

				mapScreenLogic.ResetToHiddenState();
				AnimateOut() ;
				break;
			case TopBarLogic.TopBarState.SquadScreen :
				// The squad screen handles its own sub-pages first; it returns true when it is at
				// its top level and the map should come back.
				if (squadLogic.BackButton ())
				{
					SetState (TopBarLogic.TopBarState.MapScreen);
					squadLogic.ResetToHiddenState (false);
				}
				break;
			case TopBarLogic.TopBarState.Loading:
				break;
		}
	}
	
	/// <summary>
	/// Changes the state without running any of the screen show or hide steps in SetState.
	/// </summary>
	public void SetStatePlain(TopBarState newState)
	{
		currentState = newState;
	}

	/* Set new state for topbar */
	public void SetState(TopBarState newState)
	{
		/* Store previous state */
		TopBarState prevState = currentState;

		/* Set current state */
		currentState = newState;

		switch (newState)
		{
			/* If we go to main screen turn on all 3d objects */
			case TopBarLogic.TopBarState.MainScreen :
				mainScreenLogic.Show3Dand2DObjects();
				break;
			case TopBarLogic.TopBarState.MapScreen :
				/* Dont show map if we come from options because then its activated */
				if (prevState != TopBarLogic.TopBarState.Options)
				{
					mapScreenLogic.ShowMap(false);
				}
				break;
			case TopBarLogic.TopBarState.SquadScreen :
				/* Dont turn off main screen if we come from options menu because they are popups */
				if (prevState == TopBarLogic.TopBarState.Options)
					break;
			
				mainScreenLogic.Hide2DObjects();
				//Just to regenerate the medals
				squadLogic.ReInitSquadMenuData();
				squadLogic.Show3Dand2DObjects();
				break;
			case TopBarLogic.TopBarState.Options :
				break;
			case TopBarLogic.TopBarState.Loading :
				Application.LoadLevel("LevelLoadingScene");
				break;
		}
	}	

	/* Returns current state of topbar */
	public TopBarState GetState()
	{
		return currentState;
	}

	public void OptionsButton()
	{
		/* We are in main screen so dont want to do anything */
		if (currentState==TopBarLogic.TopBarState.MainScreen) 
		{
			return ;
		}

		// Each press toggles the debug panel along with options.
		if (showReset) {
			showReset=false;
		}else{
			showReset=true;
		}

		/* Options prefab wasnt instantiated */
		if (optionsLogic == null) 
		{
			/* Hack to fix that you can push several options screens */
			if(GameObject.Find("OptionsPrefab(Clone)") != null)
			{
				return;
			}

			/* Instantiate Options prefab */
			GameObject optionsObject = Instantiate(Resources.Load("options/OptionsPrefab",typeof(GameObject))) as GameObject;

			MapBackButton(optionsObject);

			/* Store optionsLogic */
			optionsLogic = optionsObject.GetComponent<OptionsLogic>();

			/* Store last state so that we could sit back to that */
			lastState = currentState;

			/* Set current state */
			SetState (TopBarLogic.TopBarState.Options);
		}
		else
		{
			/* Set previous state */
			SetState (lastState);

			/* Restore optionstuff */
			optionsLogic.ResetToHiddenState();

			/* Deref options logic */
			optionsLogic = null;
		}
	}

	/// <summary>
	/// B on the pad in a screen made from a prefab (a squad panel, the options) presses the top
	/// bar's Back button, as the scene's screens have it.
	/// </summary>
	public void MapBackButton(GameObject screen)
	{
		TransitioningMenuAdapter.ControllerButtonMapping back = new TransitioningMenuAdapter.ControllerButtonMapping();
		back.ControllerButton = Controls.Button.B;
		back.UiButton = backButton;
		screen.GetComponent<TransitioningMenuAdapter>().ButtonMappings = new TransitioningMenuAdapter.ControllerButtonMapping[] { back };
	}

	/* Updates cp on gui with interpolating */
	public void UpdateCurrency()
	{

		/* Dont update cp number or any other if it not changed from last time */
		if (lastCPAmount == CommandPoints.GetCommandPoints () 
			&& lastMedalAmount == DogTags.GetDogTags())
			return ;

		/* Store cp amount */
		lastCPAmount = CommandPoints.GetCommandPoints ();
		lastMedalAmount = DogTags.GetDogTags();
		
		CPAmount.Text = Functions.GetSpaceToCPAmount (lastCPAmount.ToString ());
		// Medal count is shown out of a total of 62.
		MedalAmount.Text = Functions.GetSpaceToCPAmount(lastMedalAmount.ToString()) + "/62";
	}
	void OnGUI(){
		
		#region debug buttons
		if (showDebugButtons && showReset) {
			
				if (!canReset) {
					if (GUI.Button (new Rect (Screen.width * 0.3f, Screen.height * 0.6f, Screen.width * 0.3f, Screen.height * 0.1f), "Reset")) {
						canReset = true;
				
					}
				} else {
					GUI.Label (new Rect (Screen.width * 0.4f, Screen.height * 0.6f, Screen.width * 0.3f, Screen.height * 0.08f), "Reset?");
					if (GUI.Button (new Rect (Screen.width * 0.3f, Screen.height * 0.6f, Screen.width * 0.1f, Screen.height * 0.1f), "Yes")) {
						SaveSystem.Reset ();
						SaveSystem.ResetSoldiers ();
						canReset = false;
					}
					if (GUI.Button (new Rect (Screen.width * 0.5f, Screen.height * 0.6f, Screen.width * 0.1f, Screen.height * 0.1f), "No")) {
						canReset = false;
					}
				}
					if (GUI.Button (new Rect (Screen.width * 0.3f, Screen.height * 0.3f, Screen.width * 0.3f, Screen.height * 0.1f), "Unlock OP 1,2,3")) {
						MenuProperties.campaignProgress=25;
						Application.LoadLevel("MainMenuNew");
				
				}
				if (GUI.Button (new Rect (Screen.width * 0.7f, Screen.height * 0.3f, Screen.width * 0.3f, Screen.height * 0.1f), "Unlock levels")) {
					MenuProperties.campaignProgress=31;
					Application.LoadLevel("MainMenuNew");
					
				}
				if (GUI.Button (new Rect (Screen.width * 0.7f, Screen.height * 0.45f, Screen.width * 0.3f, Screen.height * 0.1f), "Increase")) {
					MenuProperties.campaignProgress++;
					
				}
			if(GUI.Button(new Rect(Screen.width*0.7f,Screen.height*0.6f, Screen.width*0.3f,Screen.height*0.1f),"save")){
				SaveSystem.Save ();
			}
			if(GUI.Button(new Rect(Screen.width*0.3f,Screen.height*0.75f, Screen.width*0.3f,Screen.height*0.1f),"CP")){
				CommandPoints.AddCommandPoints(10000);
			}
			if(GUI.Button(new Rect(Screen.width*0.7f,Screen.height*0.75f, Screen.width*0.3f,Screen.height*0.1f),"Medal")){
				DogTags.AddDogTags(2);
			}
		}
		#endregion	
	}
	
	//Makes the top bar do it's animate in
	public void AnimateIn()
	{
		//Activate
		mTransform.gameObject.active = true;
		// SetActiveRecursively also reactivates children that were turned off.
		mTransform.gameObject.SetActiveRecursively(true);
		
		//Hide
		mTransform.localPosition = hidePos;
		
		//Start tweening to original pos
		iTween.MoveTo(gameObject, iTween.Hash("position", orgPos, "time", 0.3f, "ignoretimescale", true,
			"islocal", true, "easetype", "linear"));
	}
	
	//Makes the top bar do it's animate out
	public void AnimateOut()
	{
		//Set original pos
		mTransform.localPosition = orgPos;
		
		//Start tweening to hide pos
		iTween.MoveTo(gameObject, iTween.Hash("position", hidePos, "time", 0.2f, "ignoretimescale", true,
			"islocal", true, "easetype", "linear"));
	}
}
