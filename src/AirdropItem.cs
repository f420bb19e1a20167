/*
 * Supply crate whose contents come from a dictionary given through SetShoppingCart. The first
 * Soldier-tagged object to enter its trigger collects it once: the collider is turned off, every
 * item is applied as many times as its count, a sound and effect play, and the crate is destroyed.
 * Grenades, bazookas and air strikes go into the inventory one unit at a time. Medipacks and speed
 * boosts act on every living soldier straight away. In the boot camp scene, collecting a bazooka
 * can advance the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Troopers/Collectables/AirdropItem")]
public class AirdropItem : MonoBehaviour
{
	private Transform myTransform;
	
	public Transform effect;
	private bool isCollected;
	public AudioClip collectedAudio;
	
	private NotificationMessage addToQueue;
	
	private Dictionary<ItemBase.ItemName, int> shoppingCart;
	
	private bool isBootCampLevel;
	/// <summary>
	/// Static, so it is shared by every crate; once one crate has advanced the bazooka task, no
	/// crate checks it again.
	/// </summary>
	public static bool isBootCampNextTaskDone = false;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	// Use this for initialization
	void Start()
	{
		myTransform = transform;
		
		// Boot camp is detected by comparing the loaded scene's name with the configured one.
		if (Application.loadedLevelName == GameSettings.bootCampSceneName) {
			isBootCampLevel = true;
		} else {
			isBootCampLevel = false;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (!isCollected && other.transform.tag == "Soldier") {
			
			isCollected = true;
			// Turning the collider off stops further trigger calls before the destroy takes
			// effect.
			collider.enabled = false;
			
			SaveDrop();
			
			// The clip plays at the world origin, not at the crate.
			AudioSource.PlayClipAtPoint (collectedAudio, Vector3.zero, GameSettings.audioEffectVolume);
			Instantiate (effect, transform.position, effect.rotation);
			
			Destroy (myTransform.gameObject);			
		}		
	}
	
	private void SaveDrop()
	{		
		if (shoppingCart != null) {
			foreach (KeyValuePair<ItemBase.ItemName, int> pair in shoppingCart) {
				// Each unit is handled separately, e.g. {Grenade: 3} calls AddAmount three times
				// with 1, and a medipack count of 2 heals every soldier twice.
				for (int i = 0; i < pair.Value; i++) {
					switch (pair.Key) {
						case ItemBase.ItemName.AirStrike:
							PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 1);
							break;
						
						case ItemBase.ItemName.Bazooka:
							// for boot camp count the bazooka
							if (isBootCampNextTaskDone == false && isBootCampLevel == true) {
								BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
								// The tutorial advances only while its current task is
								// CollectBazookas; the bazooka is added to the inventory either
								// way.
								if (bootCamp != null && bootCamp.GetTutorialTask() == BootCamp.TutorialTasks.CollectBazookas) {
									isBootCampNextTaskDone = true;
									bootCamp.NextTask();	
								}
							}
						
							PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 1);
							break;
						
						case ItemBase.ItemName.Grenade:
							PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 1);
							break;
						
						case ItemBase.ItemName.Medipack:
							GameObject[] allSoldiers = GameObject.FindGameObjectsWithTag("Soldier");
							for (int k = 0; k < allSoldiers.Length; k++) {
								CharacterSoldier tempCS = allSoldiers[k].GetComponent<CharacterSoldier>();
				
								if (tempCS.isDead == false) {
									// The amount is the soldier's original hit points times the
									// pack factor, e.g. 100 × 0.5 gives 50.
									tempCS.healthParticle.ShowHealthParticle(tempCS.GetOriginalHitPoints() * GameSettings.hpFromPack);
								}
							}
							break;
						
						case ItemBase.ItemName.SpeedBoost:
							GameObject[] allSoldiersSpeed = GameObject.FindGameObjectsWithTag("Soldier");
							for (int k = 0; k < allSoldiersSpeed.Length; k++) {
								CharacterSoldier tempCSS = allSoldiersSpeed[k].GetComponent<CharacterSoldier>();
				
								if (tempCSS.isDead == false) {
									tempCSS.healthParticle.ShowHealthParticle(tempCSS.GetOriginalHitPoints() * GameSettings.hpFromSpeedBoostPack);
									// Speed boost heals by its own factor and also starts the
									// speed boost for the configured duration.
									tempCSS.SpeedBoostOn(GameSettings.speedBoostTimeFromPack);
								}
							}
							break;			
					}
				}
			}

			// The notification is queued whenever a cart was set, even an empty one; with no cart
			// nothing is granted or announced.
			addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_SUPPLY_CRATE"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
			NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
		}
	}
	
	public void SetShoppingCart(Dictionary<ItemBase.ItemName, int> shoppingCart)
	{
		// Keeps the caller's dictionary reference, so later changes to it show up at collection
		// time.
		this.shoppingCart = shoppingCart;
	}
}
