#region Using Directives

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#endregion

/// <summary>
/// SoldierMove.cs
/// 
/// 
/// </summary>

[AddComponentMenu("Troopers/Soldier/SoldierMove")]
public class SoldierMove : MonoBehaviour
{
    #region Public Variables
    public Transform[] colliderObjectivesNearMovingVehicleStartPoint;
    public Transform gotoPrefab;
    public bool isDebug;

    public float randomPositionDistanceFromClick = 4f;

    /// <summary>
    /// Y value for goto indicator in order to prevent sticking on the ground.
    /// </summary>
    public float gotoPositionY = 0.5f;

    /// <summary>
    /// allowMove if finish this level (Other means except move to mission is succeed),
    /// do not allow to move.
    /// </summary>
    public bool allowMove = true;
    #endregion

    #region Private Variables

    /// <summary>
    /// Reference: This is the position that the soldier controller, after selecting a soldier, creates a listener on settings object
    /// and after the the position is settled, it is achieved with via function.
    /// </summary>
    private Vector3 gotoPosition;

    /// <summary>
    /// Reference: the flag that controls if the player is touching the screen. If the player just started touching the screen at this frame, 
    /// that means this flag will equal true.
    /// </summary>
    private bool touchStartFlag = false;

    /// <summary>
    /// Reference: If this flag activates, it means next frame cannot be checked for a touch on the screen. This flag is necessary in order to comply
    /// with the applications for touch counts. If this flag is down, for example, player cannot place a do-not-pass line just after changing the soldier that he 
    /// will move into the other level.
    /// </summary>
    private bool doNotTakeNextTouch = false;

    /// <summary>
    /// A path is recomputed at most once every 0.5 seconds. Commands inside that window reuse the
    /// current path.
    /// </summary>
    private float resetPathTimeCooldown = 0.5f;
    private float lastStartSoldierMoveCommandTime;
    #endregion

    public bool useSoldierMove = true;

    /// <summary>
    /// - If you call WaitToResetCanTakeNextCommand() for seconds time,
    /// you should set canTakeNextCommand false immediately in waitTimeToExitCover,
    /// so that frame can not take another another command of StartMoving(),
    /// then after seconds time, frame can take the command.
    /// Note: for some extreme condition, for example clicking screen
    /// too many sound, layer mask can not judge clickings and work faulty,
    /// shakes and can not reach its destination and so on.
    /// </summary>
    private bool canTakeNextCommand = true;
    private float waitTimeGetUpFactor = 0.35f;

    private float takeMoveCommandCooldown = 0.25f;
    private float takeMoveCommandCooldownCounter;

    private bool useSoldierHelicopterMove;
    public Transform soldierHelicopter;
    private SoldierHelicopter soldierHelicopterScript;

    private bool isFirstTimePathfindingUpdateColliderObjectivesNearMovingVehicleStartPoint = true;

    /// <summary>
    /// The default bounds are wide enough to have no effect on movement.
    /// </summary>
    public float minXMovement = -999999;
    public float maxXMovement = 999999;
    public float minZMovement = -999999;
    public float maxZMovement = 999999;
    #region MonoBehaviour Functions
    void Start()
    {
        if(soldierHelicopter != null)
        {
            useSoldierHelicopterMove = true;
            soldierHelicopterScript = soldierHelicopter.GetComponent<SoldierHelicopter>();
        }
    }

