using UnityEngine;

// Audio Card Volume - Sets the volume for the card audio and destroys it after it is finished playing.
[AddComponentMenu("Troopers/Misc/AudioButtonVolume")]
public class AudioButtonVolume : MonoBehaviour
{
    void Awake()
    {
        if(audio != null)
        {
        	// The volume set on the prefab acts as a base scaled by the effect setting.
        	audio.volume *= GameSettings.audioEffectVolume;
        	// Playing it then calling destroy gave problems in build. Destroy will be called in Start instead.
        	audio.Play();
        }
    }
	
    void Start()
    {
        if(audio != null)
        {
        	// Destroys the card after it has played its card sound.
        	Destroy(gameObject, audio.clip.length * 2);
        }
    }
	
}
