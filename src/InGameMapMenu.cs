/*
 * Drives the in-game map screen. Start reads the level number from the object tagged Settings,
 * loads that level's map texture, fills in the localized labels and objective lines, and shows the
 * intel pack price. The panel is shown and hidden by shifting its transform by hidePos, using
 * tweens that ignore time scale so they run while the game is paused. When the show tween ends,
 * ShowIndicators passes the map's screen rectangle to the Map component on the object tagged
 * Features. The intel pack, info, options and close buttons share one real-time cooldown, and the
 * options overlay and the back-button highlight are toggled here.
 */
using UnityEngine;
using System.Collections;

public class InGameMapMenu : MonoBehaviour {
	
	public Transform missionNumberText = null;
	public Transform missionNameText = null;
	public Transform mapTextureTransform = null;
	public Transform mainObjectiveText = null;
	public Transform firstMainObjectiveText = null;
	public Transform bonusObjectiveText = null;
	public Transform firstBonusObjectiveText = null;
	public Transform legendText = null;
	public Transform enemyVehicleText = null;
	public Transform enemyBuildingText = null;
	public Transform enemySoldierText = null;
	public Transform yourTeamText = null;
	public Transform prisonerText = null;
	public Transform extractionText = null;
	public Transform collectibleText = null;
	public Transform intelPackText = null;
	public Transform intelPackPurchased = null;
	public Transform intelPackPrice = null;
	public Texture2D vehicleTexture = null;
	public Texture2D buildingTexture = null;
	public Texture2D soldierTexture = null;
	public Texture2D prisonerTexture = null;
	public Texture2D extractionTexture = null;
	public Transform cpAmountText = null;
	public Transform medalAmountText = null;

	public Transform backHighLight;
	
	/// <summary>
	/// Duration in seconds of both the hide tween and the show tween.
	/// </summary>
	private const float elementsHideTime = 0.35f;

	private bool isBackHighLightOn = false;
	
	/// <summary>
	/// -1 means no LevelSettings was found, so LoadMapTexture and LocalizeTexts skip level-specific
	/// content; UpdatePrimaryAndBonus does nothing for any value below 1.
	/// </summary>
	private int levelNumber = -1;
	
	/// <summary>
	/// Set only by LoadMapTexture, so that method must run before LocalizeTexts and
	/// UpdatePrimaryAndBonus, which both read this flag.
	/// </summary>
	private bool isBootCampLevel = false;
	
	private LevelEndCheck levelEndCheck = null;
	private OptionsLiteLogic optionsLiteLogic = null;
	
	private PrimaryMissions.LevelEndModes[] levelEndModes;
	private SecondaryMissions.SecondaryLevelEndModes[] secondaryLevelEndModes;
	
	/// <summary>
	/// Seconds of real time during which the map buttons ignore input after an info popup or a
	/// failed purchase.
	/// </summary>
	private readonly float mapErrorCooldown = 1f;
	
	/// <summary>
	/// Added to hide the panel and subtracted to show it, so the shown and hidden positions are
	/// always 250 units apart on y.
	/// </summary>
	private readonly Vector3 hidePos = new Vector3(0f, -250f, 0f);
	
	private Color disableColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	/// <summary>
	/// Alpha 0 so the back highlight starts invisible and fades in from there.
	/// </summary>
	private Color highLightColor = new Color(1f, 1f, 1f, 0f);
	
	private GameObject features = null;
	
	private Camera renderCam = null;
	
	/// <summary>
	/// Compared against Time.realtimeSinceStartup rather than scaled time, so the cooldown still
	/// runs out while time scale is zero.
	/// </summary>
	private float nextPossibleMapActionTime = 0;
	
	void Start () {
		// Captured before anything moves the panel; Update treats this position as the hidden one.
		originalPos = transform.position;

		GameObject settingsObject = GameObject.FindGameObjectWithTag("Settings");
		if(settingsObject != null) {
			LevelSettings levelSettingsScript = settingsObject.GetComponent<LevelSettings>();	
			if(levelSettingsScript != null) {
				levelNumber = levelSettingsScript.levelNumber;
				
				levelEndModes = PrimaryMissions.GetLevelPrimaryMissions(levelNumber);
				secondaryLevelEndModes = SecondaryMissions.GetLevelSecondaryMissions(levelNumber);
			}
		}
		
		// LoadMapTexture decides isBootCampLevel, so it has to run before the text setup calls
		// below.
		LoadMapTexture();
		
		LocalizeTexts();
		
		UpdatePrimaryAndBonus();
		
		UpdateSingleItemPrice(intelPackPrice, ItemBase.ItemName.Intelpack);
		
		features = GameObject.FindGameObjectWithTag("Features");
		
		renderCam = CameraSelector.GetOrtho();
	}
	
