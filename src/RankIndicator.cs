/*
 * Keeps a rank icon on screen over the parent soldier. Start clones the icon so each soldier owns
 * its copy, sizes it from the screen width and places it at the soldier's viewport position.
 * Update follows the soldier every frame while a level is running. There it fades the icon toward
 * maxAlpha while the health bar is hidden and toward zero while it is shown. Outside play the icon
 * is hidden and its alpha preset to maxAlpha. UpdateRank reloads the texture and size, and
 * OnDestroy removes the clone.
 */
#region Using Directives

using UnityEngine;

#endregion

/// <summary>
/// RankIndicator.cs
/// 
/// 
/// </summary>

[AddComponentMenu("Troopers/Soldier/RankIndicator")]
public class RankIndicator : MonoBehaviour
{
    #region Private Variables
    /// <summary>
    /// Reference: Cash the transform of this object.
    /// </summary>
    private Transform myTransform;
    #endregion

    #region Public Variables
    /// <summary>
    /// Reference: The rank indicator icon's scale in screen related with the screens dimensions.
    /// </summary>
    public float scaleFactor = 0.02f;

    /// <summary>
    /// Starts as the template icon, then is replaced in Start by this component's own clone, which
    /// all later code moves and fades.
    /// </summary>
    public Transform rankIndicator;
    public Transform healthBar;
    /// <summary>
    /// Queried each frame to choose between fading in and fading out.
    /// </summary>
    private HealthBar healthBarScript;

    /// <summary>
    /// Both counters start at 0, so the first frame of a fade only reloads the counter and clears
    /// the flag; the flag is raised again next frame while the alpha is still off target.
    /// </summary>
    private float fadeInTimeCounter;
    private float fadeOutTimeCounter;

    /// <summary>
    /// Reference: Cash the fade in time of the alpha for having some control of switching between the states of
    /// having and not having health bar.
    /// </summary>
    private float fadeInTime = 0.7f;

    /// <summary>
    /// Reference: Cash the fade out time of the alpha for having some control of swtiching between the states of
    /// having and not having health bar.
    /// </summary>
    public float fadeOutTime = 0.7f;

    /// <summary>
    /// Reference: Cash the maximum alpha value that the rank indicator will have.
    /// </summary>
    private float maxAlpha = 0.4f;

    private Color color;

    private bool fadeIn;
    private bool fadeOut;
    #endregion

    #region MonoBehaviour Functions
    void Awake()
    {
        myTransform = transform;
    }

    void Start()
    {
        SoldierStorage.SoldierRanks rank = myTransform.parent.GetComponent<SoldierStatics>().
        GetRank();

        // The texture is set on the template before cloning, so the clone is created already
        // showing the rank.
        rankIndicator.guiTexture.texture = RankTextureFetcher.GetTexture(rank, true);

        rankIndicator = (Transform)Instantiate(rankIndicator, rankIndicator.position, rankIndicator.rotation);

        Rect rect = rankIndicator.guiTexture.pixelInset;
        float screenRatio = (float)Screen.width / Screen.height;
        // Height scales with screen width and width adds the aspect ratio, e.g. on 1920×1080
        // height = 38.4 and width ≈ 68.3.
        rect.height = Screen.width * scaleFactor;
        rect.width = rect.height * screenRatio;
        // Negative half offsets centre the icon on its anchor, e.g. x ≈ -34.1 and y = -19.2 for
        // the size above.
        rect.x = rect.width * -0.5f;
        rect.y = rect.height * -0.5f;
        rankIndicator.guiTexture.pixelInset = rect;

        if (Camera.mainCamera != null)
        {
            Vector3 position = Camera.mainCamera.WorldToScreenPoint(myTransform.position);
            // Pixel coordinates are divided by the screen size because a GUITexture position is in
            // viewport units from 0 to 1.
            position.x = position.x / Screen.width;
            position.y = position.y / Screen.height;
            // The z value only orders this GUI element against others and does not depend on the
            // soldier's depth.
            position.z = GameSettings.zValueForRank;
            rankIndicator.position = position;
        }

        healthBarScript = healthBar.GetComponent<HealthBar>();
    }

