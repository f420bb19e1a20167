/*
 * Ammunition pickup that is collected once, by the first collider carrying a CharacterSoldier. It
 * plays a sound, spawns a particle effect, hides its mesh and stops its child emitter. If a
 * Features-tagged object exists, it adds ammunitionCount of its type to the inventory and queues a
 * notification. In zombie missions it removes its marker tracker and frees its air-drop slot
 * through ZombieEndCheck, using the index given earlier to SetZombieAirDropIndex. It is destroyed
 * at once if the soldier is more than 5 units above or below it, otherwise after destroyTime.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Collectables/Ammunition")]
public class Ammunition : MonoBehaviour
{
	private Transform myTransform;

	public Transform effectPrefab;
	public float effectPositionYFromPivot;
	public AudioClip collectedAudio;
	
	/// <summary>
	/// Guards against a second collection while the delayed destroy is pending.
	/// </summary>
	private bool isTriggered = false;
	
	public enum AmmunitionType {Grenade, Bazooka, AirStrike, None}
	
	public AmmunitionType ammunitionType;
	/// <summary>
	/// Units added to the inventory on pickup.
	/// </summary>
	public int ammunitionCount = 5;
	
	public float effectTime = 2.0f;
	public float destroyTime = 4.0f;
	
	/// <summary>
	/// Stays 0 unless SetZombieAirDropIndex is called, and 0 is then the slot freed on pickup.
	/// </summary>
	private int zombieAirDropIndex;
	
	private NotificationMessage addToQueue;

	// Use this for initialization
	void Awake()
	{
		myTransform = transform;
	}
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (!isTriggered) {
			CharacterSoldier cs = other.transform.GetComponent<CharacterSoldier>();
			if (cs != null) {
				isTriggered = true;
				
				bool hasToBeDestroyed = false;
				
				// Vertical gap only: e.g. soldier at y 12 and crate at y 4 gives 8, above 5, so
				// the crate is destroyed immediately.
				if (Mathf.Abs(other.transform.position.y - myTransform.position.y) > 5.0f) {
					hasToBeDestroyed = true;	
				}
				
				if (MenuProperties.nextMissionIsZombie) {
					if (transform.Find("ObjectiveMarkerTracker") != null) {
						Destroy(transform.Find("ObjectiveMarkerTracker").gameObject);	
					}
				}
				
				AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero, GameSettings.audioEffectVolume);
				
				// start particle effect
				Transform tempParticle = (Transform) Instantiate(effectPrefab, myTransform.position + new Vector3(0.0f, effectPositionYFromPivot, 0.0f), effectPrefab.rotation);
				if (tempParticle.particleEmitter != null) {
					tempParticle.particleEmitter.emit = true;
					// Autodestruct lets the spawned effect remove itself when its particles end.
					tempParticle.GetComponent<ParticleAnimator>().autodestruct = true;
				}
				
				// disable mesh on collideing
				if (myTransform.renderer != null) {
					myTransform.renderer.enabled = false;
				}
				
				// stop old boxed emitting
				Transform childEmitter = myTransform.GetChild(0);
				if (childEmitter != null && childEmitter.particleEmitter != null) {
					childEmitter.particleEmitter.emit = false;
				}
				
				// Without a Features-tagged object no inventory change or notification happens;
				// the None type has no case and adds nothing.
				GameObject features = GameObject.FindGameObjectWithTag("Features");
				if (features != null) {
					switch (ammunitionType) {
						case AmmunitionType.Grenade:
							addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_GRENADES"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
							NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
							PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, ammunitionCount);
							break;
						case AmmunitionType.Bazooka:
							addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_ROCKETS"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
							NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
							PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, ammunitionCount);
							break;
						case AmmunitionType.AirStrike:
							addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_AIR_STRIKES"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
							NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
							PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, ammunitionCount);
							break;
					}
				}
				
				if (MenuProperties.nextMissionIsZombie) {
					GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
					if (levelEnd != null) {
						ZombieEndCheck missionCheck = levelEnd.transform.GetComponent<ZombieEndCheck>();
						if (missionCheck != null) {
							// Frees the slot that SetZombieAirDropIndex activated, so the index
							// must be set before pickup.
							missionCheck.SetAirDropFree(zombieAirDropIndex);	
						}
					}
				}
				
				if (hasToBeDestroyed) {
					Destroy (myTransform.gameObject);		
				} else {
					Destroy (myTransform.gameObject, destroyTime);
				}
			}
		}
	}
	
	IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
	
		if (someTransform != null) {
			someTransform.GetComponent<ParticleEmitter>().emit = false;
		}
	}
	
	/// <summary>
	/// Stores the index used later by SetAirDropFree and registers an active air drop on the
	/// LevelEnd object's ZombieEndCheck, if present.
	/// </summary>
	public void SetZombieAirDropIndex(int index)
	{
		zombieAirDropIndex = index;
		GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
		if (levelEnd != null) {
			ZombieEndCheck missionCheck = levelEnd.transform.GetComponent<ZombieEndCheck>();
			if (missionCheck != null) {
				missionCheck.ActivateAirDrop();
			}
		}
	}
}
