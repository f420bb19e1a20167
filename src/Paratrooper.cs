/*
 * Turns a falling paratrooper into a landed character on its first physical collision. Start plays
 * the parachute idle animation and picks the dust puff as the landing effect, and touching a
 * trigger tagged Water beforehand swaps that for the splash. The first collision spawns the chosen
 * effect, tinting it white with the snow texture on snow levels. It then spawns either a friendly
 * soldier or an enemy. A friendly soldier gets its stats set, is handed to every tracking
 * component found by tag, and may take over the camera. Finally the body becomes kinematic, the
 * rider is hidden, and the parachute fades while this object is destroyed after
 * destroyParatrooperTime.
 */
#region Using Directives

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#endregion

/// <summary>
/// Paratrooper.cs
/// 
/// 
/// </summary>

[AddComponentMenu("Troopers/Soldier/Paratrooper")]
public class Paratrooper : MonoBehaviour
{
    #region Private Variables
    /// <summary>
    /// Set in Start and used by every later callback instead of looking up transform again.
    /// </summary>
    private Transform myTransform;
    #endregion

    #region Public Variables
    /// <summary>
    /// Spawned where the paratrooper lands; it is treated as a friendly soldier or an enemy
    /// according to isSoldier.
    /// </summary>
    public Transform characterPrefab;
    public Transform puffPrefab;
    public Transform splashPrefab;
    public Texture snowLandingTexture;
    /// <summary>
    /// Prefab spawned on landing: it starts as puffPrefab and becomes splashPrefab once a Water
    /// trigger is entered, with nothing switching it back.
    /// </summary>
    private Transform landingEffect;
    /// <summary>
    /// Guards the landing so it runs once, even though collisions keep arriving while the parachute
    /// fades.
    /// </summary>
    private bool isCollided = false;

    /// <summary>
    /// If you change soldier in the prefab, you should change those too.
    /// </summary>
    public Transform characterTransformInThisPrefab;
    /// <summary>
    /// Hidden together with characterTransformInThisPrefab on landing, since the spawned character
    /// takes their place.
    /// </summary>
    public Transform weaponTransformInThisPrefab;
    /// <summary>
    /// True spawns a friendly soldier and registers it widely; false spawns an enemy that is only
    /// given to flamethrower flames.
    /// </summary>
    public bool isSoldier = false;

    /// <summary>
    /// One value drives both the parachute fade length and the delay before this object is
    /// destroyed, so both end together.
    /// </summary>
    public float destroyParatrooperTime = 3f;
    public Renderer parachute;
    #endregion