	bool menuShown = false;
	Vector3 originalPos;
	MenuAdapter reAutoSelect = null;
	void Update () {
		// The shown position is originalPos minus hidePos, which is 250 units higher. The first
		// time the panel reaches it after being hidden, the MenuAdapter reselects its item once.
		if(!menuShown && transform.position == originalPos - hidePos) {
			menuShown = true;
			reAutoSelect = gameObject.GetComponent<MenuAdapter>();
			reAutoSelect.ReAutoSelect();
		} else if(menuShown && transform.position == originalPos) {
			menuShown = false;
		}
	}
	
	private void LoadMapTexture() {
		// For level numbers 4 and 12, the material's texture is left as it is.
		if(levelNumber == 4 || levelNumber == 12) {
			return;
		}
		
		Texture2D newTex = null;
		if(Application.loadedLevelName == GameSettings.bootCampSceneName) {
			isBootCampLevel = true;
			
			newTex = (Texture2D)Resources.Load("Maps/map_bootcamp", typeof(Texture2D));
			
			intelPackText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			intelPackText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		}
		else if(levelNumber > -1) {
			// For example, level 3 loads the resource Maps/map_level3.
			newTex = (Texture2D)Resources.Load("Maps/map_level" + levelNumber,typeof(Texture2D));
		}
		else {
			// With no level number, the texture already on the material is read and set back, so
			// the map stays unchanged.
			newTex = (Texture2D)mapTextureTransform.renderer.material.GetTexture("_MainTex");
		}
		
		mapTextureTransform.renderer.material.SetTexture("_MainTex", newTex);
	}
	
	private void UpdatePrimaryAndBonus() {
		// Nothing is filled in for level numbers below 1, and that includes the -1 default.
		if(levelNumber < 1) {
			return;
		}
		
		if(isBootCampLevel) {
			firstMainObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_SCREEN_TUTORIAL_COMPLETE");
			firstBonusObjectiveText.GetComponent<SpriteText>().Text = " ";
			firstBonusObjectiveText.Find("Indicator").renderer.enabled = false;
			return;
		}
		
		// Only the first primary text is shown. levelEndModes is indexed at 0 here, so it must
		// hold at least one entry whenever the level has primary texts.
		string[] checkTexts = PrimaryMissions.GetLevelPrimaryMissionTexts(levelNumber);
		if(checkTexts.Length > 0) {
			firstMainObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText(checkTexts[0]).ToUpper();
			if(!PrimaryMissions.DoWeShowMarker(levelEndModes[0])) {
				firstMainObjectiveText.Find("Indicator").renderer.enabled = false;
			}
		}
		
		
		checkTexts = SecondaryMissions.GetLevelSecondaryMissionTexts(levelNumber);
		if(checkTexts.Length > 0) {
			// A single space blanks a label. If the first secondary mode is NONE, both the bonus
			// heading and its line are blanked.
			if(secondaryLevelEndModes[0] == SecondaryMissions.SecondaryLevelEndModes.NONE) {
				firstBonusObjectiveText.GetComponent<SpriteText>().Text = " ";
				bonusObjectiveText.GetComponent<SpriteText>().Text = " ";
			} else {
				firstBonusObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText(checkTexts[0]).ToUpper();
			}
		} else {
			firstBonusObjectiveText.GetComponent<SpriteText>().Text = " ";
			bonusObjectiveText.GetComponent<SpriteText>().Text = " ";
		}
		
		// The bonus indicator is hidden only when the first secondary mode is NONE; any other mode
		// leaves it visible.
		if(secondaryLevelEndModes.Length > 0) {
			switch(secondaryLevelEndModes[0]) {
			case SecondaryMissions.SecondaryLevelEndModes.NONE:
				firstBonusObjectiveText.Find("Indicator").renderer.enabled = false;
				break;
			}
		}
	}
	
