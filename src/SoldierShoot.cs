/*
 * Turns player input into squad actions: mouse clicks, single touches, a down swipe or cover key,
 * and a gamepad trigger and right stick become taking cover, normal fire at a picked target, and
 * special weapons (grenade, bazooka, air strike) aimed with an on-screen meter. Each frame Update
 * handles the cover gesture first and returns early when it fires. Otherwise it calls
 * HandleShooting, which raycasts the input point and passes hits to ShootSpecialWeapon or
 * ShootNormalWeapon. Those spend inventory and start delayed coroutines per shooter. Fields such
 * as drawMeter, shootSpecialWeapon, joystickFiring and canTakeNextCommand carry aiming and
 * input-lock state between frames.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Soldier/SoldierShoot")]
public class SoldierShoot : MonoBehaviour
{
	public enum SoldierShootMode
	{
		SingleRound,
		EndlessRound
	}
	
	public static SoldierShootMode soldierShootMode = SoldierShootMode.SingleRound;
	
	public float grenadeExplosionTime = 2.0f;
	public float grenadeVelocity = 40.0f;
	public float grenadeAngle = 50.0f;
	public Transform grenadePrefab;
	
	public float bazookaRelativeForce = 3000.0f;
	public float bazookaExplosionTime = 2.0f;
	public Transform bazookaPrefab;

	/// <summary>
	/// Start replaces this reference with the spawned instance, so after Start it points at the
	/// scene copy rather than the asset.
	/// </summary>
	public Transform specialWeaponMeterPrefab;
	/// <summary>
	/// GUITexture of the spawned meter. Update moves it to the aim point and resizes its pixelInset
	/// each frame to make it pulse; ResetMeterValues and Update's else branch hide it, and both
	/// read it without a null check.
	/// </summary>
	private GUITexture specialWeaponMeter;
	/// <summary>
	/// Set by Update once the meter shows for a weapon the player owns, cleared by
	/// ResetMeterValues. While true the cover gesture is ignored, and a touch release fires the
	/// special weapon rather than normal fire.
	/// </summary>
	private bool shootSpecialWeapon = false;
	/// <summary>
	/// Set by StartMeterDrawing and cleared by ResetMeterValues; Update shows the meter only while
	/// this is true and the active weapon is owned.
	/// </summary>
	private bool drawMeter = false;
	
	/// <summary>
	/// Meter position in viewport units, 0 to 1 across the screen; e.g. a touch at x = 480 on a 960
	/// pixel wide screen gives 0.5.
	/// </summary>
	private float meterPositionX;
	private float meterPositionY;
	
	private SoldierMove soldierMoveScript;
	
	public float meterSizeHeightFactor = 0.3f;
	public float meterMinSizeFactor = 0.9f;
	
	/// <summary>
	/// Width over height of the meter, 256/256 = 1 with the defaults, so the resized meter stays
	/// square.
	/// </summary>
	private float meterAspectRatio;
	/// <summary>
	/// Only the ratio of these two values is used; neither size is applied directly.
	/// </summary>
	private float meterWidth = 256.0f;
	private float meterHeight = 256.0f;
	
	/// <summary>
	/// Pulse bounds in pixels: the max is the height set in Start, the min is that times
	/// meterMinSizeFactor; e.g. a 720 pixel screen gives 216 and 194.4 with the defaults.
	/// </summary>
	private float meterHeightMaxSizeInAnimation;
	private float meterHeightMinSizeInAnimation;
	
	private Rect newPixelInset;
	/// <summary>
	/// Direction of the pulse; Update flips it when the height reaches either bound.
	/// </summary>
	private bool isAnimationGoingSmaller = true;
	
	/// <summary>
	/// With the 21.6 pixel span from the example above, one shrink or grow lasts about 21.6/250 =
	/// 0.09 s.
	/// </summary>
	public float meterAnimationSpeed = 250.0f; //pixels in one second
	
	//text bar on right side of screen notifies current special weapon now
	public Ammunition.AmmunitionType activeAmmunition;
	
	public AudioClip[] shootYellAudioClips;
	
	public Transform shootYell;
	
	/// <summary>
	/// Seconds Update counts down after a yell before canShootYell is set again; PlayShootYell
	/// refills the counter on every call.
	/// </summary>
	public float shootYellCooldown = 2.0f;
	
	private float shootYellCooldownCounter = 0.0f;
	
	/// <summary>
	/// Chance from 0 to 1 that a shoot yell still plays while the cooldown runs, compared against
	/// Random.value in PlayShootYell.
	/// </summary>
	public float possibilityToShootYellInCooldown = 0.3f;
	
	private bool canShootYell = true;
	
	/// <summary>
	/// Inspector volume of the spawned source. Each play sets volume to this times the effect
	/// setting, so repeated plays do not shrink it and setting changes take effect.
	/// </summary>
	private float shootYellAudioOriginalVolume;
	
	public AudioClip[] coverYellAudioClips;
	
	public Transform coverYell;
	
	private float coverYellAudioOriginalVolume;
	
	/// <summary>
	/// -1 means no normal shot has fired at once yet; otherwise it holds Time.time of the last tap
	/// allowed to fire at once.
	/// </summary>
	private float lastNormalWeaponShootingTime = -1.0f;
	
	/// <summary>
	/// A newly picked target fires at once only when more than this many seconds have passed since
	/// lastNormalWeaponShootingTime.
	/// </summary>
	private float normalWeaponShootingTouchCooldown = 1.0f;
	
	/// <summary>
	/// Seconds between the squad starting to fire and nearby enemies being notified in
	/// WaitToTellEnemyWeaponShot.
	/// </summary>
	public float waitTimeToTellWeaponShot = 0.5f;
	
	public Transform airStrikeHitPositionIndicator;
	
	/// <summary>
	/// Pool made in Start and reused by every air strike: each strike moves the same instances, so
	/// the pool size is also the number of strike points.
	/// </summary>
	private Transform[] airStrikeHitPositionIndicators;
	
	/// <summary>
	/// Height added above the ground point when placing each air strike indicator.
	/// </summary>
	public float airStrikeHitPositionIndicatorPositionY = 0.7f;
	
	public float airStrikeHitPositionIndicatorLifeTime = 2.5f;
	
	public Transform airStrikeAmmoPrefab;
	
	public AudioClip[] airStrikeLaunchAudioClips;
	
	private RaycastHit airStrikeRayHit;
	
	//delay between telling everyone near an airstrike has landed and playing sound 
	public float airStrikeAudioDelay = 2.0f;
	
	/// <summary>
	/// When false, touch, mouse and right-stick normal fire are skipped; special weapons still
	/// fire.
	/// </summary>
	public bool useSoldierShoot = true;
	
	public bool instantiateMultiplierText = false;
	
	public GameObject multiplierTextPrefab; 
	
	/// <summary>
	/// Largest distance from the strike centre for an indicator; each indicator gets Random.value
	/// times this.
	/// </summary>
	public float randomDistanceFromCenter = 10.0f;

    /// <summary>
    /// Start overwrites any inspector value with a scene lookup. Each assignment of
    /// activeAmmunition in this class is followed by SelectSpecialWeapon on it.
    /// </summary>
    public InGameButtonsNew buttons;

    /// <summary>
    /// Update picks the first weapon only once buttons is found, then sets this so the pick is not
    /// repeated.
    /// </summary>
    private bool activeAmmunitionInit = false;
	
	/// <summary>
	/// True from trigger press until trigger release fires or B cancels. While true the right stick
	/// moves the meter, and right-stick normal fire is skipped.
	/// </summary>
	private bool joystickFiring = false;
	
	/// <summary>
	/// Set by a B cancel and held until the trigger drops below 0.5, so a trigger still held after
	/// cancelling does not restart aiming at once.
	/// </summary>
	private bool joystickFiringCancel = false;
	
	/// <summary>
	/// Stick step per frame is axis times this over 10; a full push moves the meter 0.01 of the
	/// screen per frame.
	/// </summary>
	private float joystickSpecialWeaponMeterSpeed = 0.1f;
	
	private float joystickSpecialWeaponMeterDistance = 0.0f;
	
	private Vector2 joystickSpecialWeaponMeterDirection = new Vector2(0.0f,1.0f);

	/// <summary>
	/// Countdowns for right-stick fire, indexed by position in the Soldier-tagged array, with index
	/// 0 also used for the vehicle. Start replaces the array with ten random values from 0 to 0.5
	/// s.
	/// </summary>
	public float[] m_shootCooldown;

	/// <summary>
	/// Empty scene object made in Start. It is moved to the right-stick aim point so shooters can
	/// be given a Transform target.
	/// </summary>
	private Transform shootingTransform = null;

	/// <summary>
	/// Object whose AttackIndicator is shown. A different target hides the old one first, and
	/// tapping the same target again never fires at once.
	/// </summary>
	private GameObject lastNormalWeaponTarget = null;


	/// <summary>
	/// These three flags are only ever set true; HandleAllSpecialWeaponsShotAtThisLevel reads all
	/// three together.
	/// </summary>
	private bool grenadeUsedAtThisLevel = false;

	private bool bazookaUsedAtThisLevel = false;

	private bool airstrikeUsedAtThisLevel = false;

	/// <summary>
	/// isBootCampNextTaskDone makes the cover tutorial step advance only once.
	/// </summary>
	private bool isBootCampLevel = false;
	private bool isBootCampNextTaskDone = false;
	
	private bool useSoldierHelicopterMove = false;
	public Transform soldierHelicopter;
	private SoldierHelicopter soldierHelicopterScript;
	
	/// <summary>
	/// Input lock checked at the top of Update. DoNotTakeCommand clears it, as does
	/// ShootNormalWeapon when a soldier must first get up; WaitToResetCanTakeNextCommand sets it
	/// again.
	/// </summary>
	private bool canTakeNextCommand = true;
	/// <summary>
	/// ExitCover's result is scaled by this; e.g. a returned 1.2 gives a 0.6 s wait before shooting
	/// and before input is taken again.
	/// </summary>
	private float waitTimeGetUpFactor = 0.5f;

	void Start () 
	{

		// A helicopter reference switches on helicopter movement and caches its script.
		if(soldierHelicopter != null)
		{
			useSoldierHelicopterMove = true;
			soldierHelicopterScript = soldierHelicopter.GetComponent<SoldierHelicopter>();			
		}
		
		// Boot camp is detected by comparing the loaded scene's name, which decides whether the
		// cover gesture advances the tutorial.
		if(Application.loadedLevelName == GameSettings.bootCampSceneName)
		{
			isBootCampLevel = true;
		}
		
        // Found here rather than set in the inspector; Update delays the first weapon pick until
        // this lookup succeeds.
        buttons = FindObjectOfType<InGameButtonsNew>();

		// SoldierMove sits on the Features-tagged object. If that is missing soldierMoveScript
		// stays null, and the cover gesture and shot paths call DoNotTakeNextTouch on it
		// unchecked.
		GameObject gvFeatures = GameObject.FindGameObjectWithTag("Features");

		if(gvFeatures != null)
		{
			soldierMoveScript = gvFeatures.transform.GetComponent<SoldierMove>();
		}

		// new GameObject creates an empty scene object, whose Transform serves as a movable aim
		// target.
		shootingTransform = new GameObject().transform;

		//special weapon meter
		if(specialWeaponMeterPrefab != null)
		{
			// The instance keeps the prefab rotation and sits at the origin until
			// StartMeterDrawing places it.
			specialWeaponMeterPrefab = (Transform) Instantiate(specialWeaponMeterPrefab, Vector3.zero, specialWeaponMeterPrefab.rotation);
			specialWeaponMeter = specialWeaponMeterPrefab.guiTexture;
			
			// Sizes follow screen height: height is Screen.height times meterSizeHeightFactor and
			// width follows from the ratio.
			meterAspectRatio = meterWidth/meterHeight;
			
			//set meter size based on screen size for different screen sizes
			newPixelInset = specialWeaponMeter.guiTexture.pixelInset;
			//new screen height
			newPixelInset.height = Screen.height*meterSizeHeightFactor;
			// Negative half sizes centre the texture on its position; e.g. a 216 pixel meter gets
			// x = y = -108.
			newPixelInset.width = newPixelInset.height*meterAspectRatio;
			newPixelInset.x = newPixelInset.width*-0.5f;
			newPixelInset.y = newPixelInset.height*-0.5f;
			specialWeaponMeter.guiTexture.pixelInset = newPixelInset;
			
			//max size in animation
			meterHeightMaxSizeInAnimation = newPixelInset.height;
			
			//min size in animation
			meterHeightMinSizeInAnimation = meterHeightMaxSizeInAnimation*meterMinSizeFactor;
			
		}
		
		// The yell source is spawned once, plays only on demand and never loops. Its cooldown
		// counter starts full.
		if(shootYell != null)
		{
			shootYell = (Transform) Instantiate(shootYell, transform.position, shootYell.rotation);
			shootYell.audio.playOnAwake = false;
			shootYell.audio.loop = false;
			shootYellAudioOriginalVolume = shootYell.audio.volume;
			shootYell.audio.volume *= GameSettings.audioEffectVolume;
			shootYellCooldownCounter = shootYellCooldown;
		}
		
		// Cover yells use their own spawned source, set up the same way as the shoot yell but with
		// no cooldown.
		if(coverYell != null)
		{
			coverYell = (Transform) Instantiate(coverYell, transform.position, coverYell.rotation);
			coverYell.audio.playOnAwake = false;
			coverYell.audio.loop = false;
			coverYellAudioOriginalVolume = coverYell.audio.volume;
			coverYell.audio.volume *= GameSettings.audioEffectVolume;
		}
		
		// CallAirStrike loops over this array, so its length fixes the number of points per
		// strike.
		airStrikeHitPositionIndicators = new Transform[5];
		airStrikeHitPositionIndicator.GetComponent<ParticleEmitter>().emit = false;
		for(int i=0; i < airStrikeHitPositionIndicators.Length; ++i)
		{	
			airStrikeHitPositionIndicators[i] = (Transform) Instantiate(airStrikeHitPositionIndicator, Vector3.zero, airStrikeHitPositionIndicator.rotation);
		}
		
		//multiplier text
		if(instantiateMultiplierText && multiplierTextPrefab != null)
		{
			// Multiplier text is spawned at the prefab's own position and rotation; no reference
			// is kept.
			Instantiate(multiplierTextPrefab, multiplierTextPrefab.transform.position, multiplierTextPrefab.transform.rotation);
		}


		// Random starting offsets spread the first right-stick shots of the squad over 0 to 0.5 s.
		m_shootCooldown = new float[10];
		for(int i = 0; i < 10; i++) {
			m_shootCooldown[i] = Random.Range(0f,0.5f);
		}
	}

	/// <summary>
	/// Runs input for one frame. The first weapon pick waits for buttons; then, if input is
	/// allowed, it handles cover, shooting, trigger aiming, meter movement and pulsing, and the
	/// yell cooldown, in that order.
	/// </summary>
	void Update () 
	{
		// Initial pick order is grenade, then bazooka, then air strike, else None.
		if(!activeAmmunitionInit && buttons != null)
		{
			//choose special weapon to activate at start
			if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Grenade))
			{
				activeAmmunition = Ammunition.AmmunitionType.Grenade;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Bazooka))
			{
				activeAmmunition = Ammunition.AmmunitionType.Bazooka;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.AirStrike))
			{
				activeAmmunition = Ammunition.AmmunitionType.AirStrike;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			else
			{
				activeAmmunition = Ammunition.AmmunitionType.None;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			activeAmmunitionInit = true;
		}
		
		// Every input below is ignored while the level is not running, while the game is paused,
		// during a command lock, or when there is no main camera. In that case the else branch at
		// the end hides a visible meter. With useSoldierShoot off only normal fire is held back.
		if(LevelStatics.isLevelGameOn && !PauseGame.IsPaused() && canTakeNextCommand && LevelStatics.myMainCamera != null)
		{
			//change weapon in current level
			if(activeAmmunition == Ammunition.AmmunitionType.None)
			{
				ChangeActiveAmmunition();
			}
			
			// The cover gesture is ignored while a special weapon is being aimed.
			if(!shootSpecialWeapon)
			{

				if(	SwipeDetector.CheckSwipe() == SwipeDetector.SwipeDirection.Down
					|| Input.GetKeyDown(KeyCode.Space)
					|| Input.GetKeyDown(KeyCode.JoystickButton1)
					)
				{
					//swipe down take cover
					
					bool isThereACoveredSoldier = false;
					
					// isThereACoveredSoldier becomes true when at least one soldier was not in
					// cover and has now been ordered to take it.
					GameObject[] gvSoldiers = GameObject.FindGameObjectsWithTag("Soldier");
					
					for(int i=0;i<gvSoldiers.Length;i++)
					{
						if(gvSoldiers[i] != null)
						{
							CharacterBase characterBase = gvSoldiers[i].transform.GetComponent<CharacterBase>();
							
							if(characterBase != null && !characterBase.isCover)
							{
								isThereACoveredSoldier = true;
								characterBase.TakeCover();
							}
						}
					}
					
					if(isThereACoveredSoldier)
					{

                        // The tutorial advances only while its current task is the cover task, and
                        // at most once per level.
                        if (!isBootCampNextTaskDone && isBootCampLevel)
                        {
							//for boot camp do
							BootCamp bootCampScript = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
							if(bootCampScript != null && bootCampScript.GetTutorialTask() == BootCamp.TutorialTasks.DuckCover)
							{
								isBootCampNextTaskDone = true;
								bootCampScript.NextTask();
							}
						}
						
						// Both scripts lock input for 0.5 s and SoldierMove ignores the touch that
						// made the swipe, then a cover yell plays.
						soldierMoveScript.DoNotTakeNextTouch();
						soldierMoveScript.DoNotTakeCommand(0.5f);
						DoNotTakeCommand(0.5f);
						PlayCoverYell();
					}
					
					// Returning skips shooting for this frame, even when every soldier was already
					// in cover.
					return;
				}
			}

			//shoot with or without special weapon
			
			float waitTimeUntilShooting = HandleShooting();

			// The outer check skips this block while input is locked, so a false value here was
			// set during this frame's HandleShooting, and one reset starts per lock.
			if(!canTakeNextCommand)
			{
				StartCoroutine(WaitToResetCanTakeNextCommand(waitTimeUntilShooting));
			}

			//cancel firing
			if(joystickFiring && Input.GetButton("B"))
			{
				// B during trigger aiming drops the aim and hides the meter without firing.
				joystickFiring = false;
				ResetMeterValues();
				joystickFiringCancel = true;
			}

			//flag reset
			if(joystickFiringCancel && Input.GetAxis("RT") < 0.5)
			{
				// Clearing the cancel flag needs the trigger released first, so one held press
				// cannot aim twice.
				joystickFiringCancel = false;
			}

			//start firing
			if(!joystickFiringCancel && !joystickFiring && Input.GetAxis("RT") > 0.5)
			{
				// Trigger aiming always starts at screen centre, 0.5 and 0.5 in viewport units.
				joystickFiring = true;
				//init stuff
				meterPositionX = 0.5f;
				meterPositionY = 0.5f;

				StartMeterDrawing();
			}

			
			//special weapon meter
			if(drawMeter && PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Grenade) && activeAmmunition == Ammunition.AmmunitionType.Grenade
			   || drawMeter && PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Bazooka) && activeAmmunition == Ammunition.AmmunitionType.Bazooka
			   || drawMeter && PlayerInventory.DoesPlayerHave(ItemBase.ItemName.AirStrike) && activeAmmunition == Ammunition.AmmunitionType.AirStrike)
			{
				// Once the meter is live, releases fire the special weapon and the cover gesture
				// is blocked.
				if(!shootSpecialWeapon)
				{
					shootSpecialWeapon = true;
				}
			
				bool shootSpecialWeaponCancelPositionCondition = false;
			
				// A moving or resting single touch drags the meter and is checked against the
				// cancel area each frame.
				if(Input.touchCount == 1)
				{
					Touch[] myTouches = Input.touches;          
					if(myTouches[0].phase == TouchPhase.Moved || myTouches[0].phase == TouchPhase.Stationary)
					{
						//special weapon cancel condition
						shootSpecialWeaponCancelPositionCondition = GameSettings.IsSpecialWeaponShootCancelPosition(myTouches[0].position.x, myTouches[0].position.y);
						
						//special weapon shoot
						meterPositionX = myTouches[0].position.x/Screen.width;
						meterPositionY = myTouches[0].position.y/Screen.height;
						
					}
				}
			
				//joystick

				if(!joystickFiring)
				{
					//special weapon cancel condition
					shootSpecialWeaponCancelPositionCondition = GameSettings.IsSpecialWeaponShootCancelPosition(Input.mousePosition.x, Input.mousePosition.y);
						
					//special weapon shoot
					meterPositionX = Input.mousePosition.x/Screen.width;
					meterPositionY = Input.mousePosition.y/Screen.height;
				}
				else
				{
					// Stick input below 0.4 is ignored as dead zone, and Clamp01 keeps the meter
					// on screen.
					if(Mathf.Abs(Input.GetAxis("RStickX")) > 0.4)
					{
						meterPositionX = Mathf.Clamp01(meterPositionX + Input.GetAxis("RStickX")*joystickSpecialWeaponMeterSpeed/10.0f);
					}
					if(Mathf.Abs(Input.GetAxis("RStickY")) > 0.4)
					{
						meterPositionY = Mathf.Clamp01(meterPositionY + Input.GetAxis("RStickY")*joystickSpecialWeaponMeterSpeed/10.0f);
					}
				}
			
				// Mouse input runs after the touch step, so when both exist the mouse value is the
				// one used here. The meter is placed in viewport units, which GUITexture positions
				// use.
				specialWeaponMeter.transform.position = new Vector3(meterPositionX,meterPositionY,0);
			
				// The meter is switched on again every frame, so hiding it in the cancel area
				// lasts only while the pointer stays there.
				if(!specialWeaponMeter.enabled)
				{
					specialWeaponMeter.enabled = true;
				}
			
				if(shootSpecialWeaponCancelPositionCondition)
				{
					specialWeaponMeter.enabled = false;
				}
			
			
				//meter starting animation
				if(isAnimationGoingSmaller)
				{
					// Shrinks by deltaTime times meterAnimationSpeed and recentres each frame;
					// e.g. at 60 fps and 250 pixels per second the height drops about 4.2 pixels
					// per frame.
					newPixelInset = specialWeaponMeter.guiTexture.pixelInset;
					//new screen height
					newPixelInset.height -= Time.deltaTime*meterAnimationSpeed;
					newPixelInset.width = newPixelInset.height*meterAspectRatio;
					newPixelInset.x = newPixelInset.width*-0.5f;
					newPixelInset.y = newPixelInset.height*-0.5f;
					specialWeaponMeter.guiTexture.pixelInset = newPixelInset;
					
					//smallest size
					if(specialWeaponMeter.guiTexture.pixelInset.height <= meterHeightMinSizeInAnimation)
					{
						isAnimationGoingSmaller = false;
					}
					
				}
				else
				{
					// Grows at the same rate until the max height, then the shrink phase starts
					// again.
					newPixelInset = specialWeaponMeter.guiTexture.pixelInset;
					//new screen height
					newPixelInset.height += Time.deltaTime*meterAnimationSpeed;
					newPixelInset.width = newPixelInset.height*meterAspectRatio;
					newPixelInset.x = newPixelInset.width*-0.5f;
					newPixelInset.y = newPixelInset.height*-0.5f;
					specialWeaponMeter.guiTexture.pixelInset = newPixelInset;
					
					//biggest size
					if(specialWeaponMeter.guiTexture.pixelInset.height >= meterHeightMaxSizeInAnimation)
					{
						isAnimationGoingSmaller = true;
					}
				}
			}
			
			
			// The counter runs only after a yell has cleared canShootYell; at zero it refills and
			// yells are allowed again.
			if(!canShootYell)
			{
				//yell cooldown
				if(shootYellCooldownCounter <= 0.0f)
				{
					//reset shoot yell cooldown
					shootYellCooldownCounter = shootYellCooldown;
					canShootYell = true;
				}
				else
				{
					shootYellCooldownCounter -= Time.deltaTime;
				}
			}

		}
		else if(specialWeaponMeter.enabled)
		{
			//reset meter values
			joystickFiring = false;
			// Reached when any part of the outer check fails while the meter is visible; trigger
			// aiming is dropped along with the meter.
			ResetMeterValues();
		}
	}
	
	/// <summary>
	/// Spends one grenade and returns true, or returns false with nothing changed when none are
	/// left. remaining is the count before spending minus one, so the weapon switches just as the
	/// last grenade is thrown.
	/// </summary>
	private bool UseGrenade()
	{
		int remaining = PlayerInventory.GetAmount(ItemBase.ItemName.Grenade);
		
		if(remaining > 0)
		{
			//use one of grenades
			--remaining;
			
			//storage - save in storage
			PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.Grenade);
			
			//do your grenade operations if no granade remains;
			if(remaining <= 0)
			{

				// Fallback order after grenades is bazooka, then air strike, else None.
				if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Bazooka))
				{
					activeAmmunition = Ammunition.AmmunitionType.Bazooka;
                    buttons.SelectSpecialWeapon(activeAmmunition);
				}
				else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.AirStrike))
				{
					activeAmmunition = Ammunition.AmmunitionType.AirStrike;
                    buttons.SelectSpecialWeapon(activeAmmunition);
				}
				else
				{
					activeAmmunition = Ammunition.AmmunitionType.None;
                    buttons.SelectSpecialWeapon(activeAmmunition);
				}
			}
			
			//used granade
			return true;
		}
		else
		{
			//no grenade to use
			return false;
		}
	}
	
	/// <summary>
	/// Same as UseGrenade for bazookas; the fallback after the last one is air strike, then
	/// grenade, else None.
	/// </summary>
	private bool UseBazooka()
	{
		int remaining = PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka);
		
		if(remaining > 0)
		{
			//use one of bazookas
			--remaining;
			
			//storage - save in storage
			PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.Bazooka);
			
			//do your granade operations if no bazooka remains;
			if(remaining <= 0)
			{
				if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.AirStrike))
				{
					activeAmmunition = Ammunition.AmmunitionType.AirStrike;
                    buttons.SelectSpecialWeapon(activeAmmunition);
				}
				else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Grenade))
				{
					activeAmmunition = Ammunition.AmmunitionType.Grenade;
                    buttons.SelectSpecialWeapon(activeAmmunition);
				}
				else
				{
					activeAmmunition = Ammunition.AmmunitionType.None;
                    buttons.SelectSpecialWeapon(activeAmmunition);
				}
			}
			
			//used bazooka
			return true;
		}
		else
		{
			//no granade to use
			return false;
		}
	}
	
	/// <summary>
	/// Same pattern for air strikes; the fallback after the last one is grenade, then bazooka, else
	/// None, which completes the grenade, bazooka, air strike rotation.
	/// </summary>
	private bool UseAirStrike()
	{
		int remaining = PlayerInventory.GetAmount(ItemBase.ItemName.AirStrike);
		
		if(remaining > 0)
		{
			//use one of bazookas
			--remaining;
			
			//storage - save in storage
			PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.AirStrike);
			
			//do your granade operations if no bazooka remains;
			if(remaining <= 0)
			{
				if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Grenade))
				{
					activeAmmunition = Ammunition.AmmunitionType.Grenade;
                    buttons.SelectSpecialWeapon(activeAmmunition);
				}
				else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Bazooka))
				{
					activeAmmunition = Ammunition.AmmunitionType.Bazooka;
                    buttons.SelectSpecialWeapon(activeAmmunition);
				}
				else
				{
					activeAmmunition = Ammunition.AmmunitionType.None;
                    buttons.SelectSpecialWeapon(activeAmmunition);
				}
			}
			
			//used bazooka
			return true;
		}
		else
		{
			//no granade to use
			return false;
		}
	}
	
	//check if it is called by last call and there are all three types of special weapons
	private void HandleAllSpecialWeaponsShotAtThisLevel()
	{


		// Zombie missions never count toward the achievement.
		if(MenuProperties.nextMissionIsZombie)
		{
			return;
		}



		// Because the flags stay set, every special shot in the level after all three types have
		// fired calls IncreaseAndCheck again.
		if(grenadeUsedAtThisLevel && bazookaUsedAtThisLevel && airstrikeUsedAtThisLevel)
		{
			//give achievement
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.DIVERSE_TACTICS);	
		}
	}
	
	/// <summary>
	/// Steps to the next owned weapon in the order grenade, bazooka, air strike, wrapping round. If
	/// no other weapon is owned the current one stays, even when it is used up.
	/// </summary>
	public void ChangeActiveAmmunition()
	{
		// From None the first owned weapon is chosen, in the order grenade, bazooka, air strike;
		// if none is owned it stays None.
		switch(activeAmmunition)
		{
		case Ammunition.AmmunitionType.Grenade:
			if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Bazooka))
			{
				activeAmmunition = Ammunition.AmmunitionType.Bazooka;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.AirStrike))
			{
				activeAmmunition = Ammunition.AmmunitionType.AirStrike;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			break;
		case Ammunition.AmmunitionType.Bazooka:
			if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.AirStrike))
			{
				activeAmmunition = Ammunition.AmmunitionType.AirStrike;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Grenade))
			{
				activeAmmunition = Ammunition.AmmunitionType.Grenade;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			break;
		case Ammunition.AmmunitionType.AirStrike:
			if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Grenade))
			{
				activeAmmunition = Ammunition.AmmunitionType.Grenade;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Bazooka))
			{
				activeAmmunition = Ammunition.AmmunitionType.Bazooka;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			break;
		default:
			if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Grenade))
			{
				activeAmmunition = Ammunition.AmmunitionType.Grenade;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Bazooka))
			{
				activeAmmunition = Ammunition.AmmunitionType.Bazooka;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			else if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.AirStrike))
			{
				activeAmmunition = Ammunition.AmmunitionType.AirStrike;
                buttons.SelectSpecialWeapon(activeAmmunition);
			}
			break;
		}
	}
	
	/// <summary>
	/// Ends aiming. It clears both meter flags, hides the meter, and lets SoldierMove move again,
	/// undoing the block StartMeterDrawing sets for touch and mouse aiming.
	/// </summary>
	private void ResetMeterValues()
	{
		shootSpecialWeapon = false;
	
		drawMeter = false;
		specialWeaponMeter.enabled = false;
		
		if(soldierMoveScript != null)
		{
			soldierMoveScript.allowMove = true;
		}
	}
	
	/// <summary>
	/// Reads the mouse, a single touch and the gamepad, and returns the get-up wait from
	/// ShootNormalWeapon, or 0 when there was no normal shot.
	/// </summary>
	private float HandleShooting()
	{
		float waitTimeUntilShooting = 0.0f;
		
	
		// Right-click fires the special weapon at the cursor at once, with no meter and no
		// cancel-area check.
		if(Input.GetMouseButtonDown(1))
		{
			
			RaycastHit hit = new RaycastHit();
			Ray ray = LevelStatics.myMainCamera.ScreenPointToRay(Input.mousePosition);
			
			if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy) )
			{					
				ShootSpecialWeapon(hit);
			}
		}

		// A left release fires the special weapon only while aiming and outside the cancel area;
		// aiming is reset on every left release.
		if (Input.GetMouseButtonUp(0))
		{
			if(shootSpecialWeapon)
			{
				if(!GameSettings.IsSpecialWeaponShootCancelPosition(Input.mousePosition.x, Input.mousePosition.y))
				{
					
					RaycastHit hit = new RaycastHit();
					Ray ray = LevelStatics.myMainCamera.ScreenPointToRay(Input.mousePosition);
					
					if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy) )
					{
						ShootSpecialWeapon(hit);
					}
				}
			}
			
			ResetMeterValues();
		}
		
		// Only single-touch input is read, and a touch end resets aiming whichever branch ran.
		if(Input.touchCount == 1)
		{
			Touch[] myTouches = Input.touches;

			if(myTouches[0].phase == TouchPhase.Ended)
			{
				// The special weapon is fired when aiming and outside the cancel area. Otherwise
				// normal fire is tried at allowed positions.
				if(shootSpecialWeapon && !GameSettings.IsSpecialWeaponShootCancelPosition(myTouches[0].position.x, myTouches[0].position.y))
				{
					RaycastHit hit = new RaycastHit();
					Ray ray = LevelStatics.myMainCamera.ScreenPointToRay(myTouches[0].position);
					
					if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy) )
					{						
						ShootSpecialWeapon(hit);
					}
				}
				else
				{
					if(useSoldierShoot && GameSettings.IsAllowableTouchPosition(myTouches[0].position.x, myTouches[0].position.y))
					{
						RaycastHit hit = new RaycastHit();
						Ray ray = LevelStatics.myMainCamera.ScreenPointToRay(myTouches[0].position);
						
						// Each NameToLayer index becomes one bit, and the OR of the four bits lets
						// the ray stop only on those layers.
						int layerMask = 1 << LayerMask.NameToLayer("RaycastColliders") | 1 << LayerMask.NameToLayer("Destructible Buildings") | 1 << LayerMask.NameToLayer("EnemyVehicles") | 1 << LayerMask.NameToLayer("Soldiers");
						
						if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, layerMask) )
						{						
							waitTimeUntilShooting = ShootNormalWeapon(hit);
						}
					}

				} 
			
				ResetMeterValues();
			}

		}

		// maxD is 0 so ChooseSoldierDistance accepts any positive range.
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		float maxD = 0.0f;
		int aimSoldierIndex;

		// Every left release passing these checks also tries normal fire, including a release that
		// just fired a special weapon above.
		if(Input.GetMouseButtonUp(0))
		{
			
			if(useSoldierShoot && GameSettings.IsAllowableTouchPosition(Input.mousePosition.x, Input.mousePosition.y))
			{
				RaycastHit hit = new RaycastHit();
				Ray ray = LevelStatics.myMainCamera.ScreenPointToRay(Input.mousePosition);
				
				int layerMask = 1 << LayerMask.NameToLayer("RaycastColliders") | 1 << LayerMask.NameToLayer("Destructible Buildings") | 1 << LayerMask.NameToLayer("EnemyVehicles") | 1 << LayerMask.NameToLayer("Soldiers");
				
				if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, layerMask) )
				{						
					waitTimeUntilShooting = ShootNormalWeapon(hit);
				}
			}
		}

		//shoot with joystick
		if(joystickFiring)
		{
			//check until key is up
			if(Input.GetAxis("RT") < 0.5)
			{					
				RaycastHit hit = new RaycastHit();

				// Meter viewport position times camera pixel size gives the screen point; e.g.
				// 0.5, 0.5 on a 1280 by 720 camera aims at 640, 360.
				float shootX = meterPositionX*LevelStatics.myMainCamera.pixelWidth;
				float shootY = meterPositionY*LevelStatics.myMainCamera.pixelHeight;

				Ray ray = LevelStatics.myMainCamera.ScreenPointToRay(new Vector3(shootX,shootY,0));

				if(Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy))
				{
					ShootSpecialWeapon(hit);

				}

				// Aiming state is reset whether or not the ray hit anything.
				ResetMeterValues();
				joystickSpecialWeaponMeterDistance = 0.0f;
				joystickFiring = false;
				joystickSpecialWeaponMeterDirection = new Vector2(0.0f,1.0f);

			}
		}
		else if(useSoldierShoot && (Mathf.Abs(Input.GetAxis("RStickX")) > 0.5f || Mathf.Abs(Input.GetAxis("RStickY")) > 0.5f))
		{

			// Aim origin is the longest-range soldier when the first soldier has a CharacterBase,
			// else the first soldier.
			if(soldiers.Length > 0)
			{
				if(soldiers[0].GetComponent<CharacterBase>() != null)
				{
					aimSoldierIndex = ChooseSoldierDistance(soldiers, maxD);
				}
				else 
				{
					aimSoldierIndex = 0;
				}


				Vector3 shootTarget = soldiers[aimSoldierIndex].transform.position;
				// Stick direction is normalized, scaled to 25 world units and mapped to X and Z;
				// e.g. stick 0.7, 0.7 gives an offset of about 17.7, 17.7, raised 0.5 in Y.
				Vector2 shootDirection = new Vector2(Input.GetAxis("RStickX"), Input.GetAxis("RStickY"));
				shootDirection.Normalize();
				shootDirection *= 25f;

				shootTarget.x += shootDirection.x;
				shootTarget.z += shootDirection.y;

				shootTarget.y += 0.5f;

				GameObject settings = GameObject.FindGameObjectWithTag("Settings");
				LevelSettings levelSettings = settings.GetComponent<LevelSettings>();

				// In levels numbered 4, 12 and 29 the first SoldierVehicle fires instead of the
				// squad.
				if(levelSettings.levelNumber == 4 || levelSettings.levelNumber == 12 || levelSettings.levelNumber == 29)
				{
						shootingTransform.position = shootTarget;

						GameObject[] gvTechs = GameObject.FindGameObjectsWithTag("SoldierVehicle");

						// The turret aims at the stick point, then switches to the nearest enemy
						// its first barrel camera sees, if any.
						SoldierTechnical soldierTechnical = gvTechs[0].GetComponent<SoldierTechnical>();

				        //aim gun

				        if (soldierTechnical != null)
				        {
				            soldierTechnical.SetShootingTarget(shootingTransform);
							soldierTechnical.RotateTurret();
							
							BarrelCamera[] gvBarrelCams = gvTechs[0].GetComponentsInChildren<BarrelCamera>();
							
							Transform closestTransform = gvBarrelCams[0].CheckEnemiesInSight(); 
							
							if(closestTransform != null)
							{
								soldierTechnical.SetShootingTarget(closestTransform);
							}

							// It fires when the countdown runs out and reloads with the vehicle's
							// cooldown plus or minus 0.1 s.
							if(m_shootCooldown[0] <= 0.0f)
							{
								soldierTechnical.RotateTurret();
								soldierTechnical.Shoot();
								m_shootCooldown[0] = soldierTechnical.shootingCooldown + Random.Range(-0.1f, 0.1f);
								
							}
							else
							{
								m_shootCooldown[0] -= Time.deltaTime;
							}
				        }
				}
				else
				{
					soldiers[aimSoldierIndex].GetComponent<CharacterSoldier>().AimBarrel(shootTarget);

					// The aiming soldier's first barrel camera picks one seen enemy, which every
					// squad member then fires at; with none seen they fire at the stick point.
					BarrelCamera[] gvBarrelCams = soldiers[aimSoldierIndex].GetComponentsInChildren<BarrelCamera>();

					Transform closestTransform = gvBarrelCams[0].CheckEnemiesInSight(); 

					shootingTransform.position = shootTarget;

					for(int i = 0; i < soldiers.Length; i++)
					{
						// Flamers leave cover and turn each frame, but start a new attack only
						// when not already shooting.
						CharacterSoldierFlamer soldierFlamer = soldiers[i].GetComponent<CharacterSoldierFlamer>();

						if(soldierFlamer != null)
						{
							soldierFlamer.ExitCover();
							
							RotateSoldier(soldierFlamer, closestTransform);
							
							if(!soldierFlamer.isShooting)
							{
								
								if(closestTransform != null)
								{
									soldierFlamer.DoFlamerAttack(closestTransform);
								}
								else
								{
									soldierFlamer.DoFlamerAttack(shootingTransform);
								} 
							}
							
						}
						else if(soldiers[i].GetComponent<CharacterSoldier>() != null)
						{
							CharacterSoldier characterSoldier = soldiers[i].GetComponent<CharacterSoldier>();
						
							//exit cover
							characterSoldier.ExitCover();
						
							RotateSoldier(characterSoldier, closestTransform);

							// Each rifle soldier keeps its own countdown; e.g. a 0.3 s cooldown
							// schedules its next shot 0.2 to 0.4 s later.
							if(m_shootCooldown[i] <= 0.0f)
							{

								if(closestTransform != null)
								{
									characterSoldier.SetShootingTarget(closestTransform);
								}
								else
								{
									characterSoldier.SetShootingTarget(shootingTransform);
								}
								
								characterSoldier.ShootBullet();
								m_shootCooldown[i] = characterSoldier.shootingCooldown + Random.Range(-0.1f, 0.1f);
							}
							else
							{
								m_shootCooldown[i] -= Time.deltaTime;
							}

							// The moving shoot clip is used only when it exists and the soldier is
							// moving.
							if(characterSoldier.animation["shoot_idle_move"] != null && characterSoldier.isMoving)
							{
								characterSoldier.animation.CrossFade("shoot_idle_move");
							} 
							else
							{
								characterSoldier.animation.CrossFade("shoot_idle");
							}

						}

					}
				}

			}

		}


		
		return waitTimeUntilShooting;

	}

	/// <summary>
	/// Aims at the seen target when there is one, else at the stick point held in
	/// shootingTransform; flamers come through as CharacterSoldier.
	/// </summary>
	private void RotateSoldier(CharacterSoldier characterSoldier, Transform closestTarget)
	{
		if(closestTarget != null)
		{
			//fire to transform
			characterSoldier.AimBarrel(closestTarget.position);
		}
		else
		{
			//fire to center target
			characterSoldier.AimBarrel(shootingTransform.position);
		}
	}
	
	/// <summary>
	/// After the delay, every enemy that is alive, unwounded, not shooting and not already seeing a
	/// foe, and is inside observeLongRadius of the shooter, gets a shot notification.
	/// </summary>
	private IEnumerator WaitToTellEnemyWeaponShot(float seconds, Transform shooter)
	{
		yield return new WaitForSeconds(seconds);
		
		// A shooter destroyed during the delay compares equal to null, so no one is notified.
		if(shooter != null)
		{
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
			//show fear icon on enemy who has seen
			for(int i=0;i<enemies.Length;i++)
			{
				CharacterEnemy characterEnemy = enemies[i].GetComponent<CharacterEnemy>();
				
				if(characterEnemy != null && !characterEnemy.isDead && !characterEnemy.isWounded && !characterEnemy.isShooting && !characterEnemy.GetSeesEnemy())
				{
					
					//distance is smaller than observe radius
					if((enemies[i].transform.position - shooter.position).sqrMagnitude < characterEnemy.observeLongRadius*characterEnemy.observeLongRadius)
					{
						// Squared distances avoid a square root; e.g. a radius of 20 compares
						// against 400.
						characterEnemy.ShotNotification(shooter);
					}
				}
			}
		}

	}
	
	private void TellCivilianSpecialWeaponShot(Transform shooter)
	{
		GameObject[] gosCivilian = GameObject.FindGameObjectsWithTag("Civilian");
		
		//show fear icon on enemy who has seen
		for(int i=0;i<gosCivilian.Length;i++)
		{
			CharacterCivilian characterCivilian = gosCivilian[i].GetComponent<CharacterCivilian>();
			
			if(characterCivilian != null)
			{
				//distance is smaller than observe radius
				if((gosCivilian[i].transform.position - shooter.position).sqrMagnitude < characterCivilian.observeRadius*characterCivilian.observeRadius)
				{
					characterCivilian.TriggerCharacter();
				}
			}
		}
	}


	/// <summary>
	/// The thrower is the first tagged soldier when it has a CharacterSoldier. Otherwise it is the
	/// SoldierVehicle. Ammunition is only spent when one of the two exists.
	/// </summary>
	private void ShootSpecialWeapon(RaycastHit hit)
	{
		GameObject[] gvSoldier = GameObject.FindGameObjectsWithTag("Soldier");
		GameObject gvSoldierVehicle = GameObject.FindGameObjectWithTag("SoldierVehicle");

		if (gvSoldier.Length > 0 || gvSoldierVehicle != null)
		{

			GameObject gvSoldierObject;
			if(gvSoldier.Length > 0 && gvSoldier[0] != null && gvSoldier[0].GetComponent<CharacterSoldier>() != null)
			{
				gvSoldierObject = gvSoldier[0];
			}
			else
			{
				gvSoldierObject = gvSoldierVehicle;
			}

			// gvSoldierObject is null when the first soldier lacks CharacterSoldier and no vehicle
			// exists; both lookups then give null and nothing fires.
			CharacterSoldier soldier = gvSoldierObject != null ? gvSoldierObject.GetComponent<CharacterSoldier>() : null;
			SoldierTechnical soldierTechnical = gvSoldierObject != null ? gvSoldierObject.GetComponent<SoldierTechnical>() : null;

			if(soldier != null || soldierTechnical != null)
			{

				// A weapon fires only when its Use method spends a charge; with none left the shot
				// does nothing.
				if (activeAmmunition == Ammunition.AmmunitionType.Grenade)
				{
					if(UseGrenade())
					{
						Vector3 hitPosition = hit.point;
						
						//hit point hacks
						if(hit.transform.gameObject.layer == LayerMask.NameToLayer("Vegetation"))
						{
							//do not get trees hit point because grenade cannot hit them
							hitPosition = hit.transform.position;
						}

						// A soldier is preferred over the vehicle. Both receive the thrower's
						// position, its transform, the target point and a factor of 1.
						if(soldier != null)
						{
							soldier.ThrowGrenade(gvSoldierObject.transform.position, gvSoldierObject.transform, hitPosition, 1.0f);
						}
						else if(soldierTechnical != null)
						{
							soldierTechnical.ThrowGrenade(gvSoldierObject.transform.position, gvSoldierObject.transform, hitPosition, 1.0f);
						}


		                // The flag feeds the achievement check, and SoldierMove ignores the touch
		                // that fired.
		                grenadeUsedAtThisLevel = true;
		                HandleAllSpecialWeaponsShotAtThisLevel();
		                soldierMoveScript.DoNotTakeNextTouch();
					}
				}
				else if(activeAmmunition == Ammunition.AmmunitionType.Bazooka)
				{
					if(UseBazooka())
					{
						Vector3 hitPosition = hit.point;

                        //regular hit point doesn't work for enemies, they have hat collider so instantiate object at their position
                        if (hit.transform.tag == "Enemy" || hit.transform.tag == "Civilian" ||
                            hit.transform.tag == "ExplosiveBarrel" || hit.transform.tag == "Mine" || hit.transform.tag == "Animal")
						{
							//do not get hat collider hit position
							hitPosition = hit.transform.position;
						}
						else if(hit.transform.tag == "EnemyCollider" || hit.transform.tag == "ExplosiveBarrelTouchCollider" || hit.transform.tag == "AnimalCollider")
						{
							//get root hit point
							if(hit.transform.parent != null)
							{
								// Child touch colliders use their parent's position; with no
								// parent the raw hit point stays.
								hitPosition = hit.transform.parent.position;
							}
						}
						
						if(soldier != null)
						{
							soldier.FireBazooka(gvSoldierObject.transform, gvSoldierObject.transform, hitPosition, 1.0f);
						}
						else if(soldierTechnical != null)
						{
							soldierTechnical.FireBazooka(gvSoldierObject.transform, gvSoldierObject.transform, hitPosition, 1.0f);
						}
						
						
		                bazookaUsedAtThisLevel = true;
		                HandleAllSpecialWeaponsShotAtThisLevel();
		                soldierMoveScript.DoNotTakeNextTouch();

					}
				}
				else if(activeAmmunition == Ammunition.AmmunitionType.AirStrike)
				{
					if(UseAirStrike())
					{
						// The strike centres on the raw hit point, and the shooter is handed on to
						// each ammo's SetShooter.
						CallAirStrike(hit.point, gvSoldierObject.transform);
		                airstrikeUsedAtThisLevel = true;
		                HandleAllSpecialWeaponsShotAtThisLevel();
						soldierMoveScript.DoNotTakeNextTouch();
					}
				}
			}
		}
	}

	/// <summary>
	/// Sorts the hit by collider tag into enemy colliders, other damageable child colliders,
	/// vehicles and buildings, and soldiers. Each attack case decides whether the tap may fire at
	/// once, then orders every soldier, helicopter and vehicle to engage through delayed
	/// coroutines. It then blinks and marks the target and yells.
	/// </summary>
	private float ShootNormalWeapon(RaycastHit hit)
	{

		float waitTimeUntilShooting = 0.0f;

		if(hit.collider.tag == "EnemyCollider")
		{
			CharacterBase targetCharacterBase = hit.collider.transform.parent.GetComponent<CharacterBase>();

			if(targetCharacterBase != null && !targetCharacterBase.isDead || targetCharacterBase.isWounded)
			{

				bool setCooldown = false;

				// Only a new target can fire at once, and only if no shot has fired yet or more
				// than 1 s has passed; e.g. taps on two enemies at 5.0 s and 5.6 s let only the
				// first skip its cooldown.
				if(lastNormalWeaponTarget != hit.collider.transform.parent.gameObject)
				{
					if(lastNormalWeaponShootingTime == -1.0f || (Time.time - lastNormalWeaponShootingTime > normalWeaponShootingTouchCooldown))
					{
						lastNormalWeaponShootingTime = Time.time;
						setCooldown = true;
					}
				}



				GameObject[] gosSoldier = GameObject.FindGameObjectsWithTag("Soldier");
				// randomIndex picks the one soldier that keeps the immediate shot. The others get
				// a random delay, which staggers the volley.
				int randomIndex = Functions.GetRandomIndexFromArray(gosSoldier.Length);

				for(int i = 0; i < gosSoldier.Length; i++)
				{
					CharacterSoldier soldier = gosSoldier[i].GetComponent<CharacterSoldier>();

					//shoot regular weapon
					if(soldier != null)
					{
						//make it cover
						waitTimeUntilShooting = soldier.ExitCover()*waitTimeGetUpFactor;

						// Any soldier still getting up locks input. The returned wait is the last
						// soldier's value.
						if(waitTimeUntilShooting > 0.0f)
						{
							//dismiss touches during waiting and shooting
							canTakeNextCommand = false;
						}

						StartCoroutine(WaitToStartShooting1(waitTimeUntilShooting, soldier, targetCharacterBase, setCooldown, i, randomIndex, hit, gosSoldier[i].transform));
					}
					else
					{
						SoldierHelicopter soldierHelicopter = gosSoldier[i].GetComponent<SoldierHelicopter>();
						if(soldierHelicopter != null)
						{
							// Helicopters do not leave cover, so they start with no wait.
							StartCoroutine(WaitToStartShooting1SoldierHelicopter(0.0f, soldierHelicopter, targetCharacterBase, setCooldown, i, randomIndex, hit, gosSoldier[i].transform));
						}
					}
				}



				GameObject[] gosSoldierVehicle = GameObject.FindGameObjectsWithTag("SoldierVehicle");
				// Vehicles get their own random pick, indexed within the vehicle array.
				randomIndex = Functions.GetRandomIndexFromArray(gosSoldierVehicle.Length);

				for(int i = 0; i < gosSoldierVehicle.Length; i++)
				{
					SoldierTechnical soldierTechnical = gosSoldierVehicle[i].GetComponent<SoldierTechnical>();
					
					//shoot regular weapon
					if(soldierTechnical != null)
					{
						StartCoroutine(WaitToStartShooting1SoldierVehicle(0.0f, soldierTechnical, targetCharacterBase, setCooldown, i, randomIndex, hit, gosSoldierVehicle[i].transform));
					}
				}

				//blink target
				Blink blink = hit.collider.transform.parent.GetComponent<Blink>();
				if(blink != null)
				{
					blink.HitBlink();
				}

				
				soldierMoveScript.DoNotTakeNextTouch();

				//set attack indicator
				if(lastNormalWeaponTarget != null && lastNormalWeaponTarget != hit.collider.transform.parent.gameObject)
				{
					// Switching target hides the old target's indicator before the new one is
					// shown.
					lastNormalWeaponTarget.GetComponent<AttackIndicator>().Hide();
				}
				lastNormalWeaponTarget = hit.collider.transform.parent.gameObject;
				hit.collider.transform.parent.gameObject.GetComponent<AttackIndicator>().Show();

				//show health bar		
				targetCharacterBase.ShowHealthBar();			
				
				PlayShootYell();
			}
			



		}
		else if(hit.collider.tag == "AnimalCollider" || hit.collider.tag == "ExplosiveBarrelTouchCollider" || hit.collider.tag == "DestructibleFence" || hit.collider.tag == "WeaponCollider" || hit.collider.tag == "TargetBoardCollider")
		{
			// Health is on the parent of these colliders, and targets at 0 hit points are ignored.
			Health targetHealth = hit.collider.transform.parent.GetComponent<Health>();
			
			if(targetHealth != null && targetHealth.hitPoints > 0.0f)
			{
				
				bool setCooldown = false;
				
				if(lastNormalWeaponTarget != hit.collider.transform.parent.gameObject)
				{
					if(lastNormalWeaponShootingTime == -1.0f || (Time.time - lastNormalWeaponShootingTime > normalWeaponShootingTouchCooldown))
					{
						lastNormalWeaponShootingTime = Time.time;
						setCooldown = true;
					}
				}

				GameObject[] gosSoldier = GameObject.FindGameObjectsWithTag("Soldier");
				int randomIndex = Functions.GetRandomIndexFromArray(gosSoldier.Length);

				for(int i = 0; i < gosSoldier.Length; i++)
				{
					CharacterSoldier soldier = gosSoldier[i].GetComponent<CharacterSoldier>();

					//shoot regular weapon
					if(soldier != null)
					{

						//make it cover
						waitTimeUntilShooting = soldier.ExitCover()*waitTimeGetUpFactor;
						
						if(waitTimeUntilShooting > 0.0f)
						{
							//dismiss touches during waiting and shooting
							canTakeNextCommand = false;
						}
						// Flamers are sent at the touched collider itself, while rifle soldiers
						// target its parent.
						StartCoroutine(WaitToStartShooting2(waitTimeUntilShooting, soldier, setCooldown, i, randomIndex, hit, gosSoldier[i].transform, hit.collider.transform));
					}
					else
					{
						SoldierHelicopter soldierHelicopter = gosSoldier[i].GetComponent<SoldierHelicopter>();
						if(soldierHelicopter != null)
						{
							StartCoroutine(WaitToStartShooting2SoldierHelicopter(0.0f, soldierHelicopter, setCooldown, i, randomIndex, hit, gosSoldier[i].transform));
						}
					}
				}

				GameObject[] gosSoldierVehicle = GameObject.FindGameObjectsWithTag("SoldierVehicle");
				randomIndex = Functions.GetRandomIndexFromArray(gosSoldierVehicle.Length);
				for(int i = 0; i < gosSoldierVehicle.Length; i++)
				{
					SoldierTechnical soldierTechnical = gosSoldierVehicle[i].GetComponent<SoldierTechnical>();

					//shoot regular weapon
					if(soldierTechnical != null)
					{
						StartCoroutine(WaitToStartShooting2SoldierVehicle(0.0f, soldierTechnical, setCooldown, i, randomIndex, hit, gosSoldierVehicle[i].transform));
					}
				}

				//blink target
				Blink blink = hit.collider.transform.parent.GetComponent<Blink>();
				if(blink != null)
				{
					blink.HitBlink();
				}


				soldierMoveScript.DoNotTakeNextTouch();
				
				//set attack indicator
				if(lastNormalWeaponTarget != null && lastNormalWeaponTarget != hit.collider.transform.parent.gameObject)
				{
					lastNormalWeaponTarget.GetComponent<AttackIndicator>().Hide();
				}
				lastNormalWeaponTarget = hit.collider.transform.parent.gameObject;
				hit.collider.transform.parent.gameObject.GetComponent<AttackIndicator>().Show();

				//show health bar		
				targetHealth.ShowHealthBar();			
				
				PlayShootYell();
			}
			
			
			
		}
		else if(hit.collider.tag == "EnemyDestructibleBuilding" || hit.collider.tag == "Tank" || hit.collider.tag == "Technical" || hit.collider.tag == "TrainContainer" || hit.collider.tag == "MovingBarrack" || hit.collider.tag == "Mig" || hit.collider.tag == "Destroy")
		{
			Transform target = hit.collider.transform;
			
			// Health is looked up on the collider first and then on its parent. target follows
			// whichever has it and is what gets shot, blinked and marked.
			Health targetHealth = hit.collider.transform.GetComponent<Health>();
			
			//normal attack to character - enemy, civilian, soldier
			if(targetHealth == null && hit.collider.transform.parent != null)
			{
				targetHealth = hit.collider.transform.parent.GetComponent<Health>();
				target = hit.collider.transform.parent;
			}
			
			if(targetHealth != null && targetHealth.hitPoints > 0.0f)
			{
				
				bool setCooldown = false;
				
				// The cooldown rule compares the resolved target, so a collider and its parent
				// count as the same target.
				if(lastNormalWeaponTarget != target.gameObject)
				{
					if(lastNormalWeaponShootingTime == -1.0f || (Time.time - lastNormalWeaponShootingTime > normalWeaponShootingTouchCooldown))
					{
						lastNormalWeaponShootingTime = Time.time;
						setCooldown = true;
					}
				}
				
				GameObject[] gosSoldier = GameObject.FindGameObjectsWithTag("Soldier");
				int randomIndex = Functions.GetRandomIndexFromArray(gosSoldier.Length);

				for(int i = 0; i < gosSoldier.Length; i++)
				{
					CharacterSoldier soldier = gosSoldier[i].GetComponent<CharacterSoldier>();
					
					//shoot regular weapon
					if(soldier != null)
					{
						//make it cover
						waitTimeUntilShooting = soldier.ExitCover()*waitTimeGetUpFactor;
						
						if(waitTimeUntilShooting > 0.0f)
						{
							//dismiss touches during waiting and shooting
							canTakeNextCommand = false;
						}
						StartCoroutine(WaitToStartShooting3(waitTimeUntilShooting, soldier, setCooldown, i, randomIndex, target, gosSoldier[i].transform, hit.collider.transform));
					}
					else
					{
						SoldierHelicopter soldierHelicopter = gosSoldier[i].GetComponent<SoldierHelicopter>();
						if(soldierHelicopter != null)
						{
							StartCoroutine(WaitToStartShooting3SoldierHelicopter(0.0f, soldierHelicopter, setCooldown, i, randomIndex, target, gosSoldier[i].transform));
						}
					}
				}

				GameObject[] gosSoldierVehicle = GameObject.FindGameObjectsWithTag("SoldierVehicle");
				randomIndex = Functions.GetRandomIndexFromArray(gosSoldierVehicle.Length);
				for(int i = 0; i < gosSoldierVehicle.Length; i++)
				{
					SoldierTechnical soldierTechnical = gosSoldierVehicle[i].GetComponent<SoldierTechnical>();
					
					//shoot regular weapon
					if(soldierTechnical != null)
					{
						StartCoroutine(WaitToStartShooting3SoldierVehicle(0.0f, soldierTechnical, setCooldown, i, randomIndex, target, gosSoldierVehicle[i].transform));
					}
				}

				
				//blink target
				Blink blink = target.GetComponent<Blink>();
				if(blink != null)
				{
					blink.HitBlink();
				}
				
				
				soldierMoveScript.DoNotTakeNextTouch();
				
				//set attack indicator
				if(lastNormalWeaponTarget != null && lastNormalWeaponTarget != target.gameObject)
				{
					lastNormalWeaponTarget.GetComponent<AttackIndicator>().Hide();
				}
				lastNormalWeaponTarget = target.gameObject;
				target.GetComponent<AttackIndicator>().Show();

				//show health bar		
				targetHealth.ShowHealthBar();			
				
				PlayShootYell();
			}
		}
		else if(hit.collider.tag == "Soldier")
		{
			// Tapping a soldier only shows every soldier's health bar; no one fires and 0 is
			// returned.
			GameObject[] gosSoldier = GameObject.FindGameObjectsWithTag("Soldier");

			for(int i=0; i<gosSoldier.Length; i++)
			{
				CharacterSoldier soldier = gosSoldier[i].GetComponent<CharacterSoldier>();
				
				if(soldier != null)
				{
					soldier.ShowHealthBar();
	                soldierMoveScript.DoNotTakeNextTouch();

				}

			}
			
		}

		return waitTimeUntilShooting;
	}
	
	/// <summary>
	/// Waits out the get-up time, then acts only if the shooter is alive and both the target and
	/// the hit collider still exist.
	/// </summary>
	private IEnumerator WaitToStartShooting1(float seconds, CharacterSoldier characterSoldier, CharacterBase targetCharacterBase, bool shootImmediately, int i, int randomIndex, RaycastHit hit, Transform soldier)
	{
		yield return new WaitForSeconds(seconds);
		if(characterSoldier != null && !characterSoldier.isDead && targetCharacterBase != null && hit.collider != null)
		{
			// Flamers attack the target's root transform; rifle soldiers target the collider's
			// parent.
			if(soldier.GetComponent<CharacterSoldierFlamer>() != null)
			{
				soldier.GetComponent<CharacterSoldierFlamer>().DoFlamerAttack(targetCharacterBase.transform);
			}
			else
			{

				//aim and start shooting on only first target
				characterSoldier.SetShootingTarget(hit.collider.transform.parent);
				
				if(targetCharacterBase.isWounded)
				{
					characterSoldier.canHitWounded = true;
					
					//remove normal hit collider that has layer to be hit by bullet
					Destroy(hit.collider.transform.parent.collider);
					
					//enable wounded collider (for bullet system)
					hit.collider.transform.parent.Find("root_bone/pelvis_bone/WoundedHitCollider").collider.enabled = true;
				}
				
				// A full shot count starts a burst, which the soldier fires on its own cooldown.
				characterSoldier.isShooting = true;
				characterSoldier.SetShootCount(characterSoldier.maxShootCount);
				
				// The immediate reset runs first, so a soldier not chosen by randomIndex still
				// gets a random delay even when shootImmediately is true; e.g. a 1.0 s cooldown
				// gives 0 to 1 s.
				if(shootImmediately)
				{
					//shoot immediately
					characterSoldier.SetShootingCooldownCounter(0.0f);
				}
				
				//not the first selected soldier then prolong cooldown randomly
				if(i != randomIndex)
				{
					characterSoldier.SetShootingCooldownCounter(Random.Range(0.0f, characterSoldier.shootingCooldown));
				}
			}
            //show health bar		
            characterSoldier.ShowHealthBar();
			
			// Enemies learn of the shot waitTimeToTellWeaponShot seconds after this soldier
			// starts.
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, soldier));
		}
	}
	
	/// <summary>
	/// Same as WaitToStartShooting1 for targets without a CharacterBase, so there is no wounded
	/// handling; flamers attack the touched collider.
	/// </summary>
	private IEnumerator WaitToStartShooting2(float seconds, CharacterSoldier characterSoldier, bool shootImmediately, int i, int randomIndex, RaycastHit hit, Transform soldier, Transform target)
	{
		yield return new WaitForSeconds(seconds);
		if(characterSoldier != null && !characterSoldier.isDead && hit.collider != null)
		{
			if(soldier.GetComponent<CharacterSoldierFlamer>() != null)
			{
				soldier.GetComponent<CharacterSoldierFlamer>().DoFlamerAttack(target);
			}
			else
			{
				
				
				//aim and start shooting on only first target
				characterSoldier.SetShootingTarget(hit.collider.transform.parent);
				
				characterSoldier.isShooting = true;
				characterSoldier.SetShootCount(characterSoldier.maxShootCount);
				
				if(shootImmediately)
				{
					//shoot immediately
					characterSoldier.SetShootingCooldownCounter(0.0f);
				}
				
				//not the first selected soldier then prolong cooldown randomly
				if(i != randomIndex)
				{
					characterSoldier.SetShootingCooldownCounter(Random.Range(0.0f, characterSoldier.shootingCooldown));
				}
			}
            //show health bar		
            characterSoldier.ShowHealthBar();
			
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, soldier));
		}
	}
	
	private IEnumerator WaitToStartShooting3(float seconds, CharacterSoldier characterSoldier, bool shootImmediately, int i, int randomIndex, Transform hitTransform, Transform soldier, Transform target)
	{
		yield return new WaitForSeconds(seconds);
		// The check reads the collider on the target object itself, which is the resolved target
		// from ShootNormalWeapon.
		if(characterSoldier != null && !characterSoldier.isDead && hitTransform.collider != null)
		{
			if(soldier.GetComponent<CharacterSoldierFlamer>() != null)
			{
				soldier.GetComponent<CharacterSoldierFlamer>().DoFlamerAttack(target);
			}
			else
			{
				//aim and start shooting on only first target
				characterSoldier.SetShootingTarget(hitTransform);
				characterSoldier.isShooting = true;
				characterSoldier.SetShootCount(characterSoldier.maxShootCount);
				
				if(shootImmediately)
				{
					//shoot immediately
					characterSoldier.SetShootingCooldownCounter(0.0f);
				}
				
				//not the first selected soldier then prolong cooldown randomly
				if(i != randomIndex)
				{
					characterSoldier.SetShootingCooldownCounter(Random.Range(0.0f, characterSoldier.shootingCooldown));
				}
			}
            //show health bar		
            characterSoldier.ShowHealthBar();
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, soldier));
		}
	}
	
	
	/// <summary>
	/// Vehicle form of WaitToStartShooting1: same checks and wounded handling, no flamer branch,
	/// and always called with a 0 s wait.
	/// </summary>
	private IEnumerator WaitToStartShooting1SoldierVehicle(float seconds, SoldierTechnical soldierTechnical, CharacterBase targetCharacterBase, bool shootImmediately, int i, int randomIndex, RaycastHit hit, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierTechnical != null && !soldierTechnical.isDead && targetCharacterBase != null && hit.collider != null)
		{
			//aim and start shooting on only first target

			soldierTechnical.SetShootingTarget(hit.collider.transform.parent);
			
			if(targetCharacterBase.isWounded)
			{
				soldierTechnical.canHitWounded = true;
				
				//remove normal hit collider that has layer to be hit by bullet
				Destroy(hit.collider.transform.parent.collider);
				
				//enable wounded collider (for bullet system)
				hit.collider.transform.parent.Find("root_bone/pelvis_bone/WoundedHitCollider").collider.enabled = true;
			}
			
			soldierTechnical.isShooting = true;
			soldierTechnical.SetShootCount(soldierTechnical.maxShootCount);
			
			if(shootImmediately)
			{
				//shoot immediately
				soldierTechnical.SetShootingCooldownCounter(0.0f);
			}
			
			//not the first selected soldier then prolong cooldown randomly
			if(i != randomIndex)
			{
				soldierTechnical.SetShootingCooldownCounter(Random.Range(0.0f, soldierTechnical.shootingCooldown));
			}
			
			//show health bar		
			soldierTechnical.ShowHealthBar();
			
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	/// <summary>
	/// Vehicle form of WaitToStartShooting2, targeting the collider's parent.
	/// </summary>
	private IEnumerator WaitToStartShooting2SoldierVehicle(float seconds, SoldierTechnical soldierTechnical, bool shootImmediately, int i, int randomIndex, RaycastHit hit, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierTechnical != null && !soldierTechnical.isDead && hit.collider != null)
		{
		
			//aim and start shooting on only first target
			soldierTechnical.SetShootingTarget(hit.collider.transform.parent);
			
			soldierTechnical.isShooting = true;
			soldierTechnical.SetShootCount(soldierTechnical.maxShootCount);
			
			if(shootImmediately)
			{
				//shoot immediately
				soldierTechnical.SetShootingCooldownCounter(0.0f);
			}
			
			//not the first selected soldier then prolong cooldown randomly
			if(i != randomIndex)
			{
				soldierTechnical.SetShootingCooldownCounter(Random.Range(0.0f, soldierTechnical.shootingCooldown));
			}
			
			//show health bar		
			soldierTechnical.ShowHealthBar();
			
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	/// <summary>
	/// Vehicle form of WaitToStartShooting3, targeting the resolved Transform directly.
	/// </summary>
	private IEnumerator WaitToStartShooting3SoldierVehicle(float seconds, SoldierTechnical soldierTechnical, bool shootImmediately, int i, int randomIndex, Transform hitTransform, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierTechnical != null && !soldierTechnical.isDead && hitTransform.collider != null)
		{
			//aim and start shooting on only first target
			soldierTechnical.SetShootingTarget(hitTransform);
			soldierTechnical.isShooting = true;
			soldierTechnical.SetShootCount(soldierTechnical.maxShootCount);
			
			if(shootImmediately)
			{
				//shoot immediately
				soldierTechnical.SetShootingCooldownCounter(0.0f);
			}
			
			//not the first selected soldier then prolong cooldown randomly
			if(i != randomIndex)
			{
				soldierTechnical.SetShootingCooldownCounter(Random.Range(0.0f, soldierTechnical.shootingCooldown));
			}
			
			//show health bar		
			soldierTechnical.ShowHealthBar();
			
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	/// <summary>
	/// Helicopter form of WaitToStartShooting1. It also sets isLookingShootingTarget and shows no
	/// health bar.
	/// </summary>
	private IEnumerator WaitToStartShooting1SoldierHelicopter(float seconds, SoldierHelicopter soldierHelicopter, CharacterBase targetCharacterBase, bool shootImmediately, int i, int randomIndex, RaycastHit hit, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierHelicopter != null && !soldierHelicopter.isDead && targetCharacterBase != null && hit.collider != null)
		{
			//aim and start shooting on only first target
			
			soldierHelicopter.SetShootingTarget(hit.collider.transform.parent);
			
			if(targetCharacterBase.isWounded)
			{
				soldierHelicopter.canHitWounded = true;
				
				//remove normal hit collider that has layer to be hit by bullet
				Destroy(hit.collider.transform.parent.collider);
				
				//enable wounded collider (for bullet system)
				hit.collider.transform.parent.Find("root_bone/pelvis_bone/WoundedHitCollider").collider.enabled = true;
			}
			
			soldierHelicopter.isLookingShootingTarget = true;
			soldierHelicopter.isShooting = true;
			soldierHelicopter.SetShootCount(soldierHelicopter.maxShootCount);
			
			if(shootImmediately)
			{
				//shoot immediately
				soldierHelicopter.SetShootingCooldownCounter(0.0f);
			}
			
			//not the first selected soldier then prolong cooldown randomly
			if(i != randomIndex)
			{
				soldierHelicopter.SetShootingCooldownCounter(Random.Range(0.0f, soldierHelicopter.shootingCooldown));
			}
			
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	/// <summary>
	/// Helicopter form of WaitToStartShooting2, with isLookingShootingTarget set as well.
	/// </summary>
	private IEnumerator WaitToStartShooting2SoldierHelicopter(float seconds, SoldierHelicopter soldierHelicopter, bool shootImmediately, int i, int randomIndex, RaycastHit hit, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierHelicopter != null && !soldierHelicopter.isDead && hit.collider != null)
		{
			
			//aim and start shooting on only first target
			soldierHelicopter.SetShootingTarget(hit.collider.transform.parent);
			
			soldierHelicopter.isLookingShootingTarget = true;
			soldierHelicopter.isShooting = true;
			soldierHelicopter.SetShootCount(soldierHelicopter.maxShootCount);
			
			if(shootImmediately)
			{
				//shoot immediately
				soldierHelicopter.SetShootingCooldownCounter(0.0f);
			}
			
			//not the first selected soldier then prolong cooldown randomly
			if(i != randomIndex)
			{
				soldierHelicopter.SetShootingCooldownCounter(Random.Range(0.0f, soldierHelicopter.shootingCooldown));
			}
			
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	/// <summary>
	/// Helicopter form of WaitToStartShooting3, with isLookingShootingTarget set as well.
	/// </summary>
	private IEnumerator WaitToStartShooting3SoldierHelicopter(float seconds, SoldierHelicopter soldierHelicopter, bool shootImmediately, int i, int randomIndex, Transform hitTransform, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierHelicopter != null && !soldierHelicopter.isDead && hitTransform.collider != null)
		{
			//aim and start shooting on only first target
			soldierHelicopter.SetShootingTarget(hitTransform);
			soldierHelicopter.isLookingShootingTarget = true;
			soldierHelicopter.isShooting = true;
			soldierHelicopter.SetShootCount(soldierHelicopter.maxShootCount);
			
			if(shootImmediately)
			{
				//shoot immediately
				soldierHelicopter.SetShootingCooldownCounter(0.0f);
			}
			
			//not the first selected soldier then prolong cooldown randomly
			if(i != randomIndex)
			{
				soldierHelicopter.SetShootingCooldownCounter(Random.Range(0.0f, soldierHelicopter.shootingCooldown));
			}
			
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}

	/// <summary>
	/// Starts an aim unless one is already drawing. Update shows the meter from the next frame only
	/// if the active weapon is owned.
	/// </summary>
	public void StartMeterDrawing()
	{
		if(!drawMeter)
		{
			// Movement is blocked only for touch and mouse aiming; trigger aiming leaves the squad
			// free to move.
			if(soldierMoveScript != null && !joystickFiring)
			{
				soldierMoveScript.allowMove = false;
			}
			
			drawMeter = true;
			
			Vector3 newMeterPosition = Vector3.zero;
			newMeterPosition.x = meterPositionX;
			newMeterPosition.y = meterPositionY;
			
			// The meter starts at the current meterPosition values, which Update then overwrites
			// from touch, mouse or stick.
			specialWeaponMeter.transform.position = newMeterPosition;
		}
	}
	
	//===============================================================
	//Shoot yell
	//===============================================================
	private void PlayShootYell()
	{
		//reset shoot yell cooldown
		shootYellCooldownCounter = shootYellCooldown;
		
		// The counter refill just above runs on every call, even when nothing plays, so steady
		// taps less than 2 s apart keep yells from rearming. Meanwhile each tap has a 30 percent
		// chance with the defaults.
		if(shootYell != null && !shootYell.audio.isPlaying)
		{
			if(canShootYell || Random.value < possibilityToShootYellInCooldown)
			{
				//reset bool
				canShootYell = false;
				
				if(shootYell != null)
				{
					//shoot sound
					if(shootYellAudioClips != null && shootYellAudioClips.Length > 0)
					{
                        int randomIndex = Functions.GetRandomIndexFromArray(shootYellAudioClips.Length);
						shootYell.audio.clip = shootYellAudioClips[randomIndex];
					}
					
					shootYell.audio.volume = shootYellAudioOriginalVolume*GameSettings.audioEffectVolume;
					
					shootYell.audio.Play();
				}
				
			}
		}
	}
	
	//===============================================================
	//Cover yell
	//===============================================================
	private void PlayCoverYell()
	{
		//play only if no other sound is played
		if(coverYell != null && !coverYell.audio.isPlaying)
		{
			
			//shoot sound
			if(coverYellAudioClips != null && coverYellAudioClips.Length > 0)
			{
                // A random clip is picked when any exist; otherwise the last clip set plays again.
                int randomIndex = Functions.GetRandomIndexFromArray(coverYellAudioClips.Length);
				coverYell.audio.clip = coverYellAudioClips[randomIndex];
			}
			
			// Volume is recomputed from the original so changes to the effect setting apply.
			coverYell.audio.volume = coverYellAudioOriginalVolume*GameSettings.audioEffectVolume;
			
			coverYell.audio.Play();
				
		}
	}
	
	//===============================================================
	//Air strike
	//===============================================================
	private void CallAirStrike(Vector3 targetPosition, Transform shooter)
	{
		// Finds the ground below the hit point by casting 100 units down from 3 units above it.
		// With no ground hit nothing spawns, although UseAirStrike has already spent the charge.
		int layerMask = 1 << LayerMask.NameToLayer("Ground");
		Vector3 airStrikeRayOrigin = targetPosition + new Vector3(0.0f,3.0f,0.0f);	
		
		//raycast to determine ground point of middle hit point
		RaycastHit hit;
		if(Physics.Raycast(airStrikeRayOrigin, Vector3.down, out hit, 100.0f, layerMask))
		{
			float distance;
			// Angles are in radians. The start is random from 0 to 0.7, and each indicator adds
			// 2π/7 ≈ 0.90 plus 0 to 0.35, so the five points fan round the centre in turn.
			float angle = Random.Range(0.0f, 0.7f);
			
			for(int i=0; i<airStrikeHitPositionIndicators.Length; ++i)
			{
				//random spread from hit center
				distance = Random.value*randomDistanceFromCenter;
				// Sin and cos turn angle and distance into an X and Z offset; e.g. distance 6 at
				// 0.9 rad gives about 4.70 and 3.73.
				angle += 360.0f*Mathf.Deg2Rad/(airStrikeHitPositionIndicators.Length + 2) + Random.Range(0.0f, 0.35f);
				
				//set random hit position indicator and also increase sequentially
				airStrikeHitPositionIndicators[i].position = hit.point + new Vector3(Mathf.Sin(angle)*distance, airStrikeHitPositionIndicatorPositionY, Mathf.Cos(angle)*distance);
				
				//adjust y hit
				int groundLayerMask = 1 << LayerMask.NameToLayer("Ground");
				// Each point is re-grounded by casting 200 units down from 60 above it, keeping
				// the indicator height offset.
				Vector3 groundRayOrigin = airStrikeHitPositionIndicators[i].position + new Vector3(0.0f,60.0f,0.0f);
				if(Physics.Raycast(groundRayOrigin, Vector3.down, out airStrikeRayHit, 200.0f, groundLayerMask))
				{
					airStrikeHitPositionIndicators[i].position = airStrikeRayHit.point + new Vector3(0.0f,airStrikeHitPositionIndicatorPositionY,0.0f);
				}
				
				//start emitter
				airStrikeHitPositionIndicators[i].GetComponent<ParticleEmitter>().emit = true;
				
				
				//instantiate ammo
				Transform ammo = (Transform) Instantiate(airStrikeAmmoPrefab, Vector3.zero, airStrikeAmmoPrefab.rotation);

				if(ammo.audio != null)
				{
					ammo.audio.volume *= GameSettings.audioEffectVolume;
				}
				
				//set its initial position
				ammo.position = airStrikeHitPositionIndicators[i].position + Vector3.right*125.0f + Vector3.up*165.0f;
				
				//look at target
				ammo.LookAt(airStrikeHitPositionIndicators[i]);
				
				//set death y position for ammo
				AreaDamage ammoScript = ammo.GetComponent<AreaDamage>();
				// The ammo starts 125 units right and 165 up from its indicator and looks at it,
				// so it comes in diagonally; it stays still until WaitToSetForce.
				ammoScript.SetShooter(shooter);
				// The stop height starts at the indicator's and is replaced by the first hit on
				// ground, props, vegetation or buildings along the flight line.
				ammoScript.moveToYPosition = airStrikeHitPositionIndicators[i].position.y;
				
				
				//**** ammunition hit vegetation handler ****
				//aim raycast to determine
				int rayCastMask = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Props and Buildings") | 1 << LayerMask.NameToLayer("Vegetation") | 1 << LayerMask.NameToLayer("Destructible Buildings");
				Vector3 rayOrigin = ammo.position;
				RaycastHit rayHit;
				if(Physics.Raycast(rayOrigin, airStrikeHitPositionIndicators[i].position - rayOrigin, out rayHit, 300.0f, rayCastMask))
				{
					ammoScript.moveToYPosition = rayHit.point.y;
					
					if(rayHit.transform.gameObject.layer != 13 && rayHit.transform.gameObject.layer != 15)
					{
						ammoScript.UseNoSandExplosion();
					}
				}
				
				//do wait the ammo play hit sound at the right time, so it will asynchronous with explosion sound
				float waitTimeToActivateAmmo = Random.value*1.5f;
				
				// Each ammo gets a random 0 to 1.5 s start delay, and its indicator turns off that
				// much later too; e.g. a 0.8 s delay keeps it on until 3.3 s.
				StartCoroutine(WaitToSetForce(waitTimeToActivateAmmo, ammo));
				
				//turn off hit position indicators
				StartCoroutine(WaitToSetHitPositionIndicatorOff(airStrikeHitPositionIndicatorLifeTime + waitTimeToActivateAmmo, airStrikeHitPositionIndicators[i])); 	

			}
			
			// The launch sound plays once per strike at the world origin.
			if(airStrikeLaunchAudioClips != null && airStrikeLaunchAudioClips.Length > 0)
			{
				//play airStrike launch sound
                int randomIndex = Functions.GetRandomIndexFromArray(airStrikeLaunchAudioClips.Length);
				AudioSource.PlayClipAtPoint(airStrikeLaunchAudioClips[randomIndex], Vector3.zero, GameSettings.audioEffectVolume);
			}
			
		}
	}

	public void MoveAirStrikeHitPositionIndicatorsQuicklyAway()
	{
		// Moves every pooled indicator to the origin; emission state is left as it is.
		if(airStrikeHitPositionIndicators != null && airStrikeHitPositionIndicators.Length > 0)
		{
			for(int i=0; i<airStrikeHitPositionIndicators.Length; ++i)
			{
				airStrikeHitPositionIndicators[i].position = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Stops emission after the delay.
	/// </summary>
	private IEnumerator WaitToSetHitPositionIndicatorOff(float seconds, Transform indicator)
	{
		yield return new WaitForSeconds(seconds);
		
		indicator.GetComponent<ParticleEmitter>().emit = false;
	}
	
	/// <summary>
	/// Starts the ammo moving after its delay, then queues its sound airStrikeAudioDelay seconds
	/// later; e.g. 0.8 + 2.0 = 2.8 s after the call.
	/// </summary>
	private IEnumerator WaitToSetForce(float seconds, Transform ammo)
	{
		yield return new WaitForSeconds(seconds);
		
		ammo.GetComponent<AreaDamage>().isMoving = true;
		
		StartCoroutine(WaitToPlayAudio(airStrikeAudioDelay, ammo));
	}
	
	private IEnumerator WaitToPlayAudio(float seconds, Transform ammo)
	{
		yield return new WaitForSeconds(seconds);
		
		// Ammo destroyed before the delay ends compares equal to null and is skipped.
		if(ammo != null)
		{
			ammo.audio.Play();
		}
	}

	private IEnumerator WaitToResetCanTakeNextCommand(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		// Sets the flag back after the delay, whichever caller cleared it.
		canTakeNextCommand = true;
	}

	//Soldier can not take next command for some time
	public void DoNotTakeCommand(float seconds)
	{
		// Update's cover gesture uses 0.5 s here.
		canTakeNextCommand = false;
		
		StartCoroutine(WaitToResetCanTakeNextCommand(seconds));
	}

	/// <summary>
	/// Returns the index of the entry with the largest maxBulletDistance above maxD, or 0 if none
	/// is larger. Entries without a CharacterBase are skipped.
	/// </summary>
	public int ChooseSoldierDistance(GameObject[] soldiers, float maxD) 
	{
		int longestRangeIndex = 0;
		int j = 0;

		if (j <= soldiers.Length)
		{
			// Strict comparison keeps the first of equal ranges; e.g. ranges 30, 50, 50 with maxD
			// 0 return index 1. maxD is a value parameter, so the caller's value is unchanged.
			for (int i = 0; i < soldiers.Length; i++)
			{
				if (soldiers[i].GetComponent<CharacterBase>() != null && maxD < soldiers[i].GetComponent<CharacterBase>().maxBulletDistance)
				{
					maxD = soldiers[i].GetComponent<CharacterBase>().maxBulletDistance;
					longestRangeIndex = i;
				}
			}
		}
		else
		{
			maxD = 0;
			longestRangeIndex = 0;
		}

		return longestRangeIndex;
	}
}
