using UnityEngine;

/// <summary>
/// The contents of the specialist panel; they shrink away when the panel is closed.
/// </summary>
public class SpecialistsLogic : MonoBehaviour
{
	private readonly float animateDuration = 0.3f;
	
	public void AnimateOut()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", animateDuration, "easeType", "linear"));
	}
}
