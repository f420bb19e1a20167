/*
 * Scales the attached AudioSource by the global effect volume. It remembers the starting volume
 * and reapplies the scale every frame, so changes to the setting take effect.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Misc/AudioEffectVolume")]
public class AudioEffectVolume : MonoBehaviour
{
	private float audioOriginalVolume;
	
	void Start()
	{
		if(audio != null)
		{
			audioOriginalVolume = audio.volume;
			audio.volume = audioOriginalVolume * GameSettings.audioEffectVolume;
		}
	}
	
	void Update()
	{
		if(audio != null)
		{
			audio.volume = audioOriginalVolume * GameSettings.audioEffectVolume;
		}
	}
}
