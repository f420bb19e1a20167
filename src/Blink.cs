using UnityEngine;

/// <summary>
/// Flashes a unit when the squad is ordered to fire at it: its renderers are tinted blinkColor
/// and back, blinkCount times, each flash lasting blinkTime seconds.
/// </summary>
public class Blink : MonoBehaviour
{
	public Color blinkColor = Color.red;
	public float blinkTime = 0.1f;
	public int blinkCount = 2;

	private Renderer[] renderers;
	private Color[] originalColors;
	private float blinkTimeCounter;
	private int flashesLeft;

	public void HitBlink()
	{
		if(flashesLeft == 0)
		{
			renderers = GetComponentsInChildren<Renderer>();
			originalColors = new Color[renderers.Length];
			for(int i = 0; i < renderers.Length; i++)
			{
				originalColors[i] = renderers[i].material.color;
			}
		}
		flashesLeft = blinkCount * 2;
		blinkTimeCounter = 0.0f;
	}

	void Update()
	{
		if(flashesLeft == 0)
		{
			return;
		}
		blinkTimeCounter -= Time.deltaTime;
		if(blinkTimeCounter > 0.0f)
		{
			return;
		}
		blinkTimeCounter = blinkTime;
		flashesLeft--;
		// Odd counts show the tint, even ones the original colour, so it ends as it began.
		for(int i = 0; i < renderers.Length; i++)
		{
			if(renderers[i] != null)
			{
				renderers[i].material.color = flashesLeft % 2 == 1 ? blinkColor : originalColors[i];
			}
		}
	}
}
