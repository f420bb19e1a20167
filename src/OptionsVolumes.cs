using UnityEngine;

/// <summary>
/// The music and effect volume controls of an options screen: a button steps its volume by a
/// tenth between 0 and 1, the volume shows in percent beside them, and the new volume is saved
/// with the settings at once.
/// </summary>
public class OptionsVolumes : MonoBehaviour
{
	private readonly float buttonSpacing = 8f;
	
	private SpriteText musicText;
	private SpriteText effectText;
	
	/// <summary>
	/// Joins the four buttons (named after their methods) and lays them out: music above effects,
	/// down on the left and up on the right.
	/// </summary>
	void Awake()
	{
		JoinButton("MusicDown", -1, 1);
		JoinButton("MusicUp", 1, 1);
		JoinButton("EffectDown", -1, -1);
		JoinButton("EffectUp", 1, -1);
		musicText = transform.Find("MusicVolume").GetComponent<SpriteText>();
		effectText = transform.Find("EffectVolume").GetComponent<SpriteText>();
		ShowVolumes();
	}
	
	private void JoinButton(string method, int x, int y)
	{
		UIButton button = transform.Find(method).GetComponent<UIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = method;
		button.transform.localPosition = new Vector3(x * buttonSpacing, y * buttonSpacing, 0);
	}
	
	void MusicDown()
	{
		Step(ref GameSettings.audioMusicVolume, -1);
	}
	
	void MusicUp()
	{
		Step(ref GameSettings.audioMusicVolume, 1);
	}
	
	void EffectDown()
	{
		Step(ref GameSettings.audioEffectVolume, -1);
	}
	
	void EffectUp()
	{
		Step(ref GameSettings.audioEffectVolume, 1);
	}
	
	private void Step(ref float volume, int tenths)
	{
		volume = Mathf.Clamp(Mathf.Round(volume * 10f) + tenths, 0f, 10f) / 10f;
		ShowVolumes();
		SaveSystem.SaveSettings();
	}
	
	private void ShowVolumes()
	{
		musicText.Text = Mathf.RoundToInt(GameSettings.audioMusicVolume * 100f) + "%";
		effectText.Text = Mathf.RoundToInt(GameSettings.audioEffectVolume * 100f) + "%";
	}
}
