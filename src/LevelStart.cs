/*
 * Fades all audio in at level start and keeps ambient sounds scaled by the effect volume setting.
 * The listener is muted on Awake, OnEnable and level load, then Update raises it to full volume.
 */
using UnityEngine;

public class LevelStart : MonoBehaviour {
    GameObject[] ambients;
    float[] ambientAudioOriginalVolumes;

    bool isAudioListenerFadeIn = false;
    float audioListenerVolumeIncreaseSpeed = 0.5f;

    void Start() {
        ambients = GameObject.FindGameObjectsWithTag("Ambient");

        ambientAudioOriginalVolumes = new float[ambients.Length];

        for (int i = 0; i < ambients.Length; i++) {
            // The unscaled volumes are stored so Update can rescale them from the settings each
            // frame without compounding.
            ambientAudioOriginalVolumes[i] = ambients[i].audio.volume;
            ambients[i].audio.volume *= GameSettings.audioEffectVolume;
        }

        LevelStatics.SetScripts();

        AchievementAgent.CheckUniformAchievement(Uniforms.GetUniform());
    }

    void Awake() {
        AudioListener.volume = 0.0f;
    }

    void OnLevelWasLoaded() {
        AudioListener.volume = 0.0f;
    }

    void OnEnable() {
        AudioListener.volume = 0.0f;
    }

    void Update() {
        // The null check is needed because the ambient objects are only found in Start, which may
        // not have run when the first Update happens.
        if (ambients != null) {
            for (int i = 0; i < ambients.Length; i++) {
                ambients[i].audio.volume = ambientAudioOriginalVolumes[i] * GameSettings.audioEffectVolume;
            }
        }

        if (!isAudioListenerFadeIn) {
            // At 0.5 per second, the fade from 0 to full volume takes 2 seconds; it runs once and
            // is not repeated.
            AudioListener.volume += Time.deltaTime * audioListenerVolumeIncreaseSpeed;

            if (AudioListener.volume > 1.0f) {
                isAudioListenerFadeIn = true;
                AudioListener.volume = 1.0f;
            }
        }
    }
}