	private void UpdatePrimaryAndBonusIfCompleted() {
		// LevelEndCheck is searched for on each show until it is found, and is cached after that.
		if(levelEndCheck == null) {
			GameObject checkObject = GameObject.FindGameObjectWithTag("LevelEnd");
			if(checkObject != null) {
				levelEndCheck = checkObject.transform.GetComponent<LevelEndCheck>();
			}
		}
		
		if(levelEndCheck != null) {
			// An extraction-point objective is never faded here, even once it is completed.
			if(levelEndModes != null && levelEndModes.Length > 0 && levelEndModes[0] != PrimaryMissions.LevelEndModes.GoToExtractionPoint) {
				if(levelEndCheck.IsLevelEndModeCompleted(levelEndModes[0])) {
					if(firstMainObjectiveText != null) {
						Color fadedColor = firstMainObjectiveText.GetComponent<SpriteText>().Color;
						// Completed objectives are drawn at half alpha. Setting 0.5 again on later
						// shows leaves the result the same.
						fadedColor.a = 0.5f;
						firstMainObjectiveText.GetComponent<SpriteText>().Color = fadedColor;
					}
				}
			}
			
			if(secondaryLevelEndModes != null && secondaryLevelEndModes.Length > 0) {
				if(levelEndCheck.IsSecondaryLevelEndModeCompleted(secondaryLevelEndModes[0])) {
					if(firstBonusObjectiveText != null) {
						Color fadedColor = firstBonusObjectiveText.GetComponent<SpriteText>().Color;
						fadedColor.a = 0.5f;
						firstBonusObjectiveText.GetComponent<SpriteText>().Color = fadedColor;
					}
				}
			}
		}
	}
	
