using UnityEngine;
using System.Collections;

public class AudioFadeIn : MonoBehaviour 
{
	//time to fade the audio fadeTime = duration default 4 secs 	
	public float fadeTime = 4.0f; 
	private float defaultVolume;
	private AudioSource audioToBeFadedIn;
	
	//this functions fades the audio in over the tim set by the user called FadeTime
	//i is time interval for lerp function
	//update is not used the reason being it isnt supposed to fade out and isnt supposed to keep fading over time
	
	//step is the amount of increment step by step from start to end in small well defined steps
	//i is the total time step + actual time step so that it can be used as a coefficient for lerp function interpolation
	private IEnumerator FadeAudioIn(float timer)
	{
		float start = 0.0f; 
		float end = defaultVolume;
		
		float i= 0.0f;
		// i goes from 0 to 1 in fadeTime seconds; fadeTime 4 gives step 0.25 per second. A
		// fadeTime of 0 makes step infinite and jumps straight to full volume.
		float step = 1.0f /timer;
		
		while(i<= 1.0f) 
		{
			i +=step* Time.deltaTime; 
			audioToBeFadedIn.volume = Mathf.Lerp(start,end,i);
			//returning waitforsec returns the value for loop but takes a few secs. It also goes out of immediate loop so that we could create reaction time to the action over which waitforsec is called!
			yield return new WaitForSeconds(step*Time.deltaTime);
		}
	}
	void Start()
	{
		audioToBeFadedIn = GetComponent<AudioSource>();
		defaultVolume = audioToBeFadedIn.volume; 
		// Silenced before the first frame so the sound does not start at full volume.
		audioToBeFadedIn.volume = 0.0f; 
		StartCoroutine(FadeAudioIn(fadeTime)); 
	}
	
	// Update is called once per frame
	void Update () 
	{		
	}
}
