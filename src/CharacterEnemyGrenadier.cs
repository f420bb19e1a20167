/*
 * Runs a grenade-throwing enemy on top of the suicide-charge behaviour. On a cooldown it looks for
 * a target, then charges it with throttled path updates. Once it is within throwDistance and
 * passes the shooting check, it stops and enters a throw state. The throw state plays the throw
 * clip once and spawns a physics grenade partway through. It also hides the hand grenade and shows
 * it again later. It then faces the target for throwCooldown seconds before resuming the charge.
 * isThrowGrenade selects the throw branch in Update, and isGrenadeThrown keeps the one-time throw
 * setup to a single run per throw.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Enemy/CharacterEnemyGrenadier")]
public class CharacterEnemyGrenadier : CharacterEnemySuicide 
{
    /// <summary>
    /// When this reaches zero or below, a path is requested and the counter resets to
    /// suicidePathfindingCooldown. Between those resets, the enemy only re-paths when its agent is
    /// idle.
    /// </summary>
    private float suicidePathfindingCooldownCounter;

    private float throwDistance = 35f;
    private bool isThrowGrenade;
    private bool isGrenadeThrown;
    private Transform throwTarget;
    /// <summary>
    /// Seconds spent standing after a throw starts, counted down in Update.
    /// </summary>
    private float throwCooldown = 3f;
    private float throwCooldownCounter;

    public  Transform grenadeInHand;
    public  Transform grenade;
    public Transform throwAudioPosition;
    public AudioClip[] throwAudioClips;
    /// <summary>
    /// Kept unscaled so that each throw sets the volume from the original value, instead of
    /// multiplying an already scaled one.
    /// </summary>
    private float throwAudioOriginalVolume = 0f;

    protected override void Start()
    {
        //game
        if (LevelStatics.GetLevelStars() == 3 || LevelStatics.GetLevelStars() == 4) //hard mode
        {
            astarSpeed *= GameSettings.enemyAstarSpeedFactorHard;
            astarSpeedWater *= GameSettings.enemyAstarSpeedFactorHard;
        }
        else if (LevelStatics.GetLevelStars() == 5) //hardcore mode
        {
            astarSpeed *= GameSettings.enemyAstarSpeedFactorHardcore;
            astarSpeedWater *= GameSettings.enemyAstarSpeedFactorHardcore;
        }
        // Gives the first throw the full cooldown.
        throwCooldownCounter = throwCooldown;
        if(animation["throw"] != null)
        {
            // Placed on layer 10 so the throw overrides default-layer clips such as run.
            animation["throw"].layer = 10;
        }

        if(throwAudioPosition != null && throwAudioPosition.audio != null)
        {
            throwAudioOriginalVolume = throwAudioPosition.audio.volume;
            throwAudioPosition.audio.volume *= GameSettings.audioEffectVolume;
        }

        base.Start();
    }

    protected override void Update()
    {
        if(isDead == false && isWounded == false && LevelStatics.isLevelGameOn == true)    //THROW CASE
        {
                if(isMoving == true)
                {
                    if(isActuallyMoving() == true)
                    {
                        animation.CrossFade("run");
                    }
                }

            if(isThrowGrenade == false)
            {
                if(suicideCharge == true)
                {
                    // A destroyed or missing target ends the charge.
                    if(suicideTarget == null)
                    {
                        suicideCharge = false;
                    }
                    else
                    {
                        CharacterBase targetCharacterBase = suicideTarget.GetComponent<CharacterBase>();
                        SoldierTechnical targetTechnical = suicideTarget.GetComponent<SoldierTechnical>();
                        EnemiesTarget enemiesTarget = suicideTarget.GetComponent<EnemiesTarget>();
                        // The charge continues while the target is a live, unwounded
                        // CharacterBase, a live SoldierTechnical, or any EnemiesTarget. Otherwise
                        // it ends.
                        if(
                            (targetCharacterBase != null && targetCharacterBase.isDead == false && targetCharacterBase.isWounded == false)
                            || (targetTechnical != null && targetTechnical.isDead == false)
                            || (enemiesTarget != null)
                            )
                        {
                            if(levelMusic != null)
                            {
                                levelMusic.TriggerAction();
                            }
                            //event speed and path calculation frequency
                            SetMovementTarget(suicideTarget.position);
                            SuicidePathfindingCooldownCounter();
                            if (suicidePathfindingCooldownCounter <= 0f)
                            {
                                suicidePathfindingCooldownCounter = suicidePathfindingCooldown;
                                navAgent.SetDestination(GetMovementTarget());
                            }
                            else
                            {
                                if (navAgent.pathPending == false && navAgent.remainingDistance <= 0f)
                                {
                                    navAgent.SetDestination(GetMovementTarget());
                                }
                            }
                            isMoving = true;
                            // A throw is possible within 35 units, which is 1225 in squared form.
                            if ((suicideTarget.position - myTransform.position).sqrMagnitude <= throwDistance*throwDistance
                                && LevelStatics.myMainCamera != null)
                            {
                                Vector3 checkCanShootRendererPoint = checkCanShootRenderer != null
                                    ? LevelStatics.myMainCamera.WorldToViewportPoint(checkCanShootRenderer.transform.position)
                                    : Vector3.zero;
                                // Without a check renderer, no screen test is made. With one, the
                                // renderer must be visible and pass CheckCanEnemyShoot.
                                if (checkCanShootRenderer == null ||
                                    (checkCanShootRenderer != null && checkCanShootRenderer.isVisible == true &&
                                     Functions.CheckCanEnemyShoot(checkCanShootRendererPoint, GameSettings.EnemyCancelShootingType.Character)))
                                {
                                    Vector3 targetPosition = suicideTarget.position;
                                    targetPosition.y = myTransform.position.y;
                                    myTransform.LookAt(targetPosition);
                                    StopAndThrowGrenade(suicideTarget);
                                    ShowHealthBar();
                                }
                            }    
                        }
                        else
                        {
                            suicideCharge = false;
                        }
                    }
                }
                else if(isObserving == true)
                {
                    ObservingCooldownCounter();
                    if(observingCooldownCounter <=0)
                    {
                        observingCooldownCounter = observingCooldown;
                        ObserveTargets();
                    }
                }
            }
            else //THROW EXECUTE
            {
                // One-time setup per throw. isGrenadeThrown stays set until the cooldown ends.
                if(isGrenadeThrown == false)
                {
                    isGrenadeThrown = true;
                    // The grenade leaves the hand at 32% of the throw clip.
                    StartCoroutine(WaitToHideAndThrowGrenade(animation["throw"].length*0.32f));
                    animation["throw"].wrapMode = WrapMode.Once;
                    animation.Play("throw",PlayMode.StopAll);

                    if(throwAudioPosition != null && throwAudioPosition.audio != null)
                    {
                        if(throwAudioClips != null && throwAudioClips.Length > 0)
                        {
                            int randomIndex = Functions.GetRandomIndexFromArray(throwAudioClips.Length);
                            throwAudioPosition.audio.clip = throwAudioClips[randomIndex];
                        }
                        throwAudioPosition.audio.volume = throwAudioOriginalVolume * GameSettings.audioEffectVolume;
                        throwAudioPosition.audio.Play();
                    }
                }

                // After the cooldown, both throw flags clear and isMoving is set. suicideCharge is
                // still set, so the charge resumes on the next frame.
                if(throwCooldownCounter<=0)
                {
                    throwCooldownCounter = throwCooldown;
                    isThrowGrenade = false;
                    isGrenadeThrown = false;
                    isMoving = true;
                }
                else 
                {
                    // Keeps facing the target during the cooldown, on throttled frames only.
                    if(throwTarget != null && updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0)
                    {
                        Vector3 targetPosition = throwTarget.position;
                        targetPosition.y = myTransform.position.y;
                        myTransform.LookAt(targetPosition);
                    }
                    throwCooldownCounter -= Time.deltaTime;
                }
            }
        }

        base.Update();
    }

    private void SetGrenadeRenderer(bool enabled)
    {
        if(grenadeInHand != null)
        {
            grenadeInHand.renderer.enabled = enabled;
        }
    }

    /// <summary>
    /// Nothing is thrown if the hand grenade or the target has gone. The thrown grenade is removed
    /// after 6 seconds, and the hand grenade reappears half a clip later.
    /// </summary>
    private IEnumerator WaitToHideAndThrowGrenade(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if(grenadeInHand != null && throwTarget != null)
        {
            Transform tempGrenade = (Transform) Instantiate(grenade, grenadeInHand.position, grenadeInHand.rotation);
            tempGrenade.GetComponent<AreaDamage>().SetShooter(myTransform);
            Rigidbody dynamiteRigidBody = tempGrenade.GetComponent<Rigidbody>();
            if(dynamiteRigidBody != null)
            {
                // Aims at a point up to 10 units off in x and z and 20 units above the target.
                Vector3 direction = (new Vector3(throwTarget.position.x+Random.Range(-10f,10f),
                                                throwTarget.position.y+20f, throwTarget.position.z+Random.Range(-10f,10f))
                                                - tempGrenade.position).normalized;
                // The force is a random 2200 to 3000, scaled by the squared distance over 35
                // squared. For example, a target 17.5 units away gives a factor of 0.25, so a
                // force of 550 to 750.
                dynamiteRigidBody.AddForce(direction*(Random.Range(2200f,3000f)*((throwTarget.position - tempGrenade.position).sqrMagnitude/(throwDistance*throwDistance))));
                dynamiteRigidBody.AddTorque(tempGrenade.TransformDirection(Vector3.up)*4000);
            }
            Destroy(tempGrenade.gameObject,6);
            SetGrenadeRenderer(false);

            StartCoroutine(WaitToShowGrenade(animation["throw"].length*0.5f));
        }
    }

    private IEnumerator WaitToShowGrenade(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        SetGrenadeRenderer(true);
    }

    private void SuicidePathfindingCooldownCounter()
    {
        suicidePathfindingCooldownCounter -= Time.deltaTime;
    }

    private void ObserveTargets()
    {
        // Overwrites the current target every time, including with null when nothing is observed.
        suicideTarget = Observe();
        if(suicideTarget != null)
        {
            if(levelMusic != null)
            {
                levelMusic.TriggerAction();
            }
            suicideCharge = true;
            Transform suicideTrigger = myTransform.Find("SuicideTrigger");
            // The trigger is enabled, and an immediate throw is considered, only if a
            // "SuicideTrigger" child exists.
            if(suicideTrigger != null)
            {
                SuicideTrigger st = suicideTrigger.GetComponent<SuicideTrigger>();
                if(st != null)
                {
                    st.enabled = true;
                }

                if ((suicideTarget.position - myTransform.position).sqrMagnitude <= throwDistance * throwDistance)
                {
                    Vector3 targetPosition = suicideTarget.position;
                    targetPosition.y = myTransform.position.y;
                    myTransform.LookAt(targetPosition);
                    StopAndThrowGrenade(suicideTarget);
                }
            }
        }
    }

    public void StopAndThrowGrenade(Transform target)
    {
        throwTarget = target;
        isThrowGrenade = true;
        isMoving = false;
        // Zeroing the counter makes the charge request a fresh path on its next frame.
        suicidePathfindingCooldownCounter = 0;
    }

    private IEnumerator WaitToDestroy(float seconds,Transform someTransform)
    {
        yield return new WaitForSeconds(seconds);
        if(someTransform != null)
        {
            // Turns off emission on the object's own emitter, or, if it has none, on the emitter
            // of every child.
            ParticleEmitter particleEmitter = someTransform.GetComponent<ParticleEmitter>();
            if(particleEmitter != null)
            {
                someTransform.GetComponent<ParticleEmitter>().emit = false;
            }
            else
            {
                int childCount = someTransform.GetChildCount();
                for(int i=0;i<childCount;i++)
                {

                    someTransform.GetChild(i).GetComponent<ParticleEmitter>().emit = false;
                }
            }
        }
    }
}
