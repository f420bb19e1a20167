using UnityEngine;

/// <summary>
/// Keeps soldiers from standing inside each other: a soldier who landed on another steps aside.
/// </summary>
public class SoldierSeparator : MonoBehaviour
{
	public float dodgeDistance = 3.0f;

	/// <summary>
	/// Sends the soldier dodgeDistance away from this one (from the side, when sideways).
	/// </summary>
	public void Dodge(Transform soldier, bool sideways)
	{
		CharacterSoldier characterSoldier = soldier != null ? soldier.GetComponent<CharacterSoldier>() : null;
		if(characterSoldier == null)
		{
			return;
		}
		Vector3 away = soldier.position - transform.position;
		away.y = 0.0f;
		if(sideways || away.sqrMagnitude < 0.0001f)
		{
			away = transform.right;
		}
		characterSoldier.StartMoving(soldier.position + away.normalized * dodgeDistance, true, false);
	}
}
