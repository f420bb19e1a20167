/*
 * Runs the boot camp tutorial as a fixed sequence of TutorialTasks. NextTask moves one step
 * forward, and each step swaps the active tutorial point, opens gates, toggles soldier movement or
 * shooting, and writes new localized text. Start gathers references, then two chained coroutines
 * place the tutorial text box under the in-game buttons before the first move point is activated.
 * Update checks the two target-clearing tasks, polls for the loss of all soldiers and reveals the
 * current text a little at a time. Once the landing zone exists, a soldier entering this object's
 * trigger wins, and after a win or a loss EndLevel resets session state, saves and loads the next
 * scene.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Tutorial/BootCamp")]
public class BootCamp : MonoBehaviour {
	private Transform myTransform;

	/// <summary>
	/// Steps run in declaration order because NextTask increments the value. The field is never
	/// assigned directly, so the tutorial starts at Move, the default. END_OF_ENUM is the terminal
	/// value, after which NextTask returns without doing anything.
	/// </summary>
	public enum TutorialTasks {
		Move,
		GoToShooting,
		GoToGood1,
		Shooting,
		GoToGood2,
		GoToDuckCover,
		DuckCover,
		GoToBuyBazookas,
		BuyBazookas,
		CollectBazookas,
		ThrowBazookas,
		GoToMap,
		Map,
		GoToExtraction,
		Extraction,
		END_OF_ENUM,
	}

	public Transform tutorialPointMove;
	public Transform tutorialPointGood1;
	public Transform tutorialPointShooting;
	public Transform tutorialPointGood2;
	public Transform tutorialPointDuckCover;
	public Transform tutorialPointBuyBazookas;
	public Transform tutorialPointMap;

	/// <summary>
	/// Filled in Start from the matching public transforms; a transform left unassigned leaves its
	/// script null.
	/// </summary>
	private TutorialPoint tutorialPointMoveScript;
	private TutorialPoint tutorialPointGood1Script;
	private TutorialPoint tutorialPointShootingScript;
	private TutorialPoint tutorialPointGood2Script;
	private TutorialPoint tutorialPointDuckCoverScript;
	private TutorialPoint tutorialPointBuyBazookasScript;
	private TutorialPoint tutorialPointMapScript;

	public Transform toDuckCoverGate;
	public Transform toMapGate;
	public Transform toExtractionGate;

	/// <summary>
	/// Each dummy gets its own random start delay in ActivateTutorialMovePoint.
	/// </summary>
	public Transform[] soldierDummyShooting;

	private Transform tutorialTextTransform;
	private Transform tutorialTextBackgroundTransform;

	public float waitToShowFailNotificationTime = 1.5f;
	public float waitToShowSuccessNotificationTime = 1.5f;

	private TutorialTasks tutorialTask;

	public GameObject levelEndLoseAudio;
	public GameObject levelEndWinAudio;
	/// <summary>
	/// Makes sure the fail notification is queued at most once, even if several
	/// WaitToShowFailNotification coroutines are started.
	/// </summary>
	private bool isFailShown = false;

	/// <summary>
	/// Holds the prefab until ActivateLandingZone replaces it with the spawned instance, which
	/// StartSoldiersEndAnimation later searches for its rings.
	/// </summary>
	public Transform landingZonePrefab;
	public float landingZoneYOffset = 0.5f;
	private bool isLandingZoneActivated = false;

	/// <summary>
	/// Entries read as null once their objects are destroyed; Update advances the Shooting and
	/// ThrowBazookas tasks when every entry is null.
	/// </summary>
	public Transform[] shootingTargets;
	public Transform[] shootBazookaTargets;
	private bool isTargetDestroyed;
	/// <summary>
	/// Recomputed every frame during the two target tasks: set false, then set back to true if any
	/// target remains.
	/// </summary>
	private bool isTaskUnfinished = true;

	//music
	public AudioClip congratulationAudio;
	public AudioClip tutorialBonusCommandPointsAudio;
	 
	/// <summary>
	/// Passed to LevelStatics.AddCommandPoints with the bonus awarded at the bazooka point.
	/// </summary>
	private float bootCampCommandPointsYIncrement = 4.0f;

	//text write part
	private bool isWriteText = false;
	/// <summary>
	/// State for the typewriter effect: wholeText is the full string, partText the visible prefix,
	/// and charCounter the prefix length.
	/// </summary>
	private string wholeText;
	private string partText;
	private int charCounter;
	private float textWriteCooldownCounter;
	private float textWriteCooldown = 0.002f;

	/// <summary>
	/// Set in Start when the tutorial was already finished before this run, so a replay returns to
	/// the main menu instead of the chapter intro.
	/// </summary>
	private bool isLoadMainMenu = false;
	
	private float levelEndTime = 10.0f; //how many seconds it takes before the next scene is loaded

	//hilighting options
	public bool hilightShopGrenade = false;
	public bool hilightShopBuy = false;

	//tutorial hud text stuff
	public GameObject tutorialTextBox;
	private InGameMenuNew inGameMenuNew;

	//soldierMove
	private SoldierMove soldierMove;

	/// <summary>
	/// Interval in seconds between CheckSoldiers calls; with 2.0, the count of soldiers is checked
	/// about every two seconds of play.
	/// </summary>
	public float cooldown = 2.0f;
	private float cooldownCounter;

	/// <summary>
	/// Both localized variants of the current message are kept so ReWrite can switch input mode
	/// without another TextManager lookup.
	/// </summary>
	private string currentTutorialTextKeyboard;
	private string currentTutorialTextGamepad;


	void Awake () {
		myTransform = transform;
	}

	void Start () {
		if (tutorialPointMove != null) {
			this.tutorialPointMoveScript = tutorialPointMove.GetComponent<TutorialPoint>();
		}
		if (tutorialPointGood1 != null) {
			this.tutorialPointGood1Script = tutorialPointGood1.GetComponent<TutorialPoint>();
		}
		if (tutorialPointShooting != null) {
			this.tutorialPointShootingScript = tutorialPointShooting.GetComponent<TutorialPoint>();
		}
		if (tutorialPointGood2 != null) {
			this.tutorialPointGood2Script = tutorialPointGood2.GetComponent<TutorialPoint>();
		}
		if (tutorialPointDuckCover != null) {
			this.tutorialPointDuckCoverScript = tutorialPointDuckCover.GetComponent<TutorialPoint>();
		}
		if (tutorialPointBuyBazookas != null) {
			this.tutorialPointBuyBazookasScript = tutorialPointBuyBazookas.GetComponent<TutorialPoint>();
		}
		if (tutorialPointMap != null) {
			this.tutorialPointMapScript = tutorialPointMap.GetComponent<TutorialPoint>();
		}
		// The first soldier check happens one full cooldown after play begins.
		cooldownCounter = cooldown;

		//lets be sure these guys are false before we start our game
		AirdropItem.isBootCampNextTaskDone = false;

		if (MenuProperties.isTutorialAccomplished) {
			isLoadMainMenu = true;
		}

		// Tank turrets stay unable to shoot until the GoToBuyBazookas step turns them back on.
		for (int i = 0; i < shootBazookaTargets.Length; i++) {
			if (shootBazookaTargets[i] != null && shootBazookaTargets[i].GetComponentInChildren<TankTurret> () != null) {
				shootBazookaTargets[i].GetComponentInChildren<TankTurret>().canShoot = false;
			}
		}

		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null) {
			this.soldierMove = features.GetComponent<SoldierMove>();
		}
		
		LevelStatics.isLevelStarted = true;

		// Text box setup waits 1.5 seconds; once the text box is placed a further second later,
		// the first task is activated, about 2.5 seconds after Start.
		StartCoroutine(WaitToFindTutorialText(1.5f));
	}
	
	/// <summary>
	/// Called once, by WaitToSetTutorialTextPosition. It subscribes ReWrite to
	/// MenuProperties.onCheck, and OnDestroy removes that subscription, so the text is rewritten in
	/// the current input mode whenever onCheck fires.
	/// </summary>
	public void ActivateTutorialMovePoint () {
		ActivateTutorialText();
		MenuProperties.onCheck += ReWrite;
		tutorialPointMoveScript.ActivatePoint();

		if (soldierDummyShooting != null && soldierDummyShooting.Length > 0) {
			for (int i = 0; i < soldierDummyShooting.Length; i++) {
				// Each dummy starts after its own random delay of 1 to 7 seconds.
				StartCoroutine(WaitToStartSoldierDummyShooting(Random.Range(1.0f, 7.0f), soldierDummyShooting[i]));
			}
		}
	}

	IEnumerator WaitToStartSoldierDummyShooting (float seconds, Transform soldierDummy) {
		yield return new WaitForSeconds(seconds);

		soldierDummy.GetComponent<TutorialSoldierDummy>().StartShooting();
	}

	//TUTORIAL INGAME TEXT HUD STUFF
	IEnumerator WaitToFindTutorialText (float seconds) {
		// Assumes an object tagged InGameButtons exists by now, since its result is used without a
		// null check.
		yield return new WaitForSeconds (seconds);
		
		GameObject inGameButtonsNew = GameObject.FindGameObjectWithTag("InGameButtons");
		this.inGameMenuNew = inGameButtonsNew.GetComponentInChildren<InGameMenuNew>();

		// Overwrites the prefab reference with the instance, so every later use of tutorialTextBox
		// refers to the spawned box.
		tutorialTextBox = Instantiate(tutorialTextBox, Vector3.zero, tutorialTextBox.transform.rotation) as GameObject;
		tutorialTextBox.transform.parent = inGameButtonsNew.transform;
		InGameButtonsNew inGameButtonsNewScript = inGameButtonsNew.GetComponent<InGameButtonsNew>();
		// The position is set a second later, using the hidden position reported by
		// InGameButtonsNew.
		StartCoroutine(WaitToSetTutorialTextPosition(1.0f, inGameButtonsNewScript.GetHidePos()));

		inGameButtonsNewScript.SetTutorialTextBox (tutorialTextBox.transform);
	}
	
	IEnumerator WaitToSetTutorialTextPosition (float seconds, Vector3 hidePos) {
		yield return new WaitForSeconds(seconds);
		
		// The box sits 62 units along z from the hidden position. ActivateTutorialMovePoint needs
		// tutorialTextBox to be the instance, which is why it is called only here.
		tutorialTextBox.transform.localPosition = new Vector3(0.0f, 0.0f, 62.0f) + hidePos;

		// With its text box in place the tutorial begins.
		ActivateTutorialMovePoint();
	}

	/// <summary>
	/// If the child named Text is missing, tutorialTextTransform stays null and every later
	/// UpdateTutorialText call in NextTask is skipped by its null check.
	/// </summary>
	private void ActivateTutorialText () {
		//we need this for a little bit later
		this.tutorialTextBackgroundTransform = tutorialTextBox.transform.FindChild("TextBackground");
		if (tutorialTextBackgroundTransform != null) {
			tutorialTextBackgroundTransform.renderer.enabled = true;
		}

		//and this too
		this.tutorialTextTransform = tutorialTextBox.transform.FindChild("Text");
		if (tutorialTextTransform != null) {
			UpdateTutorialText("TUTORIAL_MOVE_GAMEPAD", "TUTORIAL_MOVE");
		}
	}

	/// <summary>
	/// Looks up both keys, stores both results for ReWrite, and starts writing the one that matches
	/// MenuProperties.isUsingGamepad.
	/// </summary>
	private void UpdateTutorialText (string gamepad, string keyboard) {
		this.currentTutorialTextGamepad = TextManager.GetText(gamepad);
		this.currentTutorialTextKeyboard = TextManager.GetText(keyboard);
		string newText;
		if (MenuProperties.isUsingGamepad) {
			newText = currentTutorialTextGamepad;
		} else {
			newText = currentTutorialTextKeyboard;
		}
		StartWriteText(newText);
	}

	/// <summary>
	/// Restarts the typewriter from the beginning with the stored variant for the current input
	/// mode.
	/// </summary>
	public void ReWrite () {
		if (MenuProperties.isUsingGamepad) {
			StartWriteText(currentTutorialTextGamepad);
		} else {
			StartWriteText(currentTutorialTextKeyboard);
		}
	}

	void Update () {
		// Task checks and soldier polling only run while LevelStatics.isLevelGameOn is true; both
		// win and loss set it false, so neither repeats.
		if (LevelStatics.isLevelGameOn) {
			cooldownCounter -= Time.deltaTime;
			if (cooldownCounter <= 0.0f) {
				cooldownCounter = cooldown;
				
				CheckSoldiers();
			}
			
			// Only Shooting and ThrowBazookas are completed from here. Every other task has no
			// check in this switch and moves on only when NextTask is called from outside this
			// class.
			switch (tutorialTask) {
			case TutorialTasks.Move:
				
				break;
			case TutorialTasks.GoToShooting:
				
				break;
			case TutorialTasks.GoToGood1:
				
				break;
			case TutorialTasks.Shooting:
				// Destroyed targets compare equal to null, so the task completes on the first
				// frame after the last target is gone.
				isTaskUnfinished = false;
				for (int i = 0; i < shootingTargets.Length; i++) {
					if (shootingTargets[i] != null) {
						isTaskUnfinished = true;
					}
				}
				if (!isTaskUnfinished) {
					NextTask();
				}
				
				break;
			case TutorialTasks.GoToGood2:
				
				break;
			case TutorialTasks.GoToDuckCover:
				
				break;
			case TutorialTasks.DuckCover:
				
				break;
			case TutorialTasks.GoToBuyBazookas:
				
				break;
			case TutorialTasks.BuyBazookas:
				
				break;
			case TutorialTasks.CollectBazookas:
				
				break;
			case TutorialTasks.ThrowBazookas:
				// Same rule as Shooting, applied to the bazooka targets.
				isTaskUnfinished = false;
				for (int i = 0; i < shootBazookaTargets.Length; i++) {
					if (shootBazookaTargets[i] != null) {
						isTaskUnfinished = true;
					}
				}
				if (!isTaskUnfinished) {
					NextTask();
				}
				
				break;
			case TutorialTasks.GoToMap:
				
				break;
			case TutorialTasks.Map:
				
				break;
			case TutorialTasks.GoToExtraction:
				
				break;
			case TutorialTasks.Extraction:
				
				break;
			}
		}

		// The typewriter runs independently of isLevelGameOn, so the TUTORIAL_END text still
		// writes after the level stops.
		if (isWriteText) {
			if (textWriteCooldownCounter <= 0.0f) {
				// Each tick reveals two more characters. A frame that writes resets the cooldown
				// to 0.002 seconds, and the next frame only subtracts deltaTime, so below 500
				// frames per second text advances on every second frame.
				textWriteCooldownCounter = textWriteCooldown;
				
				//check for minicons
				if (wholeText.Length > charCounter && wholeText[charCounter] == '[' && wholeText.Length > charCounter + 8 && wholeText[charCounter + 8] == ']') {
					// A minicon tag is nine characters, from a '[' at charCounter to a ']' eight
					// places later. Jumping 8 puts the counter on the ']' so the tag's inner
					// characters are not revealed two at a time.
					charCounter += 8;
					this.partText = wholeText.Substring(0,charCounter);
					tutorialTextTransform.GetComponent<SpriteText>().Text = this.partText;
				} else if (wholeText.Length > charCounter - 1 && charCounter > 0 && wholeText[charCounter - 1] == '[' && wholeText.Length > charCounter - 1 + 8 && wholeText[charCounter - 1 + 8] == ']') {
					// Same tag, but the two-step advance landed one past its '['. For "Hi
					// [abcdefg] ok" the counter steps 0, 2, 4; the '[' is at 3 and the ']' at 11,
					// so adding 7 moves the counter to 11.
					charCounter += 7;
					this.partText = wholeText.Substring(0,charCounter);
					tutorialTextTransform.GetComponent<SpriteText>().Text = this.partText;
				}
				this.partText = wholeText.Substring(0,charCounter);
				tutorialTextTransform.GetComponent<SpriteText>().ResetLineBreaksCount();
				tutorialTextTransform.GetComponent<SpriteText>().Text = this.partText;

				// Stepping by one at the last index makes the final tick show the whole string.
				// For length 5: 0, 2, 4, then 5, then substring(0,5) is shown and the counter
				// jumps to 7, which ends the writing.
				if (charCounter == wholeText.Length - 1) {
					charCounter++;
				} else {
					charCounter += 2;
				}

				if (charCounter > wholeText.Length) {
					isWriteText = false;
				}
			} else {
				// The cooldown is only counted down on frames that do not write.
				textWriteCooldownCounter -= Time.deltaTime;
			}

		}
	}

	/// <summary>
	/// Clears the label to a single space and resets the counter, so the next Update frame starts
	/// writing the new text at once. Needs tutorialTextTransform to be set already.
	/// </summary>
	public void StartWriteText (string newText) {
		SpriteText textLabel = tutorialTextTransform.GetComponent<SpriteText>();
		textLabel.ResetLineBreaksCount();
		textLabel.Text = " ";
		//this part if for writing text slowly
		this.isWriteText = true;
		this.textWriteCooldownCounter = 0.0f;
		this.charCounter = 0;
		this.wholeText = newText;
	}

	/// <summary>
	/// After Extraction the value reaches END_OF_ENUM, which has no case, and later calls return at
	/// the guard.
	/// </summary>
	public void NextTask () {
		if (this.tutorialTask == TutorialTasks.END_OF_ENUM) {
			return;
		}
		this.isTaskUnfinished = false;
		// The increment happens before the switch, so each case sets up the task being entered,
		// not the one just finished.
		this.tutorialTask++;
		switch (tutorialTask) {
		case TutorialTasks.GoToShooting:
			AudioSource.PlayClipAtPoint (congratulationAudio, Vector3.zero, GameSettings.audioEffectVolume);
			
			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_CONGRATULATION_1", "TUTORIAL_CONGRATULATION_1");
			}
			//GAME LOGIC
			tutorialPointMoveScript.DeactivatePoint();
			tutorialPointGood1Script.ActivatePoint();

			break;
		case TutorialTasks.GoToGood1:
			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_GOOD_1", "TUTORIAL_GOOD_1");
			}
			tutorialPointGood1Script.DeactivatePoint();
			tutorialPointShootingScript.ActivatePoint();
			break;
		// Targets only become clickable and highlighted here; before this step their
		// TouchRaycastCollider colliders are left as they were.
		case TutorialTasks.Shooting:
			//Activate colliders on shooting targets
			for (int i = 0; i < shootingTargets.Length; i++) {
				if (shootingTargets [i] != null) {
					shootingTargets [i].FindChild ("TouchRaycastCollider").collider.enabled = true;
					shootingTargets[i].FindChild("Highlight").particleEmitter.emit = true;
				}
			}

			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_SHOOTING_GAMEPAD", "TUTORIAL_SHOOTING");
			}
			//GAME LOGIC
			tutorialPointShootingScript.DeactivatePoint();
			
			break;
		// The second good point is activated here and deactivated when GoToDuckCover opens the
		// gate.
		case TutorialTasks.GoToGood2:
			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_CP", "TUTORIAL_CP");
			}
			//GAME LOGIC
			tutorialPointGood2Script.ActivatePoint();

			break;
		case TutorialTasks.GoToDuckCover:
			AudioSource.PlayClipAtPoint (congratulationAudio, Vector3.zero, GameSettings.audioEffectVolume);
			
			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_GOOD_2", "TUTORIAL_GOOD_2");
			}
			//GAME LOGIC
			toDuckCoverGate.GetComponent<GateManager>().OpenGate();
			tutorialPointGood2Script.DeactivatePoint();
			tutorialPointDuckCoverScript.ActivatePoint();
			
			break;
		// Soldier movement is switched off for the duck-and-cover lesson; it is turned back on in
		// GoToBuyBazookas only if every bazooka target is already gone, otherwise in GoToMap.
		case TutorialTasks.DuckCover:
			if (this.soldierMove != null) {
				this.soldierMove.useSoldierMove = false;
			}

			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_DUCK_COVER_GAMEPAD", "TUTORIAL_DUCK_COVER");
			}
			//GAME LOGIC
			tutorialPointDuckCoverScript.DeactivatePoint();
			
			break;
		// If bazooka targets remain, soldier shooting is disabled so they must be destroyed with
		// the special weapon. The turrets that Start silenced are allowed to shoot again.
		case TutorialTasks.GoToBuyBazookas:
			GameObject features;
			bool destroyedAllBazookaTargets = true;
			for (int i = 0; i < shootBazookaTargets.Length; i++) {
				if (shootBazookaTargets[i] != null) {
					destroyedAllBazookaTargets = false;
				}
			}

			if (destroyedAllBazookaTargets && this.soldierMove != null) {
				this.soldierMove.useSoldierMove = true;
			}

			features = GameObject.FindGameObjectWithTag("Features");
			if (!destroyedAllBazookaTargets && features != null) {
				SoldierShoot soldierShoot = features.GetComponent<SoldierShoot>();
				if (soldierShoot != null) {
					soldierShoot.useSoldierShoot = false;
				}
			}

			for (int i = 0; i < shootBazookaTargets.Length; i++) {
				if (shootBazookaTargets[i] != null && shootBazookaTargets[i].GetComponentInChildren<TankTurret> () != null) {
					shootBazookaTargets[i].GetComponentInChildren<TankTurret>().canShoot = true;
				}
			}
			
			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_CONGRATULATION_2", "TUTORIAL_CONGRATULATION_2");
			}
			//GAME LOGIC
			tutorialPointBuyBazookasScript.ActivatePoint();
			
			break;
		// Awards the boot camp command points at the buy point and unlocks the HQ buttons.
		// EndLevel later removes these points through CommandPoints.ResetBootCampCommandPoints.
		case TutorialTasks.BuyBazookas:
			inGameMenuNew.BootCampEnableButtons();
		
			LevelStatics.AddCommandPoints (GameSettings.bootCampCommandPoints, tutorialPointBuyBazookas.position, bootCampCommandPointsYIncrement, CommandPoints.CommandPointsType.BootCamp);
			if (tutorialBonusCommandPointsAudio != null) {
				AudioSource.PlayClipAtPoint (tutorialBonusCommandPointsAudio, Vector3.zero, GameSettings.audioEffectVolume);
			}
			//GAME LOGIC
			if (this.soldierMove != null) {
				this.soldierMove.useSoldierMove = false;
			}
			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_HQ_GAMEPAD", "TUTORIAL_HQ");
			}
			//animated buttonas for SHOP HUD
			this.hilightShopGrenade = true;

			tutorialPointBuyBazookasScript.DeactivatePoint();
			
			break;
		// Only stops the shop button animations; no text changes at this step.
		case TutorialTasks.CollectBazookas:
			if (inGameMenuNew != null) {
				inGameMenuNew.StopBazookaAnimation();
				inGameMenuNew.StopBuyAnimation();
				inGameMenuNew.StopBackAnimation();
			}
		
			break;
		// Highlights each remaining bazooka target that has a Highlight child.
		case TutorialTasks.ThrowBazookas:
			for (int i = 0; i < shootBazookaTargets.Length; i++) {
				if (shootBazookaTargets[i] != null && shootBazookaTargets[i].FindChild("Highlight") != null) {
					shootBazookaTargets[i].FindChild("Highlight").particleEmitter.emit = true;
				}
			}

			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_SPECIAL_WEAPON_GAMEPAD", "TUTORIAL_SPECIAL_WEAPON");
			}
			
			break;
		// Movement is restored and the gate to the map area opened.
		case TutorialTasks.GoToMap:
			AudioSource.PlayClipAtPoint (congratulationAudio, Vector3.zero, GameSettings.audioEffectVolume);
			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_CONGRATULATION_3", "TUTORIAL_CONGRATULATION_3");
			}
			//GAME LOGIC
			if (this.soldierMove != null) {
				this.soldierMove.useSoldierMove = true;
			}

			tutorialPointMapScript.ActivatePoint();
			toMapGate.GetComponent<GateManager>().OpenGate();
			break;
		// The landing zone is spawned as soon as the map lesson starts, which arms the win trigger
		// in OnTriggerEnter.
		case TutorialTasks.Map:
			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_MAP_GAMEPAD", "TUTORIAL_MAP");
			}
			//GAME LOGIC
			tutorialPointMapScript.DeactivatePoint();
			ActivateLandingZone();
			
			break;
		// Stops the map menu's back-button animation only if the InGameButtons object carries an
		// InGameMapMenu component.
		case TutorialTasks.GoToExtraction:
			GameObject inGameButtons = GameObject.FindGameObjectWithTag ("InGameButtons");
			if (inGameButtons != null && inGameButtons.GetComponent<InGameMapMenu> () != null) {
				inGameButtons.GetComponent<InGameMapMenu>().StopBackAnimation();
			}

			AudioSource.PlayClipAtPoint (congratulationAudio, Vector3.zero, GameSettings.audioEffectVolume);
			if (tutorialTextTransform != null) {
				UpdateTutorialText("TUTORIAL_GO_TO_EXTRACTION", "TUTORIAL_GO_TO_EXTRACTION");
			}
			//GAME LOGIC
			toExtractionGate.GetComponent<GateManager>().OpenGate();
			
			break;
		// Nothing is set up here; the win is detected by OnTriggerEnter once the landing zone is
		// active.
		case TutorialTasks.Extraction:
			
			break;
		}
	}

	public TutorialTasks GetTutorialTask () {
		return this.tutorialTask;
	}

	#region LANDING ZONE
	/// <summary>
	/// Spawns the landing zone at this object's position and then tries to drop it onto the ground.
	/// </summary>
	private void ActivateLandingZone () {
		isLandingZoneActivated = true;
		landingZonePrefab = (Transform)Instantiate (landingZonePrefab, this.myTransform.position, this.myTransform.rotation);

		//ray from another way around, coz nuobstoles
		int layerMask = 1 << LayerMask.NameToLayer("Ground");
		RaycastHit hit;
		// The ray starts 100 units above this object and travels up to 1000 units down, hitting
		// only the Ground layer. On a hit, the zone sits landingZoneYOffset above the hit point;
		// on a miss it stays at this object's position.
		Vector3 positionTemp = this.myTransform.position + new Vector3(0, 100.0f, 0);
		if (Physics.Raycast(positionTemp, Vector3.down, out hit, 1000, layerMask)) {
			landingZonePrefab.position = hit.point + new Vector3(0, this.landingZoneYOffset, 0);
		}

		//extraction marker un-telegraphed
		GameObject inGameButtons = GameObject.FindGameObjectWithTag("InGameButtons");
		if (inGameButtons != null) {
			inGameButtons.transform.FindChild("ObjectMarkers").GetComponent<MapMarkerSpawner>().SpawnExtractionMarker(landingZonePrefab.Find("marker"));
		}
	}

	/// <summary>
	/// Uses this object's own trigger collider. The win needs a Soldier-tagged collider, an active
	/// landing zone and a running level. StartSoldiersEndAnimation sets the level off, so a second
	/// soldier entering does nothing.
	/// </summary>
	private void OnTriggerEnter (Collider other) {
		if (other.transform.tag == "Soldier" && this.isLandingZoneActivated && LevelStatics.isLevelGameOn) {
			if (tutorialTextTransform != null) {
				StartWriteText(TextManager.GetText("TUTORIAL_END"));
			}
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.BOOT_CAMP);
			
			// Set before EndLevel runs, so EndLevel picks the success branch and raises campaign
			// progress.
			MenuProperties.isTutorialAccomplished = true;
			StartSoldiersEndAnimation();
			StartCoroutine(WaitToShowSuccessNotification(this.waitToShowSuccessNotificationTime));
			StartCoroutine(WaitToEndLevel(this.levelEndTime));
		}
	}

	IEnumerator WaitToShowSuccessNotification (float seconds) {
		yield return new WaitForSeconds (seconds);
		
		// Queued on the same channel and at the same screen offset as the fail notification in
		// WaitToShowFailNotification.
		NotificationMessage successNotification = new NotificationMessage (TextManager.GetText("NOTIFICATION_TUTORIAL_SUCCESS"), GameSettings.notificationMissionFailOrSuccessTime, new Vector3(12.5f, 70.0f, 0), true, NotificationMessage.MessagePriority.Normal, "missionendez");
		NotificationManagerNew.AddNotificationMessageToQueue("oneattime", successNotification);		
	}

	private void StartSoldiersEndAnimation () {
		//end level audio
		Instantiate(levelEndWinAudio);
	
		// Stopping the game here also stops task checks and soldier polling in Update.
		LevelStatics.isLevelGameOn = false;

		//stop circle corona from flashing on the ground
		if (landingZonePrefab != null) {
			Transform circleCorona = landingZonePrefab.FindChild("rings");
			if (circleCorona != null) {
				circleCorona.particleSystem.Stop();
			}
		}

		//change camera zoom
		Camera.mainCamera.transform.GetComponent<CameraFollowTarget>().centerDistance = 0.0f;
		Camera.mainCamera.transform.GetComponent<CameraZoom>().SetCameraNear(true);

		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");

		for (int i = 0; i < soldiers.Length; i++) {
			// Each soldier starts its end animation after its own random delay of up to 1.5
			// seconds.
			StartCoroutine(WaitToStartAnimation(Random.value * 1.5f, soldiers[i]));
		}
	}

	/// <summary>
	/// Switches the in-game buttons to ShowNothing if the tagged object and its InGameButtonsNew
	/// component exist.
	/// </summary>
	private void HideMapAndHQButtons () {
		GameObject inGameButtonsObject = GameObject.FindGameObjectWithTag("InGameButtons");
		if (inGameButtonsObject != null) {
			InGameButtonsNew inGameButtons = inGameButtonsObject.GetComponentInChildren<InGameButtonsNew>();
			if (inGameButtons != null) {
				inGameButtons.ChangeStateTo(InGameButtonsNew.InGameButtonState.ShowNothing);
			}
		}
	}
	
	IEnumerator WaitToStartAnimation (float seconds, GameObject soldier) {
		yield return new WaitForSeconds (seconds);
		
		soldier.transform.GetComponent<CharacterSoldier>().StartEndAnimation();
	}
	#endregion

	/// <summary>
	/// Buttons are hidden immediately; the scene changes only after the full wait, levelEndTime
	/// seconds.
	/// </summary>
	IEnumerator WaitToEndLevel (float seconds) {
		HideMapAndHQButtons();

		yield return new WaitForSeconds (seconds);
	
		EndLevel();
	}

	#region LEVEL LOGIC
	/// <summary>
	/// Clears the session's statics, boot camp points, dog tags and mission items before saving, so
	/// nothing earned in the tutorial is kept.
	/// </summary>
	private void EndLevel () {
		LevelStatics.ResetLevelStatics();

		//removing all we earned from the session
		CommandPoints.ResetBootCampCommandPoints();
		DogTags.ResetBootCampDogTags();
		
		//remove mission items from inventory
		PlayerInventory.ResetMissionItemsToDefault();
		PlayerPurchasedStuff.clearSpendables();
		
		LevelStatics.isLevelStarted = false;

		// Only raises campaign progress; a player already past the first level keeps their
		// progress.
		if (MenuProperties.isTutorialAccomplished && MenuProperties.campaignProgress < 1) {
			MenuProperties.nextLevel = 1;
			MenuProperties.campaignProgress = 1;
		}

		//we shouldnt care if we won or lost this tutorial
		SaveSystem.Save();

		//stop animations from fucking around
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiers.Length; i++) {
			// Stops animations on every remaining soldier before the scene change.
			soldiers[i].animation.Stop();
		}

		if (!isLoadMainMenu && !MenuProperties.isTutorialAccomplished) { //if tutorial is not accomplished and loadMainMenu == false - player just died and we just load main menu
			isLoadMainMenu = true;
		}
		
		// Three outcomes: a loss or a replay goes to the main menu, a first win goes to
		// chapter1_intro, and a first win after the intro was already shown also goes to the main
		// menu. Each loads LevelLoadingScene with the target in nextLevelStr.
		if (isLoadMainMenu) {
			string levelName = "MainMenuNew";
			MenuProperties.nextLevelStr = levelName;
			Application.LoadLevel("LevelLoadingScene");
		} else {
			if (MenuProperties.isChapterIntroShown[0] == true) {
				string levelName = "MainMenuNew";
				MenuProperties.nextLevelStr = levelName;
				Application.LoadLevel("LevelLoadingScene");
			} else {
				// Marking the intro as shown means later completions skip it.
				MenuProperties.isChapterIntroShown[0] = true;
				string levelName = "chapter1_intro";
				MenuProperties.nextLevelStr = levelName;
				Application.LoadLevel("LevelLoadingScene");
			}
		}
	}

	public bool IsLandingZoneActive () {
		return isLandingZoneActivated;
	}

	#region GAME OVER STUFF
	/// <summary>
	/// A loss is declared only when no Soldier-tagged objects exist at all.
	/// </summary>
	private void CheckSoldiers () {
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		
		if (soldiers.Length == 0) {
			//game has ended due to all soldiers death
			Instantiate(levelEndLoseAudio);
			// Setting the level off stops further polling, so the lose audio and both coroutines
			// start once.
			LevelStatics.isLevelGameOn = false;

			StartCoroutine(WaitToShowFailNotification(waitToShowFailNotificationTime));
			StartCoroutine(WaitToEndLevel(this.levelEndTime));
		}
	}

	IEnumerator WaitToShowFailNotification (float seconds) {
		yield return new WaitForSeconds (seconds);

		// The notification is queued only if no earlier fail notification was shown.
		if (!isFailShown) {
			isFailShown = true;
			NotificationMessage failNotification = new NotificationMessage (TextManager.GetText("NOTIFICATION_TUTORIAL_FAILED"), GameSettings.notificationMissionFailOrSuccessTime, new Vector3(12.5f, 70.0f, 0), true, NotificationMessage.MessagePriority.Normal, "missionnegativeez");
			NotificationManagerNew.AddNotificationMessageToQueue("oneattime", failNotification);
		}
	}
	#endregion
	#endregion

	#region SHOW HIDE TUTORIAL TEXT
	/// <summary>
	/// Both toggles are null-checked, so they do nothing before ActivateTutorialText has found the
	/// children.
	/// </summary>
	public void ShowTextAndBackground () {
		if (tutorialTextTransform != null) {
			tutorialTextTransform.renderer.enabled = true;
		}
		if (tutorialTextBackgroundTransform != null) {
			tutorialTextBackgroundTransform.renderer.enabled = true;
		}
	}

	public void HideTextAndBackground () {
		if (tutorialTextTransform != null) {
			tutorialTextTransform.renderer.enabled = false;
		}
		if (tutorialTextBackgroundTransform != null) {
			tutorialTextBackgroundTransform.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Removes the handler added in ActivateTutorialMovePoint, so onCheck does not keep calling
	/// ReWrite on this destroyed component.
	/// </summary>
	private void OnDestroy () {
		MenuProperties.onCheck -= ReWrite;
	}
	#endregion
}
