using UnityEngine;

/// <summary>
/// The mission map's live view (on the Features object): shown in a screen rectangle of the map
/// menu, set inactive while the options cover it; after the intel pack it shows all enemies.
/// </summary>
public class Map : MonoBehaviour
{
	private bool isActivated = false;
	private bool isMapActive = true;
	private bool isShowAllEnemies = false;
	private Rect screenRect;

	public void ActivateMap(float x, float y, float width, float height)
	{
		screenRect = new Rect(x, y, width, height);
		isActivated = true;
	}

	public void DeactivateMap()
	{
		isActivated = false;
	}

	public void SetMapActive()
	{
		isMapActive = true;
	}

	public void SetMapInactive()
	{
		isMapActive = false;
	}

	public void SetShowAllEnemies()
	{
		isShowAllEnemies = true;
	}
}
