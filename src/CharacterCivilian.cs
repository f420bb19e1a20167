using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A civilian (a prisoner, a journalist): once triggered (freed, or startled by shots within
/// observeRadius) isCivilianTriggerd is set and enemies may take him as a target. Soldiers that
/// arrive during the level are added as observe targets.
/// </summary>
public class CharacterCivilian : CharacterBase
{
	public bool isCivilianTriggerd = false;
	public float observeRadius = 20.0f;

	protected List<GameObject> observeTargets = new List<GameObject>();

	public void AddObserveTarget(GameObject target)
	{
		if(target != null)
		{
			observeTargets.Add(target);
		}
	}

	public override void TriggerCharacter()
	{
		isCivilianTriggerd = true;
		base.TriggerCharacter();
	}
}