	private void LocalizeTexts() {
		mainObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_MAIN_MISSION").ToUpper();
		bonusObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_BONUS_MISSION").ToUpper();
		legendText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_LEGEND").ToUpper();
		enemyVehicleText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_VEHICLE").ToUpper();
		enemyBuildingText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_BUILDING").ToUpper();
		enemySoldierText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_ENEMY").ToUpper();
		yourTeamText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_YOUR_TEAM").ToUpper();
		if(PrimaryMissions.IsLevelEndMode(levelNumber, PrimaryMissions.LevelEndModes.Bodyguard)) {
			prisonerText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_JOURNALIST").ToUpper();
		} else {
			prisonerText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_PRISONER").ToUpper();
		}
		extractionText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_EXTRACTION").ToUpper();
		collectibleText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_COLLECTABLES").ToUpper();
		
		
		intelPackText.GetComponent<SpriteText>().Text = TextManager.GetText("INTEL_PACK").ToUpper();
		
		
		if(isBootCampLevel) {
			missionNumberText.GetComponent<SpriteText>().Text = " ";
			missionNameText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_0_TITLE").ToUpper();
		}
		else if(levelNumber > -1) {
			// Levels come eight to a chapter. Level 10 gives the CHAPTER_2 key and mission 2,
			// while level 8 gives CHAPTER_2 and mission 0.
			missionNumberText.GetComponent<SpriteText>().Text = TextManager.GetText("CHAPTER_" + (levelNumber/8+1)).ToUpper()
				+ ": " + TextManager.GetText("MISSION").ToUpper() + " " + (levelNumber % 8);
			missionNameText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + levelNumber + "_TITLE").ToUpper();
		}
	}
	
	private void UpdateSingleItemPrice(Transform priceTransform, ItemBase.ItemName checkItem) {
		SpriteText priceText = priceTransform.GetComponent<SpriteText>();
		// Only the command point part of the shop price is displayed.
		ShopItem.ShopPrice iPrice = ShopInventory.GetItem(checkItem).GetPrice();
		priceText.Text = Functions.GetSpaceToCPAmount(iPrice.cpPrice.ToString());
	}
	
	private void HideIndicators() {
		if(features != null) { features.transform.GetComponent<Map>().DeactivateMap();}
	}
	
	public void ShowIndicators() {
		// The collider is enabled just long enough to read its bounds, and is disabled again
		// below.
		mapTextureTransform.collider.enabled = true;
		// Each corner's y is the summed world y of the screen's bottom and top minus the map
		// edge's y, which flips the vertical axis. corner1 comes from the map's top-left and
		// corner2 from its bottom-right, and their differences give the width and height passed to
		// ActivateMap.
		Vector3 corner1 = renderCam.WorldToScreenPoint(new Vector3(mapTextureTransform.position.x - mapTextureTransform.collider.bounds.size.x*0.5f,
			Mathf.Abs(renderCam.ScreenToWorldPoint(Vector3.zero).y + renderCam.ScreenToWorldPoint(new Vector3(0,Screen.height,0)).y)
			- (mapTextureTransform.position.y + mapTextureTransform.collider.bounds.size.y*0.5f), mapTextureTransform.position.z));
		
		Vector3 corner2 = renderCam.WorldToScreenPoint(new Vector3(mapTextureTransform.position.x + mapTextureTransform.collider.bounds.size.x*0.5f,
			Mathf.Abs(renderCam.ScreenToWorldPoint(Vector3.zero).y + renderCam.ScreenToWorldPoint(new Vector3(0,Screen.height,0)).y)
			- (mapTextureTransform.position.y - mapTextureTransform.collider.bounds.size.y*0.5f), mapTextureTransform.position.z));
		mapTextureTransform.collider.enabled = false;
		
		if(features != null) { features.transform.GetComponent<Map>().ActivateMap(corner1.x, corner1.y, corner2.x-corner1.x, corner2.y-corner1.y);}
	}
	
	public void HideAllElements(bool useAnimation) {
		if(useAnimation) {
			// Setting ignoretimescale lets the slide run while the game is paused.
			iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + hidePos, "time", elementsHideTime,"ignoretimescale",true));
		} else {
			transform.position += hidePos;
		}
		
		// HideOptionsLite needs a live overlay reference, so it is called only when one exists.
		if(optionsLiteLogic != null) {
			HideOptionsLite();
		}
		
		// The map indicators are turned off at once, without waiting for the slide to finish.
		HideIndicators();
	}

	public void ShowAllElements(bool useAnimation) {
		if(useAnimation) {
			// Only this animated path turns the map indicators back on, through the tween's
			// oncomplete call to ShowIndicators.
			StartCoroutine(StartShowElements());
		} else {
			transform.position -= hidePos;
		}
		
		// The counters, the intel pack icon and completed objectives are refreshed on every show.
		UpdateCPamount();
		UpdateMedalamount();
		ShowIntelPackPurchasedIconIfNeeded();
		UpdatePrimaryAndBonusIfCompleted();
	}
	
	private IEnumerator StartShowElements() {
		// Waits 0.1 s of real time before starting the slide up; real time also passes while the
		// game is paused.
		float endTime = Time.realtimeSinceStartup + 0.1f;
		while(Time.realtimeSinceStartup < endTime) {
			yield return 0;
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position - hidePos, "time", elementsHideTime,"ignoretimescale",true,"oncomplete","ShowIndicators","oncompletetarget", transform.gameObject));
	}
	
	public void UpdateCPamount() {
		cpAmountText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(CommandPoints.GetCommandPoints().ToString());
	}
	public void UpdateMedalamount() {
		medalAmountText.GetComponent<SpriteText>().Text = DogTags.GetDogTags().ToString();
	}
	
	public void CloseMapButton() {
		// Ignored while the cooldown from an error or info popup is still running.
		if(Time.realtimeSinceStartup < nextPossibleMapActionTime) {
			return;
		}
		
		if(isBootCampLevel) {
			StopBackAnimation();
		}
		if(optionsLiteLogic != null) {
			HideOptionsLite();
		}
		transform.parent.GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
		GetComponent<TransitioningMenuAdapter>().enabled = false;
	}
	
	private void ShowIntelPackPurchasedIconIfNeeded()
	{
		// Once the pack is owned, its buy button is greyed out and disabled, just as it is in boot
		// camp.
		if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Intelpack)) {
			intelPackPurchased.renderer.enabled = true;
			intelPackText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			intelPackText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		}
		else {
			intelPackPurchased.renderer.enabled = false;
		}
	}
	
	public void IntelPackButton()
	{
		if(Time.realtimeSinceStartup < nextPossibleMapActionTime) {
			return;
		}
		if(isBootCampLevel) {
			return;
		}
		// A failed purchase shows a popup and starts the one-second cooldown, so quick repeat taps
		// do not open more popups.
		if(UseCommandPoints.buyItem(ItemBase.ItemName.Intelpack, true)) {
			features.transform.GetComponent<Map>().SetShowAllEnemies();
			PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.Intelpack);
			ShopInventory.SetToSoldOut(ItemBase.ItemName.Intelpack);
			UpdateCPamount();
			ShowIntelPackPurchasedIconIfNeeded();
		} else {
			ShowNotEnoughCPPopup();
			nextPossibleMapActionTime = Time.realtimeSinceStartup + mapErrorCooldown;
		}
	}
	
	public void IntelPackInfoButton() {
		if(Time.realtimeSinceStartup < nextPossibleMapActionTime) {
			return;
		}
		// For example, a tap at 10 s of real time blocks every gated map button until 11 s.
		nextPossibleMapActionTime = Time.realtimeSinceStartup + mapErrorCooldown;
		PopupFactory.CreateSingleButton(PopupController.PopupImage.IntelPack, TextManager.GetText("INTEL_PACK"),
			TextManager.GetText("INGAME_SHOP_INTEL_PACK_DESCRIPTION"), TextManager.GetText("OK"));
	}
	
	private void ShowNotEnoughCPPopup() {
		// No popup is shown in boot camp; IntelPackButton already returns there before any
		// purchase.
		if(isBootCampLevel) {
			return;
		}
		
		PopupFactory.CreateSingleButton(PopupController.PopupImage.CommandPoint, TextManager.GetText("POPUP_NO_CP_TITLE"),
			TextManager.GetText("POPUP_NO_CP_BODY"), TextManager.GetText("OK"));
	}
	
	public void StartBackAnimation() {
		// The flag stops repeated calls from starting a second fade chain.
		if(isBackHighLightOn == false) {
			isBackHighLightOn = true;
			backHighLight.renderer.enabled = true;
			backHighLight.renderer.material.color = highLightColor;
			HighLightAnimation(backHighLight);
		}
	}
	
	public void StopBackAnimation() {
		if(isBackHighLightOn == true) {
			isBackHighLightOn = false;
			backHighLight.renderer.enabled = false;
			// Destroying the iTween component stops the fade in progress, which also ends the
			// HighLightAnimation loop.
			if(backHighLight.GetComponent<iTween>() != null) {
				Destroy(backHighLight.GetComponent<iTween>());
			}
		}
	}
	
	public void OpenOptions() {
		if(Time.realtimeSinceStartup < nextPossibleMapActionTime) {
			return;
		}
		
		// Works as a toggle: one call creates the overlay and the next call hides it.
		if(optionsLiteLogic == null) {
			// Unity gives instantiated copies a (Clone) suffix, so this check finds an overlay
			// created elsewhere and leaves it alone.
			if(GameObject.Find("OptionsLitePrefab(Clone)") != null) {
				return;
			}
			GameObject optionsLitePrefab = Instantiate(Resources.Load("options/OptionsLitePrefab", typeof(GameObject))) as GameObject;
			

			optionsLiteLogic = optionsLitePrefab.GetComponent<OptionsLiteLogic>();
			if(features != null) { 
				// The map stays inactive while the overlay is up, and HideOptionsLite reactivates
				// it.
				features.GetComponent<Map>().SetMapInactive();
			}
			
		} else {
			HideOptionsLite();
		}
		
	}
	
	private void HideOptionsLite() {
		// Clearing the reference lets the next OpenOptions create a fresh overlay.
		optionsLiteLogic.ResetToHiddenState();
		optionsLiteLogic = null;
		
		if(features != null) { 
			features.GetComponent<Map>().SetMapActive();
		}
	}
	
	private void HighLightAnimation(Transform highLight) {
		// Fades to full alpha in 0.5 s and then calls HighLightAnimation2, which fades back to
		// zero and calls this method again. The pulse repeats until StopBackAnimation removes the
		// tween.
		iTween.FadeTo(highLight.gameObject, iTween.Hash("alpha", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "ignoretimescale", true,"looptype", iTween.LoopType.none, "oncomplete", "HighLightAnimation2", "oncompletetarget", transform.gameObject, "oncompleteparams", highLight));
	}
	
	private void HighLightAnimation2(Transform highLight) {
		iTween.FadeTo(highLight.gameObject, iTween.Hash("alpha", 0, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "ignoretimescale", true,"looptype", iTween.LoopType.none, "oncomplete", "HighLightAnimation", "oncompletetarget", transform.gameObject, "oncompleteparams", highLight));
	}
}