    void LateUpdate()
    {
        // Input is read only during play, when unpaused, when no touch is being skipped and when
        // no get-up delay is running.
        if (LevelStatics.isLevelGameOn && !PauseGame.IsPaused() && !doNotTakeNextTouch && canTakeNextCommand)
        {
            if(useSoldierMove && LevelStatics.myMainCamera != null && allowMove)
            {
                Vector3 offset = new Vector3(0, 0, 0);
                bool useOffset = false;
                if (Input.GetKey(KeyCode.W))
                {
                    offset.z += 1;
                    useOffset = true;
                }
                if (Input.GetKey(KeyCode.S))
                {
                    offset.z -= 1;
                    useOffset = true;
                }
                if (Input.GetKey(KeyCode.A))
                {
                    offset.x -= 1;
                    useOffset = true;
                }
                if (Input.GetKey(KeyCode.D))
                {
                    offset.x += 1;
                    useOffset = true;
                }

                // The 0.5 dead zone keeps a resting analogue stick from moving the squad. Keys and
                // stick add together before normalising.
                float horizontal = Input.GetAxis("Horizontal");
                if (Mathf.Abs(horizontal) > 0.5f)
                {
                    offset.x += horizontal;
                    useOffset = true;
                }

                float vertical = Input.GetAxis("Vertical");
                if (Mathf.Abs(vertical) > 0.5f)
                {
                    offset.z += vertical;
                    useOffset = true;
                }

                if (useOffset)
                {
                    // Normalising makes diagonals as fast as straight moves. The fixed timestep
                    // times 100 sets how far ahead the target point lies.
                    offset.Normalize();
                    offset *= Time.fixedDeltaTime * 100f;
                    StartMoving(offset, false, false);
                }
            }
        }

        //  Don't take next touch from other levels frame (because the touch has been taken in another level.)
        if (doNotTakeNextTouch)
        {
            doNotTakeNextTouch = false;
        }
    }
    #endregion

    #region Public Functions
    public void DoNotTakeNextTouch()
    {
        doNotTakeNextTouch = true;
    }

    /// <summary>
    /// Wait for seconds, then stop the emitter of the given transform.
    /// </summary>
    /// <param name="seconds">Seconds.</param>
    /// <param name="someTransform">Some transform.</param>
    IEnumerator WaitToGo(float seconds, Transform someTransform)
    {
        yield return new WaitForSeconds(seconds);

        if (someTransform != null)
        {
            someTransform.GetComponent<ParticleEmitter>().emit = false;
        }
    }
    #endregion

    #region Setter and Getter Functions
    /// <summary>
    /// Get the variable gotoPosition.
    /// </summary>
    /// <returns>The goto position.</returns>
    public Vector3 GetGotoPosition()
    {
        return gotoPosition;
    }
    #endregion

    #region Private Functions

    /// <summary>
    /// Starts the moving of all soldiers. Get up first if any of them sit down, then start moving.
    /// </summary>
    private void StartMoving(Vector3 offset, bool isStationaryTouch, bool showGotoIndicator)
    {
        // Colliders near the vehicle start point are enabled only on the first move command.
        if (isFirstTimePathfindingUpdateColliderObjectivesNearMovingVehicleStartPoint)
        {
            isFirstTimePathfindingUpdateColliderObjectivesNearMovingVehicleStartPoint = false;
            for (int i = 0; i < colliderObjectivesNearMovingVehicleStartPoint.Length; i++)
            {
                if (colliderObjectivesNearMovingVehicleStartPoint[i] != null && colliderObjectivesNearMovingVehicleStartPoint[i].collider != null)
                {
                    colliderObjectivesNearMovingVehicleStartPoint[i].collider.enabled = true;
                }
            }
        }

        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        Vector3[] offsetPositions = new Vector3[soldiers.Length];

        if (soldiers.Length >= 1)
        {
            // The first soldier leads. His target is clamped to the movement bounds, while
            // followers' offsets are added after the clamp.
            gotoPosition = soldiers[0].transform.position + offset;
            gotoPosition.x = Mathf.Clamp(gotoPosition.x, minXMovement, maxXMovement);
            gotoPosition.z = Mathf.Clamp(gotoPosition.z, minZMovement, maxZMovement);
        }
        // Followers are spread on a circle around the target, starting at a quarter turn. With 4
        // soldiers each step is 2π/6 + 0.04375 radians. The radius is
        // randomPositionDistanceFromClick.
        float angle = 0.25f * Mathf.PI * 2;
        for (int i = 0; i < offsetPositions.Length; i++)
        {
            angle += (2 * Mathf.PI) / (offsetPositions.Length + 2) + (0.175f / offsetPositions.Length);
            offsetPositions[i].x = Mathf.Sin(angle);
            offsetPositions[i].z = Mathf.Cos(angle);
            offsetPositions[i] *= randomPositionDistanceFromClick;
        }

        bool resetPathFlag = false;
        
        if(Time.time > lastStartSoldierMoveCommandTime + resetPathTimeCooldown)
        {
            lastStartSoldierMoveCommandTime = Time.time;
            resetPathFlag = true; 
        }

        float maxWaitingTime = 0;
        for (int i = 0; i < soldiers.Length; i++)
        {
            CharacterSoldier characterSoldier = soldiers[i].GetComponent<CharacterSoldier>();
            if (characterSoldier != null)
            {
                // ExitCover returns how long getting up takes. That time is scaled, and commands
                // stay blocked until the slowest soldier is up.
                float waitingTime = characterSoldier.ExitCover() * waitTimeGetUpFactor;
                if (waitingTime > 0)
                {
                    canTakeNextCommand = false;
                }

                if (maxWaitingTime < waitingTime)
                {
                    maxWaitingTime = waitingTime;
                }

                if (i == 0)
                {
                    // The soldier uses the complete function on a stationary touch or whenever the
                    // path is not reset.
                    StartCoroutine(WaitToStartMoving(waitingTime, characterSoldier,
                    gotoPosition, resetPathFlag, isStationaryTouch || !resetPathFlag));
                }
                else
                {
                    StartCoroutine(WaitToStartMoving(waitingTime, characterSoldier,
                    gotoPosition + offsetPositions[i], resetPathFlag , isStationaryTouch || !resetPathFlag));
                }                
            }
        }

        if (!canTakeNextCommand)
        {
            StartCoroutine("WaitToResetCanTakeNextCommand", maxWaitingTime);
        }
    }

