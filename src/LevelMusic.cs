/*
 * Drives the level's background music volume. Start picks a clip from the level number and begins
 * a fade-in through Activate. Each frame, Update moves the volume toward a target that depends on
 * several flags. Deactivate fades the music out and pauses it, TriggerAction lifts it to a peak
 * for a while, and the menu methods pull it down to a menu level. Volumes are recomputed from the
 * inspector values times GameSettings music volumes, so settings changes take effect while
 * playing.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Level/LevelMusic")]
public class LevelMusic : MonoBehaviour {
    public float audioNormalVolume = 0.6f;
    public float audioMaxVolume = 0.9f;
    public float audioFadeInSpeed = 0.7f;
    public float audioFadeOutSpeed = 0.1f;

    public float audioDeactivateFadeOutSpeed = 0.5f;
    public float audioFadeOutSpeedInGameMenu = 0.3f;

    public float maxTriggeredTime = 10.0f;

    /// <summary>
    /// Unscaled inspector volumes, kept so Update can rescale them each frame when
    /// GameSettings.audioMusicVolume changes.
    /// </summary>
    private float myAudioOriginalNormalVolume;
    private float myAudioOriginalMaxVolume;

    private float lastTriggeredTime;
    private float triggeredTimeCounter;
    private float audioPlayTime;

    private bool isActive;
    private bool isFadeOut;
    private bool isTriggered;

    private bool isMenu;
    private float audioStartVolumeInGameMenu;
    private float tempRealtimeSinceStartup;
    private float inGameMenuLerpValue;

    //Audio Clip Array For Each Levels
    private enum AudioClipName { NONE, Music01, Music02, Music03 };
    /// <summary>
    /// One entry per level: levelNumber 1 reads index 0, so levels 1 to 32 are covered. A NONE
    /// entry matches no switch case, so the clip set on the AudioSource is left unchanged; for
    /// example level 8 reads index 7, which is NONE.
    /// </summary>
    private AudioClipName[] levelAudioClips = new AudioClipName[] { 
        AudioClipName.Music01,
        AudioClipName.Music02,
        AudioClipName.Music03,
        AudioClipName.Music01,
        AudioClipName.Music02,
        AudioClipName.Music03,
        AudioClipName.Music01,
        AudioClipName.NONE,
        AudioClipName.Music03,
        AudioClipName.Music01,
        AudioClipName.Music02,
        AudioClipName.Music03,
        AudioClipName.Music01,
        AudioClipName.Music02,
        AudioClipName.Music03,
        AudioClipName.NONE,
        AudioClipName.Music02,
        AudioClipName.Music03,
        AudioClipName.Music01,
        AudioClipName.Music02,
        AudioClipName.Music03,
        AudioClipName.Music01,
        AudioClipName.Music02,
        AudioClipName.NONE,
        AudioClipName.Music02,
        AudioClipName.Music03,
        AudioClipName.Music01,
        AudioClipName.Music02,
        AudioClipName.Music03,
        AudioClipName.Music01,
        AudioClipName.Music02,
        AudioClipName.NONE
    };

    void Start() {
        myAudioOriginalNormalVolume = audioNormalVolume;
        myAudioOriginalMaxVolume = audioMaxVolume;

        audioNormalVolume *= GameSettings.audioMusicVolume;
        audioMaxVolume *= GameSettings.audioMusicVolume;

        //Load Level Audio Clip According to Level Number
        GameObject levelSettingsObject = GameObject.FindGameObjectWithTag("Settings");
        if(levelSettingsObject != null){
            LevelSettings levelSettings = levelSettingsObject.GetComponent<LevelSettings>();
            // Level numbers outside 1..32, or a missing LevelSettings, also keep the existing
            // clip.
            if(levelSettings != null && levelSettings.levelNumber > 0 && levelSettings.levelNumber <= levelAudioClips.Length){
                switch(levelAudioClips[levelSettings.levelNumber - 1]){
                    case AudioClipName.Music01: 
                    {
                        audio.clip = Resources.Load("Audio/Stereobot/The_Macabre_Full_") as AudioClip;
                    }
                    break;
                    case AudioClipName.Music02:
                    {
                        audio.clip = Resources.Load("Audio/Stereobot/The_Question_Is") as AudioClip;
                    }
                    break;
                    case AudioClipName.Music03:
                    {

                        audio.clip = Resources.Load("Audio/Stereobot/Warlords_Reunion") as AudioClip;
                    }
                    break;
                }
            }
        }

        // Playback starts at volume 0 and fades in from Update.
        Activate();
    }
	
	void Update () {
        // While the menu is open, the in-game fade steps are skipped entirely, so a pending
        // Deactivate fade-out waits until DeactivateMenu.
        if(isMenu){
            if(isActive){
                float audioMenuNormalVolume = myAudioOriginalNormalVolume * GameSettings.audioMusicVolumeInGameMenu;
                if(audio.volume > audioMenuNormalVolume){
                    // Uses real time rather than Time.deltaTime, so the fade keeps moving
                    // regardless of Time.timeScale. The lerp factor grows by elapsed seconds times
                    // the speed; at 0.3 the full drop from the start volume takes about 3.3 real
                    // seconds.
                    inGameMenuLerpValue += (Time.realtimeSinceStartup - tempRealtimeSinceStartup) * audioFadeOutSpeedInGameMenu;
                    audio.volume = Mathf.Lerp(audioStartVolumeInGameMenu, audioMenuNormalVolume, inGameMenuLerpValue);
                    tempRealtimeSinceStartup = Time.realtimeSinceStartup;

                    if(audio.volume < audioMenuNormalVolume){
                        audio.volume = audioMenuNormalVolume;
                    }
                }else if(audio.volume < audioMenuNormalVolume && GameSettings.audioMusicVolume > 0.0f){
                    audio.volume = audioMenuNormalVolume;
                }
            }
        }else if(isActive){
            audioNormalVolume = myAudioOriginalNormalVolume * GameSettings.audioMusicVolume;
            audioMaxVolume = myAudioOriginalMaxVolume * GameSettings.audioMusicVolume;

            if(isFadeOut){
                // Fades out linearly; at 0.5 per second a volume of 0.6 reaches 0 in 1.2 seconds.
                audio.volume -= (Time.deltaTime * audioDeactivateFadeOutSpeed);

                if(audio.volume <= 0.0f){
                    audio.volume = 0.0f;
                    isFadeOut = false;
                    isActive = false;
                    isTriggered = false;
                    audio.Pause();
                    // The paused position is saved so the next Activate resumes from here instead
                    // of from the start.
                    audioPlayTime = audio.time;
                }
            }else if(audio.volume < audioNormalVolume){
                audio.volume += (Time.deltaTime * audioFadeInSpeed);

                if(audio.volume > audioNormalVolume){
                    audio.volume = audioNormalVolume;
                }
            }else if(isTriggered){
                if(audio.volume < audioMaxVolume){
                    audio.volume += (Time.deltaTime * audioFadeInSpeed);

                    if(audio.volume > audioMaxVolume){
                        audio.volume = audioMaxVolume;
                    }
                }else{
                    if(audio.volume > audioMaxVolume){
                        audio.volume = audioMaxVolume;
                    }

                    // Counted from the trigger call, so the ramp-up time is part of the 10 second
                    // hold.
                    triggeredTimeCounter = Time.time - lastTriggeredTime;
                    if(triggeredTimeCounter >= maxTriggeredTime){
                        isTriggered = false;
                    }
                }
            }else if(audio.volume > audioNormalVolume){
                audio.volume -= (Time.deltaTime * audioFadeOutSpeed);

                if(audio.volume < audioNormalVolume){
                    audio.volume = audioNormalVolume;
                }
            }
        }
	}

    public void Activate(){
        isFadeOut = false;
        isTriggered = false;
        isActive = true;
        audio.volume = 0.0f;
        audio.Play();
        // Seeking after Play restores the position that was saved when the last fade-out finished
        // (0 on first start).
        audio.time = audioPlayTime;
    }

    public void Deactivate(){
        // Only flags the fade; Update performs it and clears isActive when the volume reaches 0.
        isFadeOut = true;
    }

    /// <summary>
    /// Records the starting volume and timestamp that the menu lerp in Update and UpdateMusicVolume
    /// rely on, so this must be called before either runs.
    /// </summary>
    public void ActivateMenu(){
        isMenu = true;
        tempRealtimeSinceStartup = Time.realtimeSinceStartup;
        audioStartVolumeInGameMenu = audio.volume;
        inGameMenuLerpValue = 0.0f;
    }

    public void DeactivateMenu(){
        isMenu = false;
    }

    public void TriggerAction(){
        // Ignored while inactive or fading out; each accepted call restarts the hold timer.
        if(isActive && !isFadeOut){
            isTriggered = true;
            lastTriggeredTime = Time.time;
            triggeredTimeCounter = 0.0f;
        }
    }

    /// <summary>
    /// Performs the same menu fade step as Update's menu branch, for callers that need it stepped
    /// outside Update. It does not snap the volume upward.
    /// </summary>
    public void UpdateMusicVolume() {
        float audioMenuNormalVolume = myAudioOriginalNormalVolume * GameSettings.audioMusicVolumeInGameMenu;
        if (audio.volume > audioMenuNormalVolume) {
            inGameMenuLerpValue += (Time.realtimeSinceStartup - tempRealtimeSinceStartup) * audioFadeOutSpeedInGameMenu;
            audio.volume = Mathf.Lerp(audioStartVolumeInGameMenu, audioMenuNormalVolume, inGameMenuLerpValue);
            tempRealtimeSinceStartup = Time.realtimeSinceStartup;

            if (audio.volume < audioMenuNormalVolume) {
                audio.volume = audioMenuNormalVolume;
            }
        }
    }
}
