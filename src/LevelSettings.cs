/*
 * Holds per-level configuration and services that use it. Awake makes sure a language is loaded
 * and caches the main camera. Start spawns the skip button one physics step later. InstantiateFog
 * attaches the level's fog prefab to a given camera, depending on the camera type flags and
 * fogType.
 */
using UnityEngine;
using System.Collections;

public class LevelSettings : MonoBehaviour {
    public int levelNumber;
    public LevelType levelType;
    public TimeOfDayType timeOfDayType;
    public FogType fogType;
    
    private Camera myMainCamera;

    public GameObject skipButton;

    public bool isCinematicCameraStartFog = true;
    public bool isCinematicCameraEndFog = true;
    public bool isMainCameraFog = true;
    public bool isFollowTargetInStartCameraFog = true;
    public bool canUseSkip = true;

    void Awake() {
        // Loads the auto-detected language only if TextManager has not started yet, so a language
        // that is already loaded is kept.
        if (!TextManager.isStarted) {
            TextManager.LoadLanguage(LanguageDetect.getLanguageFileFromAutoDetect());
        }

        if(myMainCamera == null && Camera.mainCamera != null){
            myMainCamera = Camera.mainCamera;
        }
    }

    void Start(){
        if(canUseSkip){
            StartCoroutine(WaitToInstantiateSkipButton());
        }
    }

    /// <summary>
    /// Waits one fixed update before spawning the button.
    /// </summary>
    IEnumerator WaitToInstantiateSkipButton(){
        yield return new WaitForFixedUpdate();

        Instantiate(skipButton, Vector3.zero, skipButton.transform.rotation);
    }

    /// <summary>
    /// Finds the camera lazily in case no main camera existed during Awake; the result may still be
    /// null.
    /// </summary>
    public Camera GetMainCamera(){
        if(myMainCamera == null && Camera.mainCamera != null){
            myMainCamera = Camera.mainCamera;
        }

        return myMainCamera;
    }

    public enum TimeOfDayType{ Day, Night }
    public enum LevelType{ Sand, Snow }
    public enum FogType { DayDesert, DayLush, Night, DaySnow, NONE }
    public enum CameraType { CinematicStart, CinematicEnd, Main, FollowTargetInStart }

    /// <summary>
    /// Returns null when the device is a low iPhone generation, when the flag for this camera type
    /// is off, when fogType is NONE, or when the prefab is not found under Resources/Fogs.
    /// </summary>
    public GameObject InstantiateFog(Transform cameraTransform, CameraType cameraType) {
        if (!GameSettings.IsLowiPhoneGeneration()) {
            switch (cameraType) {
                case CameraType.CinematicStart:
                    if (!isCinematicCameraStartFog) {
                        return null;
                    }
                    break;
                case CameraType.CinematicEnd:
                    if (!isCinematicCameraEndFog) {
                        return null;
                    }
                    break;
                case CameraType.Main:
                    if (!isMainCameraFog) {
                        return null;
                    }
                    break;
                case CameraType.FollowTargetInStart:
                    if (!isFollowTargetInStartCameraFog) {
                        return null;
                    }
                    break;
            }

            bool isInstantiateFog = true;
            string fogAssetName = "Fog_Day_Desert";
            switch(fogType){
                case FogType.DayDesert: fogAssetName = "Fog_Day_Desert"; break;
                case FogType.DayLush: fogAssetName = "Fog_Day_Lush"; break;
                case FogType.Night: fogAssetName = "Fog_Night"; break;
                case FogType.DaySnow: fogAssetName = "Fog_Day_Snow"; break;
                default: isInstantiateFog = false; break;
            }

            if (isInstantiateFog) {
                GameObject fogPrefab = (GameObject)Resources.Load("Fogs/" + fogAssetName, typeof(GameObject));
                if (fogPrefab != null) {
                    GameObject fog = Instantiate(fogPrefab, cameraTransform.position, fogPrefab.transform.rotation) as GameObject;
                    fog.transform.parent = cameraTransform;
                    // The prefab's own world position and rotation are reused as offsets relative
                    // to the camera, so the fog follows the camera.
                    fog.transform.localPosition = fogPrefab.transform.position;
                    fog.transform.localRotation = fogPrefab.transform.rotation;
                    fog.transform.localScale = fogPrefab.transform.localScale;

                    return fog;
                }
            }
        }
        return null;
    }
}
