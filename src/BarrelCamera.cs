/*
 * Picks what a camera mounted under a parent object is aimed at. Each CheckEnemiesInSight call
 * searches every tagged target type for the nearest living object that has a collider, is within
 * range and lies inside this camera's view. lastTarget carries the previous pick between calls, so
 * the target's AttackIndicator is shown once when it is first picked and only refreshed while it
 * stays picked.
 */
using UnityEngine;

public class BarrelCamera : MonoBehaviour {

	GameObject lastTarget;
	
	Transform parentSoldier;
	
	public Camera barrelCam;
	
	string[] targetTypes = new string[] {"Enemy", "EnemyDestructibleBuilding", "Tank", "Technical", "Animal", "Civilian", "ExplosiveBarrel", "TargetBoard", "DestructibleFence", "RepairBox", "TrainContainer", "MovingBarrack", "Mig"};
	
	void Start () {
		// Half as wide as it is tall, so the view is a narrow vertical slice.
		camera.aspect = 0.5f;
		
		parentSoldier = transform.parent;
		
		barrelCam = GetComponent<Camera>();
	}

	void Update () 
	{

	}
	
	public Transform CheckEnemiesInSight()
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		
		GameObject[] targets;		
		float range;
		
		// A parent named "humvee_gun" gets a fixed 75 units; any other parent must carry a
		// CharacterBase. The far clip follows the range so the view test ends where the range
		// does.
		if(parentSoldier.name == "humvee_gun")
		{
			range = 75f;
			barrelCam.farClipPlane = range;
		}
		else
		{
			range = parentSoldier.GetComponent<CharacterBase>().maxBulletDistance;
			barrelCam.farClipPlane = range;
		}
		
		GameObject finalTarget = null;
		for(int i= 0; i < targetTypes.Length; i++)
		{
			targets = GameObject.FindGameObjectsWithTag( targetTypes[i] );
			
			for(int j = 0; j < targets.Length; j++)
			{
				//hide noticer icon if aims in different target
				AttackIndicator atkin = targets[j].GetComponent<AttackIndicator>();
				if(targets[j] != lastTarget && atkin != null)
				{
					atkin.Hide();
				}
				
				// Manhattan distance in x and y, with z ignored: offsets of 3 and 4 give 7.
				float distance = Mathf.Abs(transform.position.x - targets[j].transform.position.x)
								+ Mathf.Abs(transform.position.y - targets[j].transform.position.y);
				
				CharacterBase cb = targets[j].GetComponent<CharacterBase>();
				
				if(distance < range)
				{
					if(cb != null && cb.isDead)
					{
						continue;
					}
					
					if(targets[j].collider != null)
					{
						if(GeometryUtility.TestPlanesAABB(planes, targets[j].collider.bounds))
						{
							// Shrinking range means a later candidate must be strictly closer, so
							// the loop ends on the nearest one; on a tie the earlier tag in
							// targetTypes wins.
							range = distance;
							finalTarget = targets[j];
						}
					}
				}
			}
		}
		
		if(finalTarget != null)
		{
			AttackIndicator attIn = finalTarget.GetComponent<AttackIndicator>();
			// A new pick shows its indicator, while a repeated pick only restarts its show time.
			if(lastTarget != finalTarget)
			{
				if(attIn != null)
				{
					attIn.Show ();
				}
			}
			else
			{
				if(attIn != null)
				{
					attIn.RestartShowTime();
				}
			}
			lastTarget = finalTarget;
			return finalTarget.transform;
		}
		else
		{
			// Clearing lastTarget makes the next pick count as new, so it shows its indicator.
			lastTarget = null;
			return null;
		}
	}
}
