/*
 * Drives an enemy soldier on top of CharacterBase. Start scales its combat stats by level
 * difficulty and camouflage factors, caches nearby allies for help calls, and after a short delay
 * collects the player-side objects it watches. Observe scans those objects for one inside a short
 * radius or a view cone, or returns the soldier who last shot at it. ShotNotification,
 * HitCharacter and YellHelp pass a known shooter into this enemy's and its neighbours' shooting
 * state. On death it may spawn a random drop, gives XP to the killer and updates achievement
 * counters.
 */
using UnityEngine;
using System.Collections;

public class CharacterEnemy : CharacterBase 
{
	/// <summary>
	/// Radius inside which Observe finds a target whatever the facing; compared as a squared
	/// distance and scaled in Start by the camouflage factor.
	/// </summary>
	public float observeShortRadius = 10.0f;
	public float observeLongRadius = 35.0f;
	/// <summary>
	/// Range and half-angle of the view cone passed to LookTarget when a target is outside
	/// observeShortRadius.
	/// </summary>
	public float observeDistance = 35.0f;
	public float observeAngle = 45.0f;
	/// <summary>
	/// Start adds 0.1 to 0.2 seconds to this on low-end devices.
	/// </summary>
	public float observingCooldown = 0.5f;
	public bool isObserving = false;
	public bool isPatrolling = false;
	public bool isAutoShootingOn = false;
	/// <summary>
	/// Compared squared in CheckShootingDistance, so it must stay positive.
	/// </summary>
	public float maxShootingDistance = 50.0f;
	public float yellHelpRange = 15;
	/// <summary>
	/// Set when this enemy is shot at or alerted by YellHelp; YellHelp skips allies that already
	/// have it set.
	/// </summary>
	protected bool seesEnemy = false;
	/// <summary>
	/// Set by ShotNotification and cleared by Observe only when isAutoShootingOn is true.
	/// </summary>
	protected bool soldierHasShot = false;
	/// <summary>
	/// Starts at Random.value (0 to 1), so each enemy's first countdown differs.
	/// </summary>
	protected float observingCooldownCounter;
	/// <summary>
	/// Soldiers, civilian soldiers and soldier vehicles in shuffled order, or one EnemiesTarget
	/// after SetObserveTargetsToEnemiesTarget.
	/// </summary>
	protected GameObject[] observeTargets;
	/// <summary>
	/// Stays false until the delayed search in WaitToFindTargets has run; until then Observe keeps
	/// rebuilding the list.
	/// </summary>
	protected bool isTargetsSearched = false;
	public bool isLongShortObserve = false;
	/// <summary>
	/// Offset from this enemy's position at which a drop is spawned.
	/// </summary>
	Vector3 dropPosition = new Vector3(0, 2, 0);
	
	protected Transform soldierShooter;
	
	protected float xpValue = 0;
	public SoldierStorage.XPType xpType = SoldierStorage.XPType._50;
	bool canDrop = false;
	bool isDropped = false;
	DropTypes.DropType dropType = DropTypes.DropType._NONE;
	/// <summary>
	/// Keeps achievement counting to one pass, even if HitCharacter runs again after death.
	/// </summary>
	bool isAchievementStuffAlreadyProcessed = false;
	/// <summary>
	/// Enemy- and EnemyGuard-tagged objects found in Start, including this enemy itself; objects
	/// spawned later are not included.
	/// </summary>
	GameObject[] friends;
	GameObject[] friendEnemies;
	GameObject[] friendGuards;
	
