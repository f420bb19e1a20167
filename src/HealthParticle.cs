using UnityEngine;

/// <summary>
/// The healing sparkle on a soldier: it gives him back hit points, up to his original ones, and
/// plays its particles for showTime seconds.
/// </summary>
public class HealthParticle : MonoBehaviour
{
	public float showTime = 1.5f;

	private float showTimeCounter;

	public void ShowHealthParticle(float amount)
	{
		Health health = null;
		for(Transform t = transform; t != null && health == null; t = t.parent)
		{
			health = t.GetComponent<Health>();
		}
		if(health != null && health.hitPoints < health.GetOriginalHitPoints())
		{
			health.SetHitPoints(Mathf.Min(health.hitPoints + amount, health.GetOriginalHitPoints()));
		}
		showTimeCounter = showTime;
		if(particleEmitter != null)
		{
			particleEmitter.emit = true;
		}
	}

	void Update()
	{
		if(showTimeCounter > 0.0f)
		{
			showTimeCounter -= Time.deltaTime;
			if(showTimeCounter <= 0.0f && particleEmitter != null)
			{
				particleEmitter.emit = false;
			}
		}
	}
}
