using UnityEngine;

/// <summary>
/// The blue glow of a forward button: its child "BlueGlow" is lit while the button is held down
/// (ACTIVE) and goes out again when it is let go. A press that leaves the menu for the loading screen
/// keeps the glow lit until the menu is gone.
/// </summary>
public class ButtonAnimations : MonoBehaviour
{
	private Transform blueGlow;
	private UIButton button;
	private bool keepBlueGlow = false;
	
	void Start()
	{
		blueGlow = transform.Find("BlueGlow");
		button = GetComponent<UIButton>();
	}
	
	void Update()
	{
		if(blueGlow != null && button != null)
		{
			blueGlow.gameObject.SetActive(keepBlueGlow || button.controlState == UIButton.CONTROL_STATE.ACTIVE);
		}
	}
	
	public void DoNotDestroyBlueGlow()
	{
		keepBlueGlow = true;
	}
}
