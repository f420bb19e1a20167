/*
 * Mirrors the player's command points and dog tags into the text of every listed top bar. Each
 * frame, a value is rewritten only when it differs from the cached one. Values are clamped to
 * 0–99999999 for points and 0–99 for tags. Nothing updates while the next mission is a zombie
 * mission.
 */
using UnityEngine;

public class TopBarUpdate : MonoBehaviour {

	/// <summary>
	/// Starting at -1 makes the first comparison differ from a non-negative total, so the text gets
	/// written.
	/// </summary>
	private int cpAmount = -1;
	private int dtAmount = -1;
	public Transform[] topBars;
	public GameObject RealMoneyMenu;

	void UpdateCommandPointsIfNeeded()
	{
		//Fors zombie missions the pts and coins are disabled
		if (MenuProperties.nextMissionIsZombie) return ;

				if (cpAmount != CommandPoints.GetCommandPoints ()) {
					cpAmount = CommandPoints.GetCommandPoints ();

					if (cpAmount < 0) {
						cpAmount = 0;
					} else if (cpAmount > 99999999) {
						cpAmount = 99999999;
					}

					for (int i = 0; i < topBars.Length; i++) {
						// Every bar needs a PointsBarPos child holding CPAmountText with a
						// SpriteText, or FindChild returns null and this throws.
						topBars [i].FindChild ("PointsBarPos").FindChild ("CPAmountText").GetComponent<SpriteText> ().Text = Functions.GetSpaceToCPAmount (cpAmount.ToString ());
					}


				}
	}

	void UpdateDogTagsIfNeeded()
	{
		//For zombie missions the pts and coins are disabled
		if (MenuProperties.nextMissionIsZombie) return ;

		if (dtAmount != DogTags.GetDogTags()) {
			dtAmount = DogTags.GetDogTags();
			
			if (dtAmount < 0) {
				dtAmount = 0;
			} else if (dtAmount > 99) {
				dtAmount = 99;
			}
			
			for (int i=0; i<topBars.Length; i++) {
				topBars[i].FindChild("PointsBarPos").FindChild("DTAmountText").GetComponent<SpriteText>().Text = dtAmount.ToString();				
			}
		}
	}

	void Start () 
	{
		// Fills the text immediately at Start only under a parent whose name contains
		// BuyCommandPoints; elsewhere the first Update does it.
		if (transform.parent != null && transform.parent.name.Contains("BuyCommandPoints"))
		{
			 UpdateCommandPointsIfNeeded();
			 UpdateDogTagsIfNeeded();
		}
	}

	// Update is called once per frame 
	void Update () 
	{ 
		UpdateCommandPointsIfNeeded();
		UpdateDogTagsIfNeeded();
	}

	public void LoadRealMoneyMenu()
	{
		Object.Instantiate (RealMoneyMenu, new Vector3 (0, 0, -20), Quaternion.identity);
	}

}
