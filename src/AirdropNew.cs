/*
 * Handles the landing of an airdrop whose parachute, item and particle effect are assigned in the
 * inspector rather than spawned. On the first collision it spawns a puff or water splash effect
 * and plays its sound. It then freezes the body, switches the parachute to its landing animation,
 * detaches the item and starts its particle system. Finally it fades the parachute out and
 * destroys this object after parachuteDestroyTime.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Collectables/AirdropNew")]
public class AirdropNew : MonoBehaviour
{
	private Transform myTransform;

	public Transform puffPrefab;
	public Transform splashPrefab;
	
	public Texture snowLandingTexture;
	
	public float parachuteDestroyTime = 3.0f;
	
	private Transform landingEffect;
	
	public GameObject parachute;
	public GameObject item;
	public GameObject particleEffect;
	
	private bool hasCollided = false;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	void Start()
	{
		// Defaults to the puff; a Water trigger entered before landing replaces it with the
		// splash.
		landingEffect = puffPrefab;
			
		if (parachute != null) {	
			parachute.animation.CrossFade("parachute_idle");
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
		if (hasCollided)
			return;
		
		// Set before anything else, so later collisions return at once.
		hasCollided = true;
		
		bool skipLanding = false;
		// The parachute and item are expected as children; with fewer than two, no landing effect
		// is spawned.
		if (myTransform.childCount < 2) {
			// do not make the landing effect if the object has no parachute or item
			skipLanding = true;
		}
		
		if (!skipLanding)
		{
			Transform effectTransform = (Transform) Instantiate(landingEffect, myTransform.position + new Vector3(0.0f, 0.5f, 0.0f), landingEffect.rotation);
			
			if (effectTransform.audio != null) 
			{
				effectTransform.audio.volume *= GameSettings.audioEffectVolume;
				// The sound is played explicitly once its volume has been scaled by the global
				// effect volume.
				effectTransform.audio.Play();
			}
			
			if (effectTransform.particleEmitter != null) 
			{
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
				
		// Freezes the crate where it landed.
		myTransform.rigidbody.isKinematic = true;
		if (parachute != null) {
			parachute.animation.CrossFade("parachute_land");
		}
		
		if (item != null) {
			// Detached so the item survives when this object is destroyed after the fade.
			item.transform.parent = null;
	
			if (particleEffect != null && particleEffect.transform.particleSystem != null) {
				// Landing particles play only if an effect object with a ParticleSystem is
				// assigned.
				particleEffect.transform.particleSystem.Play();
			}
		}
		
		if (parachute != null) {
			Renderer renderer = parachute.GetComponentInChildren<Renderer>();
			// Switching to a transparent shader lets the iTween alpha fade be seen.
			renderer.material.shader = Shader.Find("Transparent/Diffuse");
			iTween.FadeTo (parachute, 0.0f, parachuteDestroyTime);
		}
		Destroy (myTransform.gameObject, parachuteDestroyTime);
	}
}