    #region MonoBehaviour Functions
    void Start()
    {
        //To improve performance cash transform of this object.
        myTransform = transform;

        //Animation effect for parachute.
        Transform child = myTransform.Find("parachute");
        if (child != null)
        {
            // CrossFade blends into the idle loop; a prefab without a "parachute" child simply
            // skips the animation.
            child.animation.CrossFade("parachute_idle");
        }

        landingEffect = puffPrefab;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Water")
        {
            // Only the trigger sets this, so the splash is used only if the Water trigger is
            // entered before the landing collision.
            landingEffect = splashPrefab;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!isCollided)
        {
            // Set first so any collision reported later skips the whole landing block.
            isCollided = true;

            // Clearing the tag removes the landed body from any FindGameObjectsWithTag search by
            // its old tag.
            myTransform.tag = "Untagged";

            // The effect appears half a unit above the landing point, using the prefab's own
            // rotation.
            Transform effect = (Transform)Instantiate(landingEffect,
                myTransform.position + new Vector3(0, 0.5f, 0), landingEffect.rotation);
            if (effect.audio != null)
            {
                // Multiplied rather than replaced, so the prefab's volume stays relative to the
                // global setting, e.g. 0.8 × 0.5 = 0.4.
                effect.audio.volume *= GameSettings.audioEffectVolume;
            }
            ParticleEmitter particleEmitter = effect.GetComponent<ParticleEmitter>();
            // Only effects with a ParticleEmitter are recoloured and started; other effects are
            // left as spawned.
            if (particleEmitter != null)
            {
                if (GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelType == LevelSettings.LevelType.Snow)
                {
                    // On snow, every colour key is set to white and the array is assigned back so
                    // the animator receives the edited colours.
                    Color[] colorAnimation = effect.GetComponent<ParticleAnimator>().colorAnimation;
                    for (int i = 0; i < colorAnimation.Length; i++)
                    {
                        colorAnimation[i] = Color.white;
                    }
                    effect.GetComponent<ParticleAnimator>().colorAnimation = colorAnimation;
                    // Only the first material of the particle renderer receives the snow texture.
                    effect.GetComponent<ParticleRenderer>().materials[0].mainTexture = snowLandingTexture;
                }

                // Emission is switched on explicitly after any snow recolouring, so the first
                // particles already use the new colours.
                effect.GetComponent<ParticleEmitter>().emit = true;
            }

            if (isSoldier)
            {
                // The soldier uses the prefab's rotation, while the enemy branch uses this
                // object's rotation.
                Transform instanceCharacterTransform = (Transform)Instantiate(characterPrefab,
                    myTransform.position, characterPrefab.rotation);

                SoldierStatics instanceCharacterStatics = instanceCharacterTransform.GetComponent<SoldierStatics>();
                if (instanceCharacterStatics != null)
                {
                    instanceCharacterStatics.SetID(-1);
                }

                //Increase health related to the level stars
                Health health = instanceCharacterTransform.transform.GetComponent<Health>();
                if (health != null)
                {
                    // Adds a star-based bonus to the prefab's base hit points rather than
                    // replacing them.
                    health.SetHitPoints(health.hitPoints + SoldierStorage.GetHpIncreaseRelatedToStars("paratrooper", LevelStatics.GetLevelStars()));
                }

                //Upgrade Specialist Speed
                CharacterSoldier characterSoldier = instanceCharacterTransform.transform.GetComponent<CharacterSoldier>();
                if (characterSoldier != null)
                {
                    // The factor is 1 plus the purchased upgrade, e.g. an upgrade value of 0.2
                    // gives 1.2 times the move speed.
                    characterSoldier.speedMoveFactor = (1f + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.Speed));
                }

                // Each following loop hands the new soldier to objects found by one tag; objects
                // lacking the expected component are skipped.
                GameObject[] waterMovingEffects = GameObject.FindGameObjectsWithTag("Water");
                for (int i = 0; i < waterMovingEffects.Length; i++)
                {
                    ColliderTriggerMovementSpeed colliderTriggerMovementSpeed =
                        waterMovingEffects[i].GetComponent<ColliderTriggerMovementSpeed>();
                    if (colliderTriggerMovementSpeed != null)
                    {
                        colliderTriggerMovementSpeed.AddSoldierToFollowArray(instanceCharacterTransform.gameObject);
                    }
                }

                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                for (int i = 0; i < enemies.Length; i++)
                {
                    CharacterEnemy characterEnemy = enemies[i].GetComponent<CharacterEnemy>();
                    if (characterEnemy != null)
                    {
                        characterEnemy.AddObserveTarget(instanceCharacterTransform.gameObject);
                    }
                }

                GameObject[] flamethrowerFlames = GameObject.FindGameObjectsWithTag("FlamethrowerFlame");
                for (int i = 0; i < flamethrowerFlames.Length; i++)
                {
                    CountFlameDamage countFlameDamage = flamethrowerFlames[i].GetComponent<CountFlameDamage>();
                    if (countFlameDamage != null)
                    {
                        countFlameDamage.AddTargetEnemy(instanceCharacterTransform.gameObject);
                    }
                }

                GameObject[] enemyGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");
                for (int i = 0; i < enemyGuards.Length; i++)
                {
                    CharacterEnemyGuard characterEnemyGuard = enemyGuards[i].GetComponent<CharacterEnemyGuard>();
                    if (characterEnemyGuard != null)
                    {
                        characterEnemyGuard.AddObserveTarget(instanceCharacterTransform.gameObject);
                    }
                }

                GameObject[] tankTurrets = GameObject.FindGameObjectsWithTag("TankTurret");
                for (int i = 0; i < tankTurrets.Length; i++)
                {
                    TankTurret tankTurret = tankTurrets[i].GetComponent<TankTurret>();
                    if (tankTurret != null)
                    {
                        tankTurret.AddObserveTarget(instanceCharacterTransform.gameObject);
                    }
                }

                GameObject[] technicalTurrets = GameObject.FindGameObjectsWithTag("TechnicalTurret");
                for (int i = 0; i < technicalTurrets.Length; i++)
                {
                    TechnicalTurret technicalTurret = technicalTurrets[i].GetComponent<TechnicalTurret>();
                    if (technicalTurret != null)
                    {
                        technicalTurret.AddObserveTarget(instanceCharacterTransform.gameObject);
                    }
                }

                GameObject[] movingBarracks = GameObject.FindGameObjectsWithTag("MovingBarrack");
                for (int i = 0; i < movingBarracks.Length; i++)
                {
                    MovingBarrack movingBarrack = movingBarracks[i].GetComponent<MovingBarrack>();
                    if (movingBarrack != null)
                    {
                        movingBarrack.AddObserveTarget(instanceCharacterTransform.gameObject);
                    }
                }

                GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
                for (int i = 0; i < civilians.Length; i++)
                {
                    CharacterCivilian characterCivilian = civilians[i].GetComponent<CharacterCivilian>();
                    if (characterCivilian != null)
                    {
                        characterCivilian.AddObserveTarget(instanceCharacterTransform.gameObject);
                    }
                }

                GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
                // FindGameObjectsWithTag returns an array, not null, so this block runs whenever a
                // camera follow script exists.
                if (soldiers != null)
                {
                    CameraFollowTarget cameraFollowTarget = (CameraFollowTarget)
                        Camera.mainCamera.GetComponent("CameraFollowTarget");
                    if (cameraFollowTarget != null)
                    {
                        if (cameraFollowTarget.target == null)
                        {
                            // With no current target, the camera starts following the new soldier.
                            cameraFollowTarget.SetTarget(instanceCharacterTransform);
                        }
                        else
                        {
                            // If the camera still follows a paratrooper, it moves on to the
                            // soldier that has just landed.
                            Paratrooper targetParatrooper = cameraFollowTarget.target.transform.GetComponent<Paratrooper>();
                            if (targetParatrooper != null)
                            {
                                //paratrooper
                                cameraFollowTarget.SetTarget(instanceCharacterTransform);
                            }
                            else
                            {
                                //soldier
                                CharacterSoldier targetSoldier = cameraFollowTarget.target.transform.GetComponent<CharacterSoldier>();
                                // A live soldier keeps the camera; only a dead one or a
                                // paratrooper target is replaced.
                                if (targetSoldier != null && targetSoldier.isDead)
                                {
                                    //targeted soldier is dead
                                    cameraFollowTarget.SetTarget(instanceCharacterTransform);
                                }
                            }
                        }
                    }
                }

                // Control whether the soldier is collided with another soldier. Start dodging if he is.
                if (collision.collider.tag == "Soldier")
                {
                    // Landing on another soldier starts a dodge after half a second, once the new
                    // character exists in the scene.
                    StartCoroutine(WaitToDodge(0.5f, instanceCharacterTransform));
                }
            }
            else
            {
                //Coming as enemy
                Transform instanceCharacterTransform =
                Instantiate(characterPrefab, myTransform.position, myTransform.rotation) as Transform;

                CharacterEnemy characterEnemy = instanceCharacterTransform.
                    GetComponent<CharacterEnemy>();
                if(characterEnemy != null)
                {
                    // A short observe radius of 1000 together with the long/short observe mode.
                    characterEnemy.observeShortRadius = 1000;
                    characterEnemy.isLongShortObserve = true;
                }

                // The enemy is only given to flamethrower flames; none of the other tracking lists
                // receive it.
                GameObject[] flamethrowerFlames = GameObject.FindGameObjectsWithTag("FlamethrowerFlame");
                for (int i = 0; i < flamethrowerFlames.Length; i++)
                {
                    CountFlameDamage countFlameDamage = flamethrowerFlames[i].GetComponent<CountFlameDamage>();
                    if (countFlameDamage != null)
                    {
                        countFlameDamage.AddTargetEnemy(instanceCharacterTransform.gameObject);
                    }
                }
            }

            //Animation effect for parachute.
            //Turn of the all physical components that is related with the parachuter and chute.
            myTransform.rigidbody.isKinematic = true;

            // Looked up again for the landing animation and the fade below.
            Transform child = myTransform.Find("parachute");
            if (child != null)
            {
                child.animation.CrossFade("parachute_land");
            }

            // Hides the rider and weapon meshes carried under the parachute, since the spawned
            // character now stands in their place.
            characterTransformInThisPrefab.renderer.enabled = false;
            weaponTransformInThisPrefab.renderer.enabled = false;

            Renderer rendererInChild = child.GetComponentInChildren<Renderer>();
            // Switching to a transparent shader lets the alpha fade below become visible on the
            // chute mesh.
            rendererInChild.material.shader = Shader.Find("Transparent/Diffuse");
            // iTween drives the alpha from its current value to 0 over destroyParatrooperTime
            // seconds.
            iTween.FadeTo(child.gameObject, 0f, destroyParatrooperTime);

            // Destroys the whole paratrooper at the moment the fade ends.
            Destroy(myTransform.gameObject, destroyParatrooperTime);
        }
    }
    #endregion

    /// <summary>
    /// Waits, then asks the SoldierSeparator on the "Features" object to move the given soldier
    /// clear, passing true as the second argument.
    /// </summary>
    IEnumerator WaitToDodge(float seconds, Transform soldier)
    {
        yield return new WaitForSeconds(seconds);

        GameObject.FindGameObjectWithTag("Features").transform.GetComponent<SoldierSeparator>().
            Dodge(soldier,true);
    }

    /// <summary>
    /// After the landed for seconds, destroyes the smoke puffs and water splashes.
    /// </summary>
    /// <returns>WaitToDestroy.</returns>
    /// <param name="seconds">Seconds.</param>
    /// <param name="someTransform">Some transform.</param>
    IEnumerator WaitToDestroy(float seconds, Transform someTransform)
    {
        // Stops emission rather than destroying anything, so existing particles can finish on
        // their own.
        yield return new WaitForSeconds(seconds);

        if (someTransform != null)
        {
            //for water splashes...
            ParticleEmitter particleEmitter = someTransform.GetComponent<ParticleEmitter>();
            // An emitter on the root (the splash) is stopped directly; otherwise each child's
            // emitter (the puff) is stopped one by one.
            if (particleEmitter != null)
            {
                someTransform.GetComponent<ParticleEmitter>().emit = false;
            }
            else
            {
                //for smoke puffs...
                int childCount = someTransform.GetChildCount();
                for (int i = 0; i < childCount; i++)
                {
                    someTransform.GetChild(i).GetComponent<ParticleEmitter>().emit = false;
                }
            }
        }
    }


}