    void Update()
    {
        if (LevelStatics.myMainCamera != null && LevelStatics.isLevelGameOn)
        {
            rankIndicator.guiTexture.enabled = true;
            // Same viewport mapping as in Start, repeated each frame so the icon tracks the moving
            // soldier.
            Vector3 position = LevelStatics.myMainCamera.WorldToScreenPoint(myTransform.position);
            position.x = position.x / Screen.width;
            position.y = position.y / Screen.height;
            position.z = GameSettings.zValueForRank;
            rankIndicator.position = position;

            if (!healthBarScript.IsHealthBarActive())
            {
                if (rankIndicator.guiTexture.color.a < maxAlpha)
                {
                    fadeIn = true;
                }

                if (fadeIn)
                {
                    if (fadeInTimeCounter <= 0)
                    {
                        fadeInTimeCounter = fadeInTime;
                        fadeIn = false;
                    }
                    else
                    {
                        fadeInTimeCounter -= Time.deltaTime;
                        color = rankIndicator.guiTexture.color;
                        if (color.a < maxAlpha)
                        {
                            // Rising at 1/fadeInTime per second, e.g. 0.7 s gives about 1.43 per
                            // second, so alpha goes from 0 to 0.4 in about 0.28 s before clamping.
                            color.a += Time.deltaTime * (1f / fadeInTime);
                            if (color.a > maxAlpha)
                            {
                                color.a = maxAlpha;
                            }
                            rankIndicator.guiTexture.color = color;
                        }
                    }
                }
            }
            else
            {
                if(rankIndicator.guiTexture.color.a > 0)
                {
                    fadeOut = true;
                }
                
                if(fadeOut)
                {              
                    if (fadeOutTimeCounter <= 0)
                    {
                        fadeOutTimeCounter = fadeOutTime;
                        fadeOut = false;
                    }
                    else
                    {

                        fadeOutTimeCounter -= Time.deltaTime;
                        color = rankIndicator.guiTexture.color;

                        if (color.a > 0)
                        {
                            // Falls at 1/fadeOutTime per second and clamps at 0, so the icon never
                            // gets a negative alpha.
                            color.a -= Time.deltaTime * (1f / fadeOutTime);
                            if (color.a < 0)
                            {
                                color.a = 0;
                            }
                            rankIndicator.guiTexture.color = color;
                        }
                    }
                }
            }
        }
        else
        {
            color = rankIndicator.guiTexture.color;
            // Presetting alpha to maxAlpha means the icon reappears fully visible when play
            // resumes, instead of fading in.
            color.a = maxAlpha;
            rankIndicator.guiTexture.color = color;
            fadeInTimeCounter = fadeInTime;
            fadeIn = false;
            rankIndicator.guiTexture.enabled = false;
        }
    }
#endregion

    #region Public Functions
    /// <summary>
    /// Reloads the rank texture and recomputes the size with the same formula as Start, but leaves
    /// the position to Update.
    /// </summary>
    public void UpdateRank()
    {
        SoldierStorage.SoldierRanks rank = myTransform.parent.GetComponent<SoldierStatics>().
        GetRank();

        rankIndicator.guiTexture.texture = RankTextureFetcher.GetTexture(rank, true);

        Rect rect = rankIndicator.guiTexture.pixelInset;
        float screenRatio = (float)Screen.width / Screen.height;
        rect.height = Screen.width * scaleFactor;
        rect.width = rect.height * screenRatio;
        rect.x = rect.width * -0.5f;
        rect.y = rect.height * -0.5f;
        rankIndicator.guiTexture.pixelInset = rect;
    }
    #endregion

    #region MonoBehaviour Called Functions
    /// <summary>
    /// If somebody destroys me, I destroy the rank indicator icon too.
    /// </summary>
    void OnDestroy()
    {
        if (rankIndicator != null)
        {
            // The clone is a separate scene object, so it must be destroyed explicitly or it would
            // stay on screen.
            Destroy(rankIndicator.gameObject);
        }
    }
    #endregion
}
