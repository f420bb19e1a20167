/*
 * Runs a flamethrower enemy. On a cooldown it looks for a target and walks toward it until the
 * target is within observeGoToDistance. If nothing blocks the line of sight and the shooting check
 * passes, it plays one of two attack clips, and chained coroutines timed from the clip length
 * switch a child flame emitter and the barrel audio on and off. While isFlamerAttack is set,
 * Update skips movement and observation and turns the body and flame toward the target instead. If
 * a hit arrives while hit points are at or below 0.4 of the original, the enemy stops flaming,
 * wanders to random ground points with a leak effect, and explodes after a delay. If it dies
 * first, it explodes at once.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Enemy/CharacterEnemyFlamer")]
public class CharacterEnemyFlamer : CharacterEnemy 
{
    /// <summary>
    /// Reduced by frame time in GoToNearCooldownCounter. GoToNear runs only once this reaches zero
    /// or below, and the counter is then reset to goToNearCooldown.
    /// </summary>
    private float goToNearCooldownCounter;
    /// <summary>
    /// Compared in squared form against squared distances. A target closer than this makes the
    /// flamer stop walking; a farther one makes it path toward the target.
    /// </summary>
    public float observeGoToDistance = 20f;
    public float goToNearCooldown = 1f;
    /// <summary>
    /// Set in DoFlamerAttack and cleared by WaitToEndFlamerAttack. While it is set, Update skips
    /// the movement and observation branch and runs the aiming branch.
    /// </summary>
    private bool isFlamerAttack;
    private string moveAnimationName = "move";
    /// <summary>
    /// An attack fires only when Time.time is at least flamerAttackCooldown past this value. For
    /// example, with the last attack at 10.0 and a cooldown of 1.5, a check at 11.2 is refused and
    /// a check at 11.6 attacks.
    /// </summary>
    private float flamerAttackLastTime;
    private float flamerAttackTime;
    public float flamerAttackCooldown = 1.5f;
    public AudioClip[] flamerAttackAudioClips;
    /// <summary>
    /// Filled by GetSoldierTransforms. If no object is tagged "Soldier", the previous value stays.
    /// </summary>
    private Transform[] soldierTransforms;
    /// <summary>
    /// Set once in HitCharacter. From then on Update wanders to random points instead of observing.
    /// </summary>
    private bool isRunAndExplosion;
    /// <summary>
    /// For example, with 100 original hit points the run mode starts on a hit that arrives while
    /// hitPoints is 40 or less.
    /// </summary>
    private float runAndExplosionStartFactorFromOriginalHitPoints = 0.4f;
    private float explosionDelayTime = 3f;
    public Transform explosionPrefab;
    public float explosionYIncrease = 0f;
    public float explosionDamageRadius = 4f;
    /// <summary>
    /// Set at the start of Explosion. HitCharacter reads it on death so that the flamer does not
    /// explode a second time.
    /// </summary>
    public bool isExploded;
    public float explosionDamage = 10f;
    public float explosionDamageReductionDistance = 4f;
    public float explosionPhysicalForceForward = 2000f;
    public float explosionPhysicalForceUp = 200f;
    public Transform particleLeak;
    public Transform flamePrefab;
    /// <summary>
    /// Volume scales by 1 minus the squared distance over the squared max distance. For example, at
    /// 37.5 units from the target: 1 - 1406.25/5625 = 0.75, which is then multiplied by the effect
    /// volume.
    /// </summary>
    public float fake3DAudioVolumeMaxAttack = 1f;
    public float fake3DAudioDistanceMaxAttack = 75f;

    /// <summary>
    /// Hand bone found by path in Start. The flame is spawned at this bone and parented to it.
    /// </summary>
    private Transform flamePoint;
    /// <summary>
    /// Created on the first flame attack and reused by every later attack.
    /// </summary>
    private Transform flame;
    /// <summary>
    /// Kept so that HitCharacter can stop exactly the delayed explosion started by
    /// LateFlamerExplosion.
    /// </summary>
    private IEnumerator waitToExplode;

    /// <summary>
    /// Speeds are scaled before base.Start. A star level of 3 or 4 uses the hard factor, 5 uses the
    /// hardcore factor, and any other level leaves the speeds unchanged.
    /// </summary>
    protected override void Start()
    {
        //game
        if(LevelStatics.GetLevelStars() == 3 || LevelStatics.GetLevelStars() == 4)      //hard mode
        {
            astarSpeed *= GameSettings.enemyAstarSpeedFactorHard;
            astarSpeedWater *= GameSettings.enemyAstarSpeedFactorHard;
        }
        else if(LevelStatics.GetLevelStars() == 5) //hardcore mode
        {
            astarSpeed *= GameSettings.enemyAstarSpeedFactorHardcore;
            astarSpeedWater *= GameSettings.enemyAstarSpeedFactorHardcore;
        }
        base.Start();
        // Unity's FindChild returns null if this exact bone path is missing, and the flame spawn
        // and aiming depend on this point.
        flamePoint = myTransform.FindChild("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box003/FlamePoint");
        // Only models that have a "move2" clip can use it, and about half of them do.
        if(animation["move2"] != null)
        {
            if(Random.value <= 0.5)
            {
                moveAnimationName = "move2";
            }
        }

        GetSoldierTransforms();

        if(animation["run"])
        {
            // The higher layer takes precedence, so run on layer 200 overrides the shoot clips on
            // layer 100, which in turn override default-layer clips such as move.
            animation["run"].layer = 200;
        }
        if (animation["shoot1"])
        {
            //hip animation
            animation["shoot1"].layer = 100;
            // The clip plays once. The end of the attack is then timed separately by
            // WaitToEndFlamerAttack from the clip length.
            animation["shoot1"].wrapMode = WrapMode.Once;
        }
        if (animation["shoot2"])
        {
            animation["shoot2"].layer = 100;
            animation["shoot2"].wrapMode = WrapMode.Once;
        }
    }

    public void GetSoldierTransforms()
    {
        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        if(soldiers.Length > 0)
        {
            soldierTransforms = new Transform[soldiers.Length];
            for(int i = 0; i < soldiers.Length; i++)
            {
                soldierTransforms[i] = soldiers[i].transform;
            }
        }
    }

    protected override void Update()
    {
        //3D sound
        if (barrel != null && barrel.audio != null && barrel.audio.isPlaying)
        {
            barrel.audio.volume = fake3DAudioVolumeMaxAttack
                                  *
                                  (1f -
                                   ((shootingTarget.position - myTransform.position).sqrMagnitude /
                                    (fake3DAudioDistanceMaxAttack * fake3DAudioDistanceMaxAttack)));
            barrel.audio.volume *= GameSettings.audioEffectVolume;
        }

        if(isDead == false && isWounded == false && LevelStatics.isLevelGameOn && isFlamerAttack == false)
        {
                if(isMoving == true)
                {
                    // Cross-fades only when the agent is really moving, not merely when it has a
                    // movement order.
                    if(isActuallyMoving() == true)
                    {
                        if(isRunAndExplosion == true)
                        {
                            animation.CrossFade("run");
                        }
                        else
                        {
                            animation.CrossFade(moveAnimationName);
                        }
                    }
                }

            if(isRunAndExplosion == false)
            {
                if(isObserving == true)
                {
                    if(seesEnemy == true)
                    {
                        // Throttles GoToNear to at most one call per goToNearCooldown seconds
                        // while the enemy is seen.
                        if(goToNearCooldownCounter <= 0)
                        {
                            goToNearCooldownCounter = goToNearCooldown;
                            GoToNear();
                        }
                        else
                        {
                            GoToNearCooldownCounter();
                        }

                        // Turns toward the target only while standing, and only on frames where
                        // the shared skip counter is a multiple of updateLookAtSkipCount.
                        if(isMoving == false && shootingTarget != null && updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0)
                        {
                            Vector3 targetPosition = shootingTarget.position;
                            targetPosition.y = myTransform.position.y;
                            myTransform.LookAt(targetPosition);
                        }
                    }

                    // Observation runs on its own cooldown, whether or not an enemy is currently
                    // seen.
                    ObservingCooldownCounter();
                    if(observingCooldownCounter <= 0)
                    {
                        observingCooldownCounter = observingCooldown;
                        ObserveTargets();
                    }
                }
            }
            else
            {
                // In run mode, a new random point is picked each time the previous move has ended.
                // If no ground is found, isMoving stays false and the pick is tried again next
                // frame.
                if(isMoving == false)
                {
                    GenerateRandomEvadePoint();
                }

                //stop flame vomit
                if(flame != null && flame.particleEmitter.emit == true)
                {
                    flame.particleEmitter.emit = false;
                }

                if(barrel.audio.isPlaying == true)
                {
                    barrel.audio.Stop();
                }

                // Starts the leak effect once and leaves it playing for the rest of the run mode.
                if(particleLeak != null && particleLeak.particleSystem.isPlaying == false)
                {
                    particleLeak.particleSystem.Play();
                }
            }
        }
        else if (isDead == false && isFlamerAttack == true && shootingTarget != null && updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0)
        {
            Vector3 targetPosition = shootingTarget.transform.position;
            
            if(shootingTarget.collider != null)
            {
                // Aims 30% up the target's collider. For example, a height of 2 raises the aim
                // point by 0.6.
                targetPosition.y += shootingTarget.collider.bounds.size.y * 0.3f;
            }

            // Takes the point straight ahead of the hand at the target's distance, keeps its x and
            // z, and uses the target's raised height. The flame's horizontal direction therefore
            // follows the hand, and only its pitch follows the target.
            Vector3 forwardTargetPosition = flamePoint.position + (flamePoint.forward * Vector3.Distance(flamePoint.position,targetPosition));
            targetPosition = new Vector3(forwardTargetPosition.x,targetPosition.y,forwardTargetPosition.z);
            if(flame != null)
            {
                flame.LookAt(targetPosition);
            }

            // The body rotates about the vertical axis only, since the target height is flattened
            // to its own.
            Vector3 myTargetPosition = shootingTarget.position;
            myTargetPosition.y = myTransform.position.y;
            myTransform.LookAt(myTargetPosition);
        }

        base.Update();
    }

    /// <summary>
    /// Skipped entirely while isShooting is set. A target that differs from the current one gets a
    /// random shooting delay of 0 to 2.5 seconds before becoming the shooting target.
    /// </summary>
    private void ObserveTargets()
    {
        if(isShooting == false)
        {
            Transform target = Observe();

            if(target != null)
            {
                if(levelMusic != null)
                {
                    levelMusic.TriggerAction();
                }
                if(target != shootingTarget)
                {
                    SetShootingCooldownCounter(Random.value*2.5f);
                }
                SetShootingTarget(target);
                
                float sqrDistance = (shootingTarget.position - myTransform.position).sqrMagnitude;
                // Farther than observeGoToDistance: the flamer paths to the target and marks it as
                // seen, so Update keeps calling GoToNear.
                if(sqrDistance > observeGoToDistance * observeGoToDistance)
                {
                    SetMovementTarget(target.position);
                    navAgent.SetDestination(GetMovementTarget());
                    seesEnemy = true;
                    isMoving = true;
                }
                else
                {
                    isMoving = false;
                }

                if(CheckShootingDistance(sqrDistance) == true)
                {
                    Vector3 targetPoint = shootingTarget.position;
                    Vector3 enemyPoint = myTransform.position;
                    // Both ends of the ray are raised by 0.85 of the target's collider height. For
                    // example, a height of 2 raises both by 1.7, so the ray is tested above ground
                    // level between the two.
                    targetPoint.y += shootingTarget.collider.bounds.size.y*0.85f;
                    enemyPoint.y += shootingTarget.collider.bounds.size.y*0.85f;

                    RaycastHit hit;
                    hit = new RaycastHit();

                    Vector3 direction = targetPoint - enemyPoint;

                    // Any hit on these layers cancels the attack.
                    int blockingLayerMask = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Props and Buildings") 
                        | 1 << LayerMask.NameToLayer("Vegetation") | 1 << LayerMask.NameToLayer("Destructible Buildings")
                        | 1 << LayerMask.NameToLayer("EnemyVehicles") | 1 << LayerMask.NameToLayer("BlockBullet");

                    // A hit on any blocking layer before the target cancels the attack. A missing
                    // main camera also cancels it.
                    if (Physics.Raycast(enemyPoint, direction, out hit, Vector3.Distance(targetPoint, enemyPoint), blockingLayerMask) == false
                        && LevelStatics.myMainCamera != null)
                    {
                        Vector3 checkCanShootRendererPoint = checkCanShootRenderer != null
                            ? LevelStatics.myMainCamera.WorldToViewportPoint(checkCanShootRenderer.transform.position)
                            : Vector3.zero;
                        // Without a check renderer, no screen test is made. With one, the renderer
                        // must be visible and pass CheckCanEnemyShoot.
                        if (checkCanShootRenderer == null ||
                            (checkCanShootRenderer != null && checkCanShootRenderer.isVisible == true &&
                             Functions.CheckCanEnemyShoot(checkCanShootRendererPoint, GameSettings.EnemyCancelShootingType.Character)))
                        {
                            flamerAttackTime = Time.time;
                            if (flamerAttackTime - flamerAttackLastTime >= flamerAttackCooldown)
                            {
                                DoFlamerAttack(target);
                                flamerAttackLastTime = flamerAttackTime;
                                ShowHealthBar();
                            }
                        }
                    }
                }

                // Called for every found target, whether or not an attack happened.
                YellHelp();
            }
        }
    }

    protected void GoToNear()
    {
        // Without a target, the enemy stops being marked as seeing or moving.
        if(shootingTarget == null)
        {
            seesEnemy = false;
            isMoving = false;
        }
        else if(LookTarget(shootingTarget,observeAngle,observeDistance) == true)
        {
            // Target within view: inside range, stop. Outside range, a new path is requested only
            // when the agent has no pending path and no remaining distance, so repeated calls do
            // not re-path each time.
            if((shootingTarget.position - myTransform.position).sqrMagnitude<observeGoToDistance*observeGoToDistance)
            {
                navAgent.ResetPath();
                isMoving = false;
            }
            else
            {
                if(navAgent.pathPending == false && navAgent.remainingDistance <= 0)
                {
                    SetMovementTarget(shootingTarget.position);
                    navAgent.SetDestination(GetMovementTarget());
                }
                
                isMoving = true;
            }
        }
        else
        {
            // Target out of view: re-path unless close, and clear seesEnemy so Update stops
            // calling GoToNear until ObserveTargets sets it again.
            SetMovementTarget(shootingTarget.position);
            if((shootingTarget.position - myTransform.position).sqrMagnitude<observeGoToDistance*observeGoToDistance)
            {
                navAgent.ResetPath();
                isMoving = false;
            }
            else
            {
                SetMovementTarget(shootingTarget.position);
                navAgent.SetDestination(GetMovementTarget());
                isMoving = true;
            }

            seesEnemy = false;
        }
    }

    private void GoToNearCooldownCounter()
    {
        goToNearCooldownCounter -= Time.deltaTime;
    }

    public void GoToPoint(Vector3 targetPoint)
    {
        SetMovementTarget(targetPoint);
        // Sets the movement target and isMoving even without an agent; only the path request is
        // skipped.
        if (navAgent != null)
        {
            navAgent.SetDestination(GetMovementTarget());
        }
        isMoving = true;
    }

    private void DoFlamerAttack(Transform target)
    {
        //animation "hip" attack
        string attackAnimationName = string.Empty;

        if(Random.value < 0.5)
        {
            attackAnimationName = "shoot1";
        }
        else
        {
            attackAnimationName = "shoot2";
        }
    

        isFlamerAttack = true;
        isMoving = false;
        // The attack state lasts the clip length plus 0.2 seconds.
        StartCoroutine(WaitToEndFlamerAttack(animation[attackAnimationName].length + 0.2f));

        animation.CrossFade(attackAnimationName);

        if(target != null)
        {
            CharacterSoldier soldier = target.GetComponent<CharacterSoldier>();
            CharacterCivilian civilian = target.GetComponent<CharacterCivilian>();
            CharacterCivilianSoldier civilianSoldier = target.GetComponent<CharacterCivilianSoldier>();

            // Only targets that have one of these three character components get a flame. Other
            // targets see only the animation.
            if(soldier != null || civilian != null || civilianSoldier != null)
            {
                if(flamePrefab != null)
                {
                    if(flame == null)
                    {
                        flame = (Transform)Instantiate(flamePrefab,flamePoint.position,flamePoint.rotation);
                        flame.parent = flamePoint;
                        CharacterEnemyFlamer enemyFlamer = myTransform.GetComponent<CharacterEnemyFlamer>();
                        // Gives the flame's damage counter a reference back to this flamer.
                        flame.GetComponent<CountFlameDamage>().SetCharacterEnemyScript(enemyFlamer);
                    }
                    // The flame starts after 15% of the clip and runs for 73% of it. For example,
                    // with a 2 second clip it is on from 0.3 to 1.76 seconds, and the attack state
                    // ends at 2.2 seconds.
                    StartCoroutine(WaitToStartFlame(animation[attackAnimationName].length*0.15f,flame,true,attackAnimationName));
                }
            }
        }
    }
    private IEnumerator WaitToStartFlame(float seconds, Transform flame,bool isFirstVomit,string animationName)
    {
        yield return new WaitForSeconds(seconds);
        // If the flamer died during the wait, no sound or flame starts.
        if(isDead == false)
        {
            if (barrel != null && barrel.audio != null)
            {
                barrel.audio.volume = fake3DAudioVolumeMaxAttack
                                      *
                                      (1f -
                                       ((shootingTarget.position - myTransform.position).sqrMagnitude /
                                        (fake3DAudioDistanceMaxAttack * fake3DAudioDistanceMaxAttack)));
                barrel.audio.volume *= GameSettings.audioEffectVolume;
                barrel.audio.Play();
            }
            
            flame.particleEmitter.emit = true;
            StartCoroutine(WaitToEndFlame(animation[animationName].length*0.73f,flame));
        }
    }
    private IEnumerator WaitToEndFlame(float seconds, Transform flame)
    {
        // Stops sound and flame after the wait, whether or not the flamer is still alive.
        yield return new WaitForSeconds(seconds);
        barrel.audio.Stop();
        flame.particleEmitter.emit = false;
    }
    private IEnumerator WaitToEndFlamerAttack(float seconds)
    {
        // Clears the path, so the flamer stands still until GoToNear or ObserveTargets moves it
        // again.
        yield return new WaitForSeconds(seconds);
        isFlamerAttack = false;
        navAgent.ResetPath();
        isMoving = false;
    }

    private IEnumerator WaitToDestroy(float seconds,Transform someTransform)
    {
        // Destroys the given object's GameObject after the delay.
        yield return new WaitForSeconds(seconds);
        Destroy(someTransform.gameObject);
    }

    public override void  HitCharacter(float hitForce,Transform enemyTarget,bool showHit,Vector3 hitOrExplosionPosition,float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
    {
        // Tested before base.HitCharacter applies this hit, so it uses the hit points left by
        // earlier hits.
        if(isRunAndExplosion == false && hitPoints <= GetOriginalHitPoints()*runAndExplosionStartFactorFromOriginalHitPoints)
        {
            isRunAndExplosion = true;
            RunAndExplosion();
        }
        base.HitCharacter(hitForce,enemyTarget,showHit,hitOrExplosionPosition,hitPhysicalForceForward,hitPhysicalForceUp,isBullet,damageType);
        if(isDead == true)
        {
            if(barrel != null)
            {
                barrel.audio.Stop();
            }
            if(flame != null)
            {
                flame.particleEmitter.emit = false;
            }
            // On death, the pending delayed explosion is stopped and the explosion happens
            // immediately. A flamer that has already exploded does not explode again.
            if(isExploded == false)
            {
                // WaitToExplode is stopped through the enumerator it was started with.
                StopCoroutine(waitToExplode);
                Explosion(false);
            }
        }
    }

    private void RunAndExplosion()
    {
        // Ends any attack state so that Update takes the run-mode branch.
        isFlamerAttack = false;

        if(flame != null)
        {
            flame.particleEmitter.emit = false;
        }
        GenerateRandomEvadePoint();
        // The flamer explodes explosionDelayTime seconds later unless death triggers the explosion
        // first.
        LateFlamerExplosion(false, explosionDelayTime);
    }

    /// <summary>
    /// Picks a point 20 units away in a random horizontal direction. It then casts a ray 100 units
    /// down from 50 above that point onto the Ground layer. For example, an angle of 0 gives the
    /// offset (0, 0, 20). It returns false when no ground is hit, leaving the movement state
    /// unchanged.
    /// </summary>
    private bool GenerateRandomEvadePoint()
    {
        Vector3 evadePoint = new Vector3(0f,0f,0f);

        float randomAngle = Random.Range(0,Mathf.PI*2);
        evadePoint.x = Mathf.Sin(randomAngle);
        evadePoint.z = Mathf.Cos(randomAngle);

        evadePoint *= 20f;

        RaycastHit hit;
        int groundLayerMask = 1 << LayerMask.NameToLayer("Ground");
        Vector3 floorRayCenter = myTransform.position + (evadePoint + new Vector3(0f, 50f, 0f));
        if (Physics.Raycast(floorRayCenter, Vector3.down, out hit, 100, groundLayerMask))
        {
            SetMovementTarget(hit.point);

            if (navAgent.isActiveAndEnabled == false)
            {
                // The agent is re-enabled if needed before a destination is set on it.
                navAgent.enabled = true;
            }
            navAgent.SetDestination(GetMovementTarget());

            seesEnemy = false;
            isMoving = true;
            return true;
        }
        return false;
    }

    public void LateFlamerExplosion(bool useCharacterCemetary,float seconds)
    {
        // The enumerator is stored first so that HitCharacter can later stop this coroutine.
        waitToExplode = WaitToExplode(seconds, useCharacterCemetary);
        StartCoroutine(waitToExplode);
    }
    private IEnumerator WaitToExplode(float seconds, bool useCharacterCemetary)
    {
        yield return new WaitForSeconds(seconds);
        Explosion(useCharacterCemetary);
    }

    public void Explosion(bool useCharacterCemetary)
    {
        isExploded = true;

        // Area damage is applied only if an object tagged "Features" with a CountAreaDamage
        // component exists. The explosion effect and removal happen either way.
        GameObject themeFeaturesGameObject = GameObject.FindGameObjectWithTag("Features");
        if (themeFeaturesGameObject != null)
        {
            CountAreaDamage countAreaDamage = themeFeaturesGameObject.transform.GetComponent<CountAreaDamage>();
            if (countAreaDamage != null)
            {
                //kills all nearby enemies or damages if enemy is a building for example :)
                countAreaDamage.AreaDamage(myTransform, null, explosionDamageRadius,
                    explosionDamage, explosionDamageReductionDistance, explosionPhysicalForceForward,
                    explosionPhysicalForceUp, false, CountAreaDamage.DamageType.FlamethrowerExplosion);
            }
        }

        Transform explosionCopy = Instantiate(explosionPrefab, myTransform.position + new Vector3(0, explosionYIncrease, 0), explosionPrefab.rotation) as Transform;
        if (explosionCopy.audio != null)
        {
            // Uses the same falloff as the flame sound, but measured from the main camera instead
            // of from the target.
            explosionCopy.audio.volume = fake3DAudioVolumeMaxAttack
                                  *
                                  (1f -
                                   ((LevelStatics.myMainCamera.transform.position - myTransform.position).sqrMagnitude /
                                    (fake3DAudioDistanceMaxAttack * fake3DAudioDistanceMaxAttack))) * GameSettings.audioEffectVolume;
            explosionCopy.audio.Play();
        }
        // The explosion prefab's emitter is turned on at the root, or, if the root has none, on
        // each child that has one.
        if (explosionCopy.particleEmitter != null)
        {
            explosionCopy.particleEmitter.emit = true;
        }
        else
        {
            for (int i = 0, j = explosionCopy.GetChildCount(); i < j; i++)
            {
                if (explosionCopy.GetChild(i).particleEmitter != null)
                {
                    explosionCopy.GetChild(i).particleEmitter.emit = true;
                }
            }
        }

        // Hands the object to CharacterCematery with zero delay.
        CharacterCematery.Kill(myTransform.gameObject, 0f, true, commandPointsType);
    }
}
