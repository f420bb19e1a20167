using UnityEngine;

/// <summary>
/// The highlight on the HUD's HQ button that reminds the player of the shop: it pulses (fades out
/// and in on real time) until the player first opens the HQ. That is remembered with the progress
/// (MenuProperties.isHQButtonPressedAfterBlink), so from then on the highlight is gone.
/// </summary>
public class HQReminder : MonoBehaviour
{
	public float blinkTime = 0.5f;

	void Start()
	{
		if (MenuProperties.isHQButtonPressedAfterBlink)
		{
			Destroy(gameObject);
			return;
		}
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.0f, "time", blinkTime, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "looptype", iTween.LoopType.pingPong));
	}

	/// <summary>
	/// The HQ has been opened: the reminder has done its work.
	/// </summary>
	public void CheckAndDestroyHightlight()
	{
		MenuProperties.isHQButtonPressedAfterBlink = true;
		Destroy(gameObject);
	}
}
