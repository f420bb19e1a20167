using UnityEngine;

/// <summary>
/// The options panel opened over the mission map (options/OptionsLitePrefab).
/// </summary>
public class OptionsLiteLogic : MonoBehaviour
{
	public void ResetToHiddenState()
	{
		gameObject.SetActive(false);
	}
}