    private void InstantiateOnlyGotoIndicator(Ray ray)
    {
        bool hasGotoPosition = false;
        RaycastHit hit = new RaycastHit();
        // These layers can be hit, but only hits tagged Water or Terrain set a target. Clicks on
        // buildings, vehicles or soldiers place no indicator.
        int groundAndWaterMask = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Water") | 1 << LayerMask.NameToLayer("RaycastColliders")
            | 1 << LayerMask.NameToLayer("Destructible Buildings")
            | 1 << LayerMask.NameToLayer("EnemyVehicles") | 1 << LayerMask.NameToLayer("Soldiers");

        if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, groundAndWaterMask))
        {
            if (hit.collider.CompareTag("Water") || hit.collider.CompareTag("Terrain"))
            {
                hasGotoPosition = true;
                gotoPosition = hit.point;
            }
        }

        if (hasGotoPosition)
        {
            // The indicator is lifted by gotoPositionY and tilted to the surface normal.
            Instantiate(gotoPrefab, gotoPosition + new Vector3(0, gotoPositionY, 0), Quaternion.FromToRotation(Vector3.up, hit.normal));
        }
    }

    /// <summary>
    /// Wait if any of the soldiers are sitting down.
    /// </summary>
    /// <param name="Seconds">Seconds.</param>
    /// <param name="characterSoldier">Character soldier.</param>
    /// <param name="gotoPos">Where soldier will move.</param>
    /// <param name="resetPathFlag">Reset path flag.</param>
    IEnumerator WaitToStartMoving(float seconds, CharacterSoldier characterSoldier,
        Vector3 gotoPos, bool resetPathFlag, bool useSoldierCompleteFunction)
    {
        yield return new WaitForSeconds(seconds);

        // The soldier may have died or been destroyed while getting up.
        if (characterSoldier != null && !characterSoldier.isDead)
        {
            characterSoldier.goingToSoldier = false;

            characterSoldier.StartMoving(gotoPos, resetPathFlag, useSoldierCompleteFunction);
        }
    }

    IEnumerator WaitToResetCanTakeNextCommand(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        canTakeNextCommand = true;
    }

    /// <summary>
    /// Blocks commands for the given number of seconds.
    /// </summary>
    public void DoNotTakeCommand(float seconds)
    {
        canTakeNextCommand = false;
        StopCoroutine("WaitToResetCanTakeNextCommand");
        StartCoroutine("WaitToResetCanTakeNextCommand", seconds);
    }
    #endregion
}
