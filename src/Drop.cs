using UnityEngine;

/// <summary>
/// A pickup that is not an ammunition box: a medipack heals every living soldier, a speed boost
/// heals them a little and makes them walk faster for a while, grenades, rockets and air strikes
/// go to the inventory. The first soldier who touches it collects it; it shows its notification
/// and, in a bonus ("zombie") mission, frees its drop slot. isPurchased tells that it came down
/// bought from HQ (set by Airdrop), not left by a fallen enemy.
/// </summary>
public class Drop : MonoBehaviour
{
	public bool isPurchased = false;

	public ItemBase.ItemName item = ItemBase.ItemName.Medipack;
	public int amount = 1;

	public Transform effectPrefab;
	public AudioClip collectedAudio;
	public string notificationTextKey = "NOTIFICATION_MEDIPACK";

	private bool isCollected = false;
	private int zombieAirDropIndex;

	void OnTriggerEnter(Collider other)
	{
		if (isCollected || other.transform.GetComponent<CharacterSoldier>() == null)
		{
			return;
		}
		isCollected = true;

		for (int i = 0; i < amount; i++)
		{
			switch (item)
			{
				case ItemBase.ItemName.Medipack:
					HealSoldiers(GameSettings.hpFromPack, 0.0f);
					break;
				case ItemBase.ItemName.SpeedBoost:
					HealSoldiers(GameSettings.hpFromSpeedBoostPack, GameSettings.speedBoostTimeFromPack);
					break;
				default:
					PlayerInventory.AddAmount(item, 1);
					break;
			}
		}

		AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero, GameSettings.audioEffectVolume);
		if (effectPrefab != null)
		{
			Instantiate(effectPrefab, transform.position, effectPrefab.rotation);
		}
		NotificationMessage message = new NotificationMessage(TextManager.GetText(notificationTextKey), GameSettings.notificationCollectableVisibleTime, transform.position, false, "ammopickupez");
		NotificationManagerNew.AddNotificationMessageToQueue("sametime", message);

		if (MenuProperties.nextMissionIsZombie)
		{
			ZombieEndCheck missionCheck = MissionCheck();
			if (missionCheck != null)
			{
				missionCheck.SetAirDropFree(zombieAirDropIndex);
			}
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Heals each living soldier by the share of his original hit points and, for a time above
	/// zero, boosts his speed for that long.
	/// </summary>
	private void HealSoldiers(float share, float speedBoostTime)
	{
		foreach (GameObject soldier in GameObject.FindGameObjectsWithTag("Soldier"))
		{
			CharacterSoldier cs = soldier.GetComponent<CharacterSoldier>();
			if (cs == null || cs.isDead)
			{
				continue;
			}
			cs.healthParticle.ShowHealthParticle(cs.GetOriginalHitPoints() * share);
			if (speedBoostTime > 0.0f)
			{
				cs.SpeedBoostOn(speedBoostTime);
			}
		}
	}

	/// <summary>
	/// Keeps the bonus mission's drop slot to free when collected, and tells the mission check
	/// that the drop is in the level.
	/// </summary>
	public void SetZombieAirDropIndex(int index)
	{
		zombieAirDropIndex = index;
		ZombieEndCheck missionCheck = MissionCheck();
		if (missionCheck != null)
		{
			missionCheck.ActivateAirDrop();
		}
	}

	private ZombieEndCheck MissionCheck()
	{
		GameObject map = GameObject.FindGameObjectWithTag("LevelEnd");
		return map != null ? map.GetComponent<ZombieEndCheck>() : null;
	}
}
