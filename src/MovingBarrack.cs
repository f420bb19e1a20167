using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A moving enemy barrack (tagged MovingBarrack; its Health makes it a target the squad can
/// destroy). It drives along its route at speed, point after point, until a living soldier it
/// watches comes within observeDistance; then it stops and sends out its troops, one every
/// releaseInterval seconds at its door, observing enemies that take up the fight. It watches the
/// squad's soldiers of the level; soldiers who arrive during the level are added.
/// </summary>
public class MovingBarrack : MonoBehaviour
{
	public Transform[] route;
	public float speed = 4.0f;
	public float observeDistance = 30.0f;
	public Transform troopPrefab;
	public int troopCount = 4;
	public float releaseInterval = 1.5f;
	public Transform door;

	private List<GameObject> observeTargets = new List<GameObject>();
	private Health health;
	private int routeIndex;
	private bool isAlerted;
	private float releaseCounter;

	void Start()
	{
		health = GetComponent<Health>();
		foreach(GameObject soldier in GameObject.FindGameObjectsWithTag("Soldier"))
		{
			AddObserveTarget(soldier);
		}
		if(door == null)
		{
			door = transform;
		}
	}

	public void AddObserveTarget(GameObject target)
	{
		if(target != null && !observeTargets.Contains(target))
		{
			observeTargets.Add(target);
		}
	}

	void Update()
	{
		if(!LevelStatics.isLevelGameOn || (health != null && health.hitPoints <= 0.0f))
		{
			return;
		}
		if(!isAlerted)
		{
			isAlerted = IsSoldierNear();
		}
		if(!isAlerted)
		{
			Drive();
		}
		else if(troopCount > 0)
		{
			releaseCounter -= Time.deltaTime;
			if(releaseCounter <= 0.0f && troopPrefab != null)
			{
				releaseCounter = releaseInterval;
				troopCount--;
				Transform troop = (Transform)Instantiate(troopPrefab, door.position, door.rotation);
				CharacterEnemy enemy = troop.GetComponent<CharacterEnemy>();
				if(enemy != null)
				{
					enemy.isObserving = true;
				}
			}
		}
	}

	private bool IsSoldierNear()
	{
		foreach(GameObject soldier in observeTargets)
		{
			if(soldier != null && CharacterBase.IsAlive(soldier.transform)
				&& (soldier.transform.position - transform.position).sqrMagnitude < observeDistance * observeDistance)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Drives toward the current route point, facing it, and on to the next once there; it stops at
	/// the last one.
	/// </summary>
	private void Drive()
	{
		if(route == null || routeIndex >= route.Length || route[routeIndex] == null)
		{
			return;
		}
		Vector3 point = route[routeIndex].position;
		point.y = transform.position.y;
		Vector3 direction = point - transform.position;
		if(direction.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(direction);
		}
		transform.position = Vector3.MoveTowards(transform.position, point, speed * Time.deltaTime);
		if((point - transform.position).sqrMagnitude < 0.01f)
		{
			routeIndex++;
		}
	}
}
