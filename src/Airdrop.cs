/*
 * Spawns a parachute and a collectible item from prefabs at this object's position and hangs both
 * under it, with the item's particle emission switched off while it falls. On the first physics
 * collision it spawns a puff landing effect, or a splash if a Water-tagged trigger was entered
 * earlier. It then freezes the body, plays the parachute landing animation, turns the item's
 * particles back on, detaches the item, fades the parachute out and destroys this object after
 * parachuteDestroyTime. In zombie missions it also adds a map marker and passes an index on to the
 * item's Ammunition or Drop component.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Collectables/Airdrop")]
public class Airdrop : MonoBehaviour
{
	private Transform myTransform;
	public GameObject parachutePrefab;
	public GameObject collectibleItemPrefab;
	public Transform puffPrefab;
	public Transform splashPrefab;
	
	public Texture snowLandingTexture;
	
	public float parachuteDestroyTime = 3.0f;
	/// <summary>
	/// Height of the parachute above the item, in units.
	/// </summary>
	private float parachuteOffsetToItem = 13.0f;
	
	private Transform landingEffect;
	private GameObject parachuteGO;
	private GameObject itemGO;
	private ParticleEmitter itemParticle;
	
	private bool hasCollided = false;
	
	private bool isZombieAirDropIndexSet = false;
	private int zombieAirDropIndex;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	void Start()
	{
		parachuteGO = Instantiate(parachutePrefab, myTransform.position, myTransform.rotation) as GameObject;
		// Translate works in local space here, so the parachute sits 13 units above the item along
		// this object's up axis.
		parachuteGO.transform.Translate(0.0f, parachuteOffsetToItem, 0.0f);
		itemGO = Instantiate(collectibleItemPrefab, myTransform.position, myTransform.rotation) as GameObject;
		itemParticle = itemGO.GetComponent<ParticleEmitter>();
		
		// The marker tracks the item's ObjectiveMarkerTracker child, so the item prefab needs that
		// child for zombie missions.
		if (MenuProperties.nextMissionIsZombie) {
			GameObject menu = GameObject.FindGameObjectWithTag("InGameButtons");
			if (menu != null) {
				menu.transform.FindChild("ObjectMarkers").GetComponent<MapMarkerSpawnerZombie>().SpawnAirDropMarker(itemGO.transform.Find("ObjectiveMarkerTracker"));
			}
		}
		
		if (itemGO.GetComponent<Drop>() != null) {
			itemGO.GetComponent<Drop>().isPurchased = true;	
		}
		
		// Puff is the default landing effect; OnTriggerEnter swaps it for the splash if water is
		// touched before landing.
		landingEffect = puffPrefab;
		if (itemParticle != null) {
			itemParticle.emit = false;
		} else {
			// Used when the item root has no emitter of its own; only its direct children are
			// searched.
			int childCount = itemGO.transform.GetChildCount();
			for(int i = 0; i < childCount; i++) {
				ParticleEmitter pEm = itemGO.transform.GetChild(i).particleEmitter;
				if (pEm != null) {
					pEm.emit = false;
				}
			}
		}
		// Parenting both spawned objects makes them fall with this rigidbody, and gives
		// OnCollisionEnter the two children it counts.
		parachuteGO.transform.parent = myTransform;
		itemGO.transform.parent = myTransform;
		
		if (parachuteGO != null) {
			parachuteGO.animation.CrossFade("parachute_idle");
		}
		
		// SetZombieAirDropIndex may run before Start, when itemGO is still null and the index
		// cannot be forwarded; the flag stays false then, so the stored index is forwarded here
		// instead.
		if (!isZombieAirDropIndexSet) {		
			if (MenuProperties.nextMissionIsZombie) {
				SetZombieAirDropIndex(zombieAirDropIndex);
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Water") {
			landingEffect = splashPrefab;	
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Only the first collision counts, so bouncing or repeated contacts spawn no more effects.
		if (hasCollided)
			return;
	
		hasCollided = true;
		
		bool skipLanding = false;
		if (myTransform.childCount < 2) {
			// do not make the landing effect if the object has no parachute or item
			skipLanding = true;
		}
		
		if (!skipLanding)
		{
			// The effect spawns 0.5 units above the pivot, using the prefab's own rotation.
			Transform effectTransform = (Transform) Instantiate(landingEffect, myTransform.position + new Vector3(0.0f, 0.5f, 0.0f), landingEffect.rotation);
			
			if (effectTransform.audio != null) 
			{
				// Scales the prefab's volume by the global effect volume, e.g. 0.8 × 0.5 gives
				// 0.4.
				effectTransform.audio.volume *= GameSettings.audioEffectVolume;
			}
			
			if (effectTransform.particleEmitter != null) 
			{
				// On snow levels every colour key of the particle animation becomes white and the
				// first material gets the snow texture; the edited array is assigned back to the
				// animator.
				if (GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelType == LevelSettings.LevelType.Snow) 
				{
					Color[] convColor = effectTransform.GetComponent<ParticleAnimator>().colorAnimation;
					for (int i = 0; i < convColor.Length; i++) {
						convColor[i] = Color.white;	
					}
					effectTransform.GetComponent<ParticleAnimator>().colorAnimation = convColor;
				
					effectTransform.GetComponent<ParticleRenderer>().materials[0].mainTexture = snowLandingTexture;
				}
				
				effectTransform.particleEmitter.emit = true;
			}
		}
				
		// Kinematic stops physics, so the crate rests where it landed.
		myTransform.rigidbody.isKinematic = true;
		if (parachuteGO != null) {
			parachuteGO.animation.CrossFade("parachute_land");
		}
		
		if (itemParticle != null) {
			itemParticle.emit = true;
		} else if (itemGO != null) {
			int childCount = itemGO.transform.GetChildCount();
			for(int i = 0; i < childCount; i++) {
				ParticleEmitter pEm = itemGO.transform.GetChild(i).particleEmitter;
				if (pEm != null) {
					pEm.emit = true;
				}
			}
		}
		
		if (itemGO != null) {
			// Detaching keeps the item in the scene when this object and its remaining children
			// are destroyed below.
			itemGO.transform.parent = null;
		}
		
		if (parachuteGO != null) {
			Renderer renderer = parachuteGO.GetComponentInChildren<Renderer>();
			// The transparent shader lets iTween's alpha fade show on the parachute over the same
			// time as the delayed destroy.
			renderer.material.shader = Shader.Find("Transparent/Diffuse");
			iTween.FadeTo (parachuteGO, 0.0f, parachuteDestroyTime);
		}
		
		Destroy (myTransform.gameObject, parachuteDestroyTime);
	}
	
	/// <summary>
	/// Stores the index and forwards it to Ammunition first, otherwise to Drop; the flag is set
	/// only when one of them received it.
	/// </summary>
	public void SetZombieAirDropIndex(int index)
	{
		zombieAirDropIndex = index;
		if (itemGO != null && itemGO.transform.GetComponent<Ammunition>() != null) {
			isZombieAirDropIndexSet = true;
			itemGO.transform.GetComponent<Ammunition>().SetZombieAirDropIndex(zombieAirDropIndex);
		} else if (itemGO != null && itemGO.transform.GetComponent<Drop>() != null) { // For Boot Camp to just forward the function
			isZombieAirDropIndexSet = true;
			itemGO.transform.GetComponent<Drop>().SetZombieAirDropIndex(zombieAirDropIndex);
		}
	}
}
