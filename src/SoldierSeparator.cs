using UnityEngine;

/// <summary>
/// Keeps soldiers from standing inside each other, on the Features object: a soldier whose place is
/// needed (a paratrooper is coming down on him) or who landed on another one steps aside.
/// </summary>
public class SoldierSeparator : MonoBehaviour
{
	public float dodgeDistance = 3.0f;

	/// <summary>
	/// Sends the soldier dodgeDistance away, to the one of eight points around him that is farthest
	/// from the other living soldiers and not behind a wall. resetPath drops the walk he was on.
	/// </summary>
	public void Dodge(Transform soldier, bool resetPath)
	{
		CharacterSoldier characterSoldier = soldier != null ? soldier.GetComponent<CharacterSoldier>() : null;
		if(characterSoldier == null || characterSoldier.isDead)
		{
			return;
		}
		GameObject[] others = GameObject.FindGameObjectsWithTag("Soldier");
		int blockingMask = 1 << LayerMask.NameToLayer("Props and Buildings") | 1 << LayerMask.NameToLayer("Destructible Buildings")
			| 1 << LayerMask.NameToLayer("BlockBullet");
		Vector3 best = soldier.position;
		float bestRoom = -1.0f;
		RaycastHit hit;
		for(int i = 0; i < 8; i++)
		{
			Vector3 direction = Quaternion.Euler(0.0f, i * 45.0f, 0.0f) * soldier.right;
			Vector3 point = soldier.position + direction * dodgeDistance;
			if(Physics.Raycast(soldier.position + Vector3.up, direction, out hit, dodgeDistance, blockingMask))
			{
				continue;
			}
			float room = float.MaxValue;
			foreach(GameObject other in others)
			{
				if(other.transform != soldier && CharacterBase.IsAlive(other.transform))
				{
					room = Mathf.Min(room, (other.transform.position - point).sqrMagnitude);
				}
			}
			if(room > bestRoom)
			{
				best = point;
				bestRoom = room;
			}
		}
		characterSoldier.StartMoving(best, resetPath, false);
	}
}
