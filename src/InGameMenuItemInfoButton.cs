using UnityEngine;

public class InGameMenuItemInfoButton : MonoBehaviour {
	
	public ItemBase.ItemName itemName = ItemBase.ItemName.UnlockSpecialists;
	public Transform InGameMenu = null;

	private InGameMenuNew scriptToCall = null;

	// Use this for initialization
	void Start () {
		// InGameMenu must be assigned in the inspector and carry InGameMenuNew, or clicks will
		// throw.
		scriptToCall = InGameMenu.GetComponent<InGameMenuNew>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnClick(){
		scriptToCall.ShowItemInfo(itemName);
		
	}
	

}
