using UnityEngine;

/// <summary>
/// The contents of the upgrade panel: they grow into view when the panel has arrived and shrink
/// away when it leaves.
/// </summary>
public class UpgradeLogic : MonoBehaviour
{
	private readonly float animateDuration = 0.3f;
	
	public void AnimateIn()
	{
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", animateDuration, "easeType", "linear"));
	}
	
	public void AnimateOut()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", animateDuration, "easeType", "linear"));
	}
}