	protected override void Start () 
	{
		// Target search is delayed half a second and runs in the coroutine rather than here.
		StartCoroutine(WaitToFindTargets(0.5f));
		// A humvee in the scene switches difficulty 5 to its separate factor set.
		GameObject humvee = GameObject.Find ("humvee");
		xpValue = GameSettings.GetXPValue(xpType);
		observingCooldownCounter = Random.value;
		if(GameSettings.IsLowiPhoneGeneration()){
			observingCooldown += Random.Range(0.1f, 0.2f);
		}
		
		// Reset before base.Start.
		shootingRoundCooldownCounter = 0;
		base.Start();
		
		// Star count picks the stat set: 1 easy, 3 and 4 hard, 5 hardcore; any other value keeps
		// base stats. The name checks keep snipers and suicide enemies at their base shot count
		// and bullet speed only. Hit points come from the original value times the factor, so they
		// do not compound.
		switch(LevelStatics.GetLevelStars())
		{
			case 1:
				if(!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide")){
					maxShootCount += GameSettings.enemyMaxShootCountEasy;
					shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorEasy;
				}
				break;
				
			case 3:
			case 4:
				if(!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide")){
					maxShootCount += GameSettings.enemyMaxShootCountHard;
					shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorHard;
				}
				shootingRoundCooldown *= GameSettings.enemyShootingRoundCooldownFactorHard;
				shootingDestroyBullet *= GameSettings.enemyShootingDestroyBulletFactorHard;
				maxShootingDistance *= GameSettings.enemyMaxShootingDistanceFactorHard;
				SetHitPoints(GetOriginalHitPoints()*GameSettings.enemyHitPointsFactorHard);
				break;
				
			case 5:
				if(!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide")){
					if(humvee != null){
						maxShootCount += GameSettings.enemyMaxShootCountHardcoreHumvee;
						shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorHardcoreHumvee;
					}
					else{
						maxShootCount += GameSettings.enemyMaxShootCountHardcore;
						shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorHardcore;
					}
				}
				if(humvee != null){
					shootingRoundCooldown *= GameSettings.enemyShootingRoundCooldownFactorHardcoreHumvee;
					shootingDestroyBullet *= GameSettings.enemyShootingDestroyBulletFactorHardcoreHumvee;
					maxShootingDistance *= GameSettings.enemyMaxShootingDistanceFactorHardcoreHumvee;
					SetHitPoints(GetOriginalHitPoints()*GameSettings.enemyHitPointsFactorHardcoreHumvee);
				}
				else{
					shootingRoundCooldown *= GameSettings.enemyShootingRoundCooldownFactorHardcore;
					shootingDestroyBullet *= GameSettings.enemyShootingDestroyBulletFactorHardcore;
					maxShootingDistance *= GameSettings.enemyMaxShootingDistanceFactorHardcore;
					SetHitPoints(GetOriginalHitPoints()*GameSettings.enemyHitPointsFactorHardcore);
				}
				break;
		}
		// Camouflage factors apply at every difficulty.
		observeShortRadius *= GameSettings.camoObserveShortRadiusFactor;
		observeLongRadius *= GameSettings.camoObserveLongRadiusFactor;
		observeDistance *= GameSettings.camoObserveDistanceFactor;
	
		friendEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		friendGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");
		friends = new GameObject[friendEnemies.Length + friendGuards.Length];
		friendEnemies.CopyTo(friends, 0);
		friendGuards.CopyTo(friends, friendEnemies.Length);

		if(useSpecialEnemyTexture){
			Transform ets = myTransform.FindChild("Cylinder002");
			if(ets != null){
				switch(specialEnemyTextureType){
				case SpecialEnemyTextureType.DrugLord:
					ets.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Units/enemydruglord", typeof(Texture2D)));
				break;
				}
			}
		}
	}
	
	/// <summary>
	/// Coroutine started by Start; the delay runs before the first target search.
	/// </summary>
	IEnumerator WaitToFindTargets(float seconds){
		yield return new WaitForSeconds(seconds);
		FindObserveTargets();
		isTargetsSearched = true;
	}
	
	public bool SeesEnemy(){
		return seesEnemy;
	}
	
