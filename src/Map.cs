using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mission map's live view (on the Features object). While the map menu shows it in a screen
/// rectangle (GUI pixels, y down, from the map's top-left corner) it marks where the squad's
/// living soldiers are, and every living enemy once the intel pack is bought. The map picture
/// covers the level's ground (the object tagged Terrain with Level in its name, as the camera
/// bounds take it), north up. Set inactive while the options cover the map, it marks nothing.
/// </summary>
public class Map : MonoBehaviour
{
	/// <summary>
	/// Width and height of a marker in pixels.
	/// </summary>
	public float markerSize = 8f;

	private bool isActivated = false;
	private bool isMapActive = true;
	private bool isShowAllEnemies = false;
	private Rect screenRect;
	private List<Rect> squadMarkers = new List<Rect>();
	private List<Rect> enemyMarkers = new List<Rect>();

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

	public Rect[] GetSquadMarkers()
	{
		return squadMarkers.ToArray();
	}

	public Rect[] GetEnemyMarkers()
	{
		return enemyMarkers.ToArray();
	}

	/// <summary>
	/// The markers follow the units each frame, after they have moved.
	/// </summary>
	void LateUpdate()
	{
		squadMarkers.Clear();
		enemyMarkers.Clear();
		if (!isActivated || !isMapActive)
		{
			return;
		}

		GameObject ground = null;
		foreach (GameObject terrain in GameObject.FindGameObjectsWithTag("Terrain"))
		{
			if (terrain.name.Contains("Level"))
			{
				ground = terrain;
			}
		}
		if (ground == null)
		{
			return;
		}
		Bounds level = ground.collider.bounds;

		MarkUnits("Soldier", level, squadMarkers);
		if (isShowAllEnemies)
		{
			MarkUnits("Enemy", level, enemyMarkers);
		}
	}

	private void MarkUnits(string unitTag, Bounds level, List<Rect> markers)
	{
		foreach (GameObject unit in GameObject.FindGameObjectsWithTag(unitTag))
		{
			CharacterBase character = unit.GetComponent<CharacterBase>();
			if (character == null || character.isDead)
			{
				continue;
			}
			Vector3 position = unit.transform.position;
			float x = screenRect.x + (position.x - level.min.x) / level.size.x * screenRect.width;
			float y = screenRect.y + (level.max.z - position.z) / level.size.z * screenRect.height;
			markers.Add(new Rect(x - markerSize * 0.5f, y - markerSize * 0.5f, markerSize, markerSize));
		}
	}
}
