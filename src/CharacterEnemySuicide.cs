using UnityEngine;

/// <summary>
/// An enemy that cannot shoot and instead charges at a target.
/// </summary>
public class CharacterEnemySuicide : CharacterEnemy
{
	protected Transform suicideTarget;

	protected override void Start()
	{
		base.Start();
		canShoot = false;
	}

	/// <summary>
	/// Runs at the target.
	/// </summary>
	public void SetSuicideTargetAndCharge(Transform target)
	{
		suicideTarget = target;
		if(target != null && !isDead && navAgent != null)
		{
			SetMovementTarget(target.position);
			navAgent.enabled = true;
			navAgent.SetDestination(GetMovementTarget());
			isMoving = true;
		}
	}
}