	/// <summary>
	/// Joins soldiers, civilian soldiers and vehicles into one array, then shuffles it. Example: 2
	/// soldiers, 1 civilian and 3 vehicles give 6 slots, filled at 0–1, 2 and 3–5, with j carrying
	/// on from one loop to the next. Does nothing while useNormalTargets is false.
	/// </summary>
	public void FindObserveTargets(){
		if(useNormalTargets){
			GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
			GameObject[] civilianSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
			GameObject[] soldierVehicles = GameObject.FindGameObjectsWithTag("SoldierVehicle");
			
			if(soldiers != null && civilianSoldiers != null && soldierVehicles != null){
			
				observeTargets = new GameObject[soldiers.Length + civilianSoldiers.Length + soldierVehicles.Length];
			
				int j=0;
				for(j=0; j<soldiers.Length; j++){
					observeTargets[j] = soldiers[j];
				}
				
				for(int k=0; k<civilianSoldiers.Length; k++){
					observeTargets[j] = civilianSoldiers[k];
					j++;
				}
				
				for(int l=0; l<soldierVehicles.Length; l++){
					observeTargets[j] = soldierVehicles[l];
					j++;
				}
				
			}
		
			// The shuffled order decides which target Observe returns when several qualify, since
			// it stops at the first.
			observeTargets = Functions.Shuffle(observeTargets);
		}
	}

	/// <summary>
	/// Replaces the target list with a single EnemiesTarget. If none is found, the array holds one
	/// null slot and useNormalTargets stays true. Enemies other than grenadiers and suicide enemies
	/// also walk to a point 19 to 24 units from the target toward startPosition, shifted 2 to 5
	/// units in a random horizontal direction. Example: target at origin, start (30,0,0), distance
	/// 20, angle 0 and offset 3 give (20,0,3).
	/// </summary>
	public virtual void SetObserveTargetsToEnemiesTarget(Vector3 startPosition){
		observeTargets = new GameObject[1];
		GameObject target = GameObject.FindGameObjectWithTag("EnemiesTarget");
		if(target != null){
			observeTargets[0] = target;
			useNormalTargets = false;
			
			if(myTransform.GetComponent<CharacterEnemyGrenadier>() == null && myTransform.GetComponent<CharacterEnemySuicide>() == null){
				isObserving = false;
				Vector3 targetPos = new Vector3(0, 0, 0);
				targetPos = startPosition - observeTargets[0].transform.position;
				targetPos = targetPos.normalized;
				targetPos *= Random.Range(19f, 24f);
				targetPos =  observeTargets[0].transform.position + targetPos;
				
				Vector3 offset = new Vector3(0, 0, 0);
				float angle = Random.Range (0, 2*Mathf.PI);
				offset.x = Mathf.Sin(angle);
				offset.z = Mathf.Cos(angle);
				offset *= Random.Range(2f, 5f);
				offset = targetPos + offset;
				
				SetMovementTarget(offset);
				
				// The agent is looked up and enabled on first use.
				if(navAgent == null){
					navAgent = GetComponent<NavMeshAgent>();
					navAgent.enabled = true;
				}	
				navAgent.SetDestination(offset);
				seesEnemy = false;
				isShooting = false;
				
				isMoving = true;	
			}
		}
	}

	protected override void Update () 
	{
		if(!isDead && !isMoving){
			animation.CrossFade(idleAnimationName);
		}
		
		base.Update ();
	}
	
	/// <summary>
	/// Strict comparison on squared values: with a maximum of 50 the limit is 2500, so a squared
	/// distance of exactly 2500 returns false.
	/// </summary>
	protected bool CheckShootingDistance(float sqrDistance){
		if(sqrDistance < maxShootingDistance*maxShootingDistance){
			return true;
		}
		return false;
	}
	
