using UnityEngine;

/// <summary>
/// One mission's marker on a map page. Its "Buttons/Open" button shows once the mission can be
/// played and makes it the map's current mission.
/// </summary>
public class MapLevelSelectLogic : MonoBehaviour
{
	public int mission;
	public MapScreenLogic mapScreenLogic;
	
	void Start()
	{
		// Missions up to the campaign progress are open, and a world's bonus mission (every eighth)
		// as soon as its world is.
		bool open = mission <= MenuProperties.campaignProgress || (mission % 8 == 0 && mission - 8 < MenuProperties.campaignProgress);
		transform.Find("Buttons/Open").gameObject.SetActive(open);
	}
	
	void SelectLevel()
	{
		mapScreenLogic.SetCurrentMission(mission);
	}
}
