using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the squad screen's soldiers from idling in step: each soldier plays one of the idle
/// animations, picked at random, and picks another after a random while.
/// </summary>
public class RandomIdleAnimation : MonoBehaviour
{
	public string[] idleAnimations = new string[] { "idle", "shoot_idle" };
	public float minIdleTime = 3f;
	public float maxIdleTime = 8f;
	
	private List<Transform> soldiers = new List<Transform>();
	private List<float> nextIdleTimes = new List<float>();
	
	public void AddSoldier(Transform soldier)
	{
		soldiers.Add(soldier);
		nextIdleTimes.Add(0f);
	}
	
	/// <summary>
	/// Forgets the soldiers, before a new squad is put up.
	/// </summary>
	public void ResetRandomIdles()
	{
		soldiers.Clear();
		nextIdleTimes.Clear();
	}
	
	/// <summary>
	/// Starts every soldier on an idle of its own.
	/// </summary>
	public void SetRandomIdles()
	{
		for(int i = 0; i < soldiers.Count; i++)
		{
			PlayRandomIdle(i);
		}
	}
	
	void Update()
	{
		for(int i = 0; i < soldiers.Count; i++)
		{
			if(Time.time >= nextIdleTimes[i])
			{
				PlayRandomIdle(i);
			}
		}
	}
	
	private void PlayRandomIdle(int index)
	{
		nextIdleTimes[index] = Time.time + Random.Range(minIdleTime, maxIdleTime);
		
		// A soldier removed with its slot is skipped.
		if(soldiers[index] == null || soldiers[index].animation == null)
		{
			return;
		}
		soldiers[index].animation.CrossFade(idleAnimations[Random.Range(0, idleAnimations.Length)]);
	}
}