	//returns target in range of character, null otherwise
	protected Transform Observe(){
		Transform target = null;
		bool targetFound = false;
		
		// A pending shot report takes priority. With auto shooting off, the flag stays set and
		// this branch returns null, so the scan below does not run.
		if(soldierHasShot){
			if(isAutoShootingOn){
				target = soldierShooter;
				soldierHasShot = false;
			}
		}
		else if(isTargetsSearched && observeTargets.Length > 0){
			for(int i=0; i<observeTargets.Length; i++){
				
				// Cleared for every target checked, so the scan always leaves isShooting false.
				isShooting = false;
				targetFound = false;
				if(observeTargets[i] != null){
					CharacterBase cb = observeTargets[i].GetComponent<CharacterBase> ();
					SoldierTechnical soldierTechnical = observeTargets[i].GetComponent<SoldierTechnical> ();
					EnemiesTarget enemiesTarget = observeTargets[i].GetComponent<EnemiesTarget> ();
					
					// Counts a living character or technical, or any EnemiesTarget.
					if((cb != null && !cb.isDead) || (soldierTechnical != null && !soldierTechnical.isDead) || enemiesTarget != null){
						
						if(hitPoints > 0){
							//test on close enemies
							if((observeTargets[i].transform.position - myTransform.position).sqrMagnitude < observeShortRadius*observeShortRadius){
								targetFound = true;
							}
							
							//check object main view
							if(!targetFound){
								targetFound = LookTarget(observeTargets[i].transform, observeAngle, observeDistance); 
							}
							//if target was found for shootings
							if(targetFound){
								if(isAutoShootingOn){
									CharacterCivilian civilian = observeTargets[i].GetComponent<CharacterCivilian>();
									// Civilians qualify only once triggered.
									if(civilian == null || (civilian != null && civilian.isCivilianTriggerd)){
										// In auto-shooting mode the found target also becomes the
										// remembered shooter.
										soldierShooter = observeTargets[i].transform;
										target = observeTargets[i].transform;
										break;
									}
								}
								else{
									CharacterCivilian civilian = observeTargets[i].GetComponent<CharacterCivilian>();
									if(civilian == null || (civilian != null && civilian.isCivilianTriggerd)){
										target = observeTargets[i].transform;
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		else{
			// Covers both the list not yet searched and an empty list.
			FindObserveTargets();
		}
		return target;
	}
	
	public void ShotNotification(Transform shooter){
		if(useNormalTargets){
			soldierHasShot = true;
			soldierShooter = shooter;
		}
	}
	
	public bool GetSeesEnemy(){
		return seesEnemy;
	}
	
	/// <summary>
	/// Called once per frame by the caller; counts down by frame time.
	/// </summary>
	protected void ObservingCooldownCounter(){
		observingCooldownCounter -= Time.deltaTime;
	}
	
	/// <summary>
	/// Removes every copy of target. The i-- re-checks the slot that shifted in: [A,B,B,C] minus B
	/// gives [A,C].
	/// </summary>
	public void RemoveObserveTarget(GameObject target){
		if(useNormalTargets) {
			if(observeTargets != null && target != null){
				for(int i=0; i<observeTargets.Length; i++){
					if(observeTargets[i] == target){
						observeTargets = Functions.RemoveAt(observeTargets, i);
						i--;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Builds an array one longer with target at the end; duplicates are not checked.
	/// </summary>
	public void AddObserveTarget(GameObject target){
		if(useNormalTargets) {
			if(observeTargets != null && target != null){
				GameObject[] observeTargetsTemp = new GameObject[observeTargets.Length];
				for(int i=0; i<observeTargetsTemp.Length; i++){
					observeTargetsTemp[i] = observeTargets[i];
				}
				observeTargets = new GameObject[observeTargetsTemp.Length + 1];
				for(int j=0; j<observeTargetsTemp.Length; j++){
					observeTargets[j] = observeTargetsTemp[j];
				}
				observeTargets[observeTargets.Length-1] = target;
			}
		}
	}
	
	/// <summary>
	/// Before damage is applied, reacts when a soldier hits this enemy and it is alive, unwounded,
	/// auto-shooting and on normal targets. Enemies that cannot shoot charge if they are suicide
	/// types. Shooters take the soldier as their target unless dynamic evade is on. After base
	/// damage, a death triggers the drop and a single round of achievement counting.
	/// </summary>
	public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition,
	                                  float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		if(!isDead && !isWounded && enemyTarget != null && isAutoShootingOn && useNormalTargets){
			CharacterSoldier soldier = enemyTarget.GetComponent<CharacterSoldier> ();
			if(soldier != null){
				soldierShooter = enemyTarget;
				if(!canShoot){
					CharacterEnemySuicide enemySuicide = myTransform.GetComponent<CharacterEnemySuicide> ();
					if(enemySuicide != null && soldierShooter != null){
						enemySuicide.SetSuicideTargetAndCharge(soldierShooter);
					}
				}
				else{
					CharacterEnemyNormal enemyNormal = myTransform.GetComponent<CharacterEnemyNormal> ();
					if(enemyNormal == null || (enemyNormal != null && !enemyNormal.IsDynamicEvadeOn())){
						SetShootingTarget(soldierShooter);
						if(CheckShootingDistance((soldierShooter.position - myTransform.position).sqrMagnitude)){
							// Shooting starts only within range, but seesEnemy is set either way.
							isShooting = true;
						}
						seesEnemy = true;
					}
				}
				YellHelp();
			}
		}
		
		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, 
		                   hitPhysicalForceUp, isBullet, damageType);
		if(isDead){
			DropDrop();
			
			if(!isAchievementStuffAlreadyProcessed){
				isAchievementStuffAlreadyProcessed = true;
				
				if(damageType == CountAreaDamage.DamageType.Bazooka && !MenuProperties.nextMissionIsZombie){
					AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.ROCKETMAN);
				}
				else if(damageType == CountAreaDamage.DamageType.Normal && !MenuProperties.nextMissionIsZombie){
					AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.GRENADIER);
				}
				else if(damageType == CountAreaDamage.DamageType.SoldierAirStrike && !MenuProperties.nextMissionIsZombie){
				
					AchievementAgent.SteamIncreaseAchievement("stat_spotted", 1);
					
					// Shared across all enemies through the statics below. A kill more than 1.5 s
					// after the streak started begins a new count of 1. The timer is not moved on
					// later kills, so the window runs from the first kill. Kills at 10, 10.5 and
					// 11.2 reach 3 and award; a kill at 11.6 resets.
					if(airstrikeKillTimerShort+1.5f < Time.time){
						airstrikeKillTimerShort = Time.time;
						airstrikeKillCountShort = 1;
					}
					else{
						airstrikeKillCountShort ++;
						
						if(airstrikeKillCountShort > 2){
							AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.DEATH_FROM_ABOVE);
						}
					}
				}
				
				if(enemyTarget != null){
					CharacterSoldier s = enemyTarget.GetComponent<CharacterSoldier>();
					if(s != null){
						if(s.isSpecialist){
							if(!MenuProperties.nextMissionIsZombie){
								if(s.name.Contains("DeltaForce")){
									AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.SPEC_OPS);
								}
								if(s.name.Contains("MachineGunner")){
									AchievementAgent.SteamIncreaseAchievement("stat_mow", 1);
								}
							}
						}
					}
				}
				
				if(!MenuProperties.nextMissionIsZombie){
					AchievementAgent.SteamIncreaseAchievement("stat_medal", 1);
				}
			}
		}
	}
	
	static int airstrikeKillCountShort;
	static float airstrikeKillTimerShort = -1;
	
	/// <summary>
	/// Alerts cached allies within yellHelpRange of this enemy. The range test for shooting uses
	/// this enemy's distance to the shooter, not the ally's. Allies that do not qualify as idle
	/// shooters, including ones already shooting, charge only if they have a suicide component.
	/// Relies on soldierShooter being set.
	/// </summary>
	public void YellHelp(){
		for(int i=0; i<friends.Length; i++){
			if(friends[i] != null && friends[i].transform != myTransform){
				if((friends[i].transform.position - myTransform.position).sqrMagnitude < yellHelpRange*yellHelpRange){
					
					CharacterEnemy enemyGuard = friends[i].GetComponent<CharacterEnemy> ();
					if(enemyGuard != null && !enemyGuard.isShooting && enemyGuard.canShoot && !enemyGuard.seesEnemy){
						CharacterEnemyNormal enemyNormal = friends[i].GetComponent<CharacterEnemyNormal>();
						if(enemyNormal == null || (enemyNormal != null && !enemyNormal.IsDynamicEvadeOn())){
							enemyGuard.SetShootingTarget(soldierShooter);
							if(CheckShootingDistance((soldierShooter.position - myTransform.position).sqrMagnitude)){
								enemyGuard.isShooting = true;
							}
							// Each alerted ally starts its shot countdown at a random value
							// between 0 and 1.
							enemyGuard.SetShootingCooldownCounter(Random.value);
							enemyGuard.seesEnemy = true;
						}
					}
					else {
						CharacterEnemySuicide enemySuicide = friends[i].GetComponent<CharacterEnemySuicide> ();
						if(enemySuicide != null){
							enemySuicide.SetSuicideTargetAndCharge(soldierShooter);
						}
					}
				}
			}
		}
	}
	
	public void SetSeesEnemy(bool val){
		seesEnemy = val;
	}

	public int GetXPValue(){
		// The fractional part of the XP value is dropped.
		return (int)xpValue;
	}
	
	/// <summary>
	/// The soldier who made the kill earns this enemy's XP.
	/// </summary>
	protected override void Die(Transform killer){
		base.Die(killer);
		// No XP is given when there is no killer or it has no SoldierStatics.
		SoldierStatics statics = killer != null ? killer.GetComponent<SoldierStatics>() : null;
		if(statics != null){
			statics.AddXP(GetXPValue());
		}
	}
	
	public override void TriggerCharacter(){
		// While alive and with checkpoints left, advances to the next checkpoint and walks there.
		// navAgent must already be assigned.
		if(!isDead && checkPoints != null && checkPoints.Length > currentCheckPointIndex){
			ActivateNextCheckPoint();
				SetMovementTarget(checkPoints[currentCheckPointIndex].position);
				if(!navAgent.isActiveAndEnabled){
					navAgent.enabled = true;
				}
				navAgent.SetDestination(GetMovementTarget());
			isMoving = true;
		}
		
		base.TriggerCharacter();
	}
	
	public override void TriggerCharacterInCheckPoint(){
		base.TriggerCharacterInCheckPoint();
	}
	
	public void InitDrop (bool canDrop) {
		this.canDrop = canDrop;
	}
	
	/// <summary>
	/// Runs at most once, only when enabled through InitDrop and not pre-shooting. A _NONE roll
	/// marks the drop done without spawning. The prefab comes from the DropTypes on the
	/// Features-tagged object.
	/// </summary>
	public void DropDrop(){
		if(!isDropped && canDrop && !usePreShooting){
			isDropped = true;
			dropType = DropManager.GetRandomDrop();
			if(dropType != DropTypes.DropType._NONE){
				GameObject features = GameObject.FindGameObjectWithTag("Features");
				if(features != null){
					Transform drop = features.GetComponent<DropTypes>().GetDropPrefab(dropType);
					Instantiate(drop, myTransform.position + dropPosition, drop.rotation);
				}
			}
		}
	}

	public void SetObservingCooldownCounter(float cooldownValue){
		observingCooldownCounter = cooldownValue;
	}
	
	public bool isObserveTargetSearched(){
		return isTargetsSearched;
	}
	
	public enum SpecialEnemyTextureType{
		DrugLord
	}
	public bool useSpecialEnemyTexture;
	public SpecialEnemyTextureType specialEnemyTextureType;
	
	public override void OnDestroy(){
		base.OnDestroy();
	}
	
}
