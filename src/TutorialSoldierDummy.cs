using UnityEngine;

/// <summary>
/// A soldier of the boot camp who fires his rifle for show, beside the course. He stands still
/// until the tutorial starts him; then he fires bursts of shotsInBurst shots, shotCooldown seconds
/// apart, with burstPause seconds between the bursts. Each shot plays his shooting animation, his
/// muzzle flash (the particle emitter under him) and his shot sound (his AudioSource). He hurts
/// nobody.
/// </summary>
public class TutorialSoldierDummy : MonoBehaviour
{
	public int shotsInBurst = 5;
	public float shotCooldown = 0.15f;
	public float burstPause = 2.0f;
	public float muzzleFlashTime = 0.05f;

	private bool isShooting = false;
	private int shotsLeft;
	private float cooldownCounter;
	private float muzzleFlashCounter;
	private ParticleEmitter muzzleFlash;

	void Awake()
	{
		muzzleFlash = GetComponentInChildren<ParticleEmitter>();
		if(muzzleFlash != null)
		{
			muzzleFlash.emit = false;
		}
	}

	public void StartShooting()
	{
		if(!isShooting)
		{
			isShooting = true;
			shotsLeft = shotsInBurst;
			cooldownCounter = 0.0f;
		}
	}

	void Update()
	{
		if(muzzleFlashCounter > 0.0f)
		{
			muzzleFlashCounter -= Time.deltaTime;
			if(muzzleFlashCounter <= 0.0f && muzzleFlash != null)
			{
				muzzleFlash.emit = false;
			}
		}
		if(!isShooting)
		{
			return;
		}
		cooldownCounter -= Time.deltaTime;
		if(cooldownCounter > 0.0f)
		{
			return;
		}
		Shoot();
		shotsLeft--;
		if(shotsLeft > 0)
		{
			cooldownCounter = shotCooldown;
		}
		else
		{
			shotsLeft = shotsInBurst;
			cooldownCounter = burstPause;
		}
	}

	private void Shoot()
	{
		if(animation != null)
		{
			animation.CrossFade("shoot_idle");
		}
		if(muzzleFlash != null)
		{
			muzzleFlash.emit = true;
			muzzleFlashCounter = muzzleFlashTime;
		}
		if(audio != null)
		{
			audio.Play();
		}
	}
}
