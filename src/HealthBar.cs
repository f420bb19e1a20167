using UnityEngine;

/// <summary>
/// The bar over a unit that shows its hit points for a few seconds after it is hit or ordered
/// about. The bar child is scaled in x to the share of hit points left.
/// </summary>
public class HealthBar : MonoBehaviour
{
	public float showTime = 3.0f;

	/// <summary>
	/// The part that shrinks with the hit points; its full-health x scale is taken at Start.
	/// </summary>
	public Transform bar;

	private Health health;
	private float showTimeCounter;
	private float fullScaleX = 1.0f;

	void Start()
	{
		// The health is the nearest one up the hierarchy, so the bar may sit on any child.
		for(Transform t = transform; t != null && health == null; t = t.parent)
		{
			health = t.GetComponent<Health>();
		}
		if(bar != null)
		{
			fullScaleX = bar.localScale.x;
		}
		SetVisible(showTimeCounter > 0.0f);
	}

	void Update()
	{
		if(showTimeCounter > 0.0f)
		{
			showTimeCounter -= Time.deltaTime;
			if(health != null && bar != null)
			{
				Vector3 scale = bar.localScale;
				scale.x = fullScaleX * Mathf.Clamp01(health.hitPoints / health.GetOriginalHitPoints());
				bar.localScale = scale;
			}
			if(showTimeCounter <= 0.0f || (health != null && health.hitPoints <= 0.0f))
			{
				showTimeCounter = 0.0f;
				SetVisible(false);
			}
		}
	}

	/// <summary>
	/// Shows the bar, or keeps it shown, for showTime seconds from now.
	/// </summary>
	public void Show()
	{
		showTimeCounter = showTime;
		SetVisible(true);
	}

	public bool IsHealthBarActive()
	{
		return showTimeCounter > 0.0f;
	}

	private void SetVisible(bool visible)
	{
		foreach(Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = visible;
		}
	}
}
