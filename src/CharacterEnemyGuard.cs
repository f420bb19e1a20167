using UnityEngine;

/// <summary>
/// An enemy guard (tagged EnemyGuard): a rifleman who watches and fights like any other but keeps
/// to his post. When he has drawn aside (a dodge, a chase) and sees no enemy any more, he walks
/// back to where he stood at the start.
/// </summary>
public class CharacterEnemyGuard : CharacterEnemyNormal
{
	private Vector3 post;

	protected override void Start()
	{
		base.Start();
		post = myTransform.position;
	}

	protected override void Update()
	{
		base.Update();
		if(!isDead && !isWounded && LevelStatics.isLevelGameOn && !seesEnemy && !isShooting && !isMoving
			&& (post - myTransform.position).sqrMagnitude > 1.0f)
		{
			SetMovementTarget(post);
			if(!navAgent.isActiveAndEnabled)
			{
				navAgent.enabled = true;
			}
			navAgent.SetDestination(post);
			isMoving = true;
		}
	}
}
