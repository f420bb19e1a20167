using UnityEngine;

/// <summary>
/// The game's tuning values and settings that the scripts read: volumes, prices, factors and times.
/// </summary>
public static class GameSettings
{
	/// <summary>Volume factor of sound effects, 0..1, set by the options.</summary>
	public static float audioEffectVolume = 1f;

	/// <summary>Number of soldier faces; a recruit's face id cycles 1..faceIdMax.</summary>
	public static int faceIdMax = 10;

	/// <summary>Scene name of the boot camp tutorial.</summary>
	public static string bootCampSceneName = "boot_camp";

	/// <summary>Command points in the five real-money command point packs.</summary>
	public static int realMoneyMenuCommandPoints1 = 100000;
	public static int realMoneyMenuCommandPoints2 = 250000;
	public static int realMoneyMenuCommandPoints3 = 600000;
	public static int realMoneyMenuCommandPoints4 = 1500000;
	public static int realMoneyMenuCommandPoints5 = 4000000;

	/// <summary>Medals (dog tags) in the five real-money medal packs.</summary>
	public static int realMoneyMenuMedals1 = 3;
	public static int realMoneyMenuMedals2 = 8;
	public static int realMoneyMenuMedals3 = 20;
	public static int realMoneyMenuMedals4 = 45;
	public static int realMoneyMenuMedals5 = 100;

	/// <summary>Volume factors of the music, 0..1, in play and while the in-game menu is open.</summary>
	public static float audioMusicVolume = 1f;
	public static float audioMusicVolumeInGameMenu = 0.3f;

	/// <summary>Scene name of the main menu.</summary>
	public static string mainMenuSceneName = "MainMenuNew";

	/// <summary>Length in world units of the rays cast from a click or touch into the level.</summary>
	public static float clickHitAccuracy = 1000f;

	/// <summary>Camera shake of an explosion: its duration and its amount about each axis in degrees.</summary>
	public static float cameraShakeTime = 0.5f;
	public static float cameraShakeX = 1f;
	public static float cameraShakeY = 1f;
	public static float cameraShakeZ = 0.5f;

	/// <summary>Draw order (GUITexture z) of the rank badges over the soldiers.</summary>
	public static float zValueForRank = 1f;

	/// <summary>Characters turn to face their target only on every n-th frame.</summary>
	public static int updateLookAtSkipCount = 3;

	/// <summary>Height above the ground from which supply crates and paratroopers drop.</summary>
	public static float airDropYValue = 60f;

	/// <summary>The mission timer shows under LimitToShowMissionTimer seconds and animates under LimitToAnimateMissionTimer.</summary>
	public static int LimitToShowMissionTimer = 180;
	public static int LimitToAnimateMissionTimer = 60;

	/// <summary>Seconds that notifications stay: picked-up items, and the end of a mission.</summary>
	public static float notificationCollectableVisibleTime = 2f;
	public static float notificationMissionFailOrSuccessTime = 4f;

	/// <summary>Share of a soldier's original hit points that a medipack and a speed boost pack heal, and how long the boost lasts.</summary>
	public static float hpFromPack = 0.5f;
	public static float hpFromSpeedBoostPack = 0.25f;
	public static float speedBoostTimeFromPack = 10f;

	/// <summary>Command points: the boot camp's bonus, the first-time bonus of a mission, the camouflage bonus and the price of reviving a soldier.</summary>
	public static int bootCampCommandPoints = 5000;
	public static int firstTimeBonus = 1000;
	public static int camoCommandPointsBonusValue = 500;
	public static int resurrectionPriceInCP = 2000;

	/// <summary>Factors on the enemies' observe radii and distance: the squad's camouflage lets enemies notice it only at this share of them.</summary>
	public static float camoObserveShortRadiusFactor = 0.9f;
	public static float camoObserveLongRadiusFactor = 0.9f;
	public static float camoObserveDistanceFactor = 0.9f;

	/// <summary>Enemy values by difficulty: easy is 1 star, hard 3 or 4, hardcore 5 (with the Humvee set when a humvee is in the level).</summary>
	public static int enemyMaxShootCountEasy = -1;
	public static int enemyMaxShootCountHard = 1;
	public static int enemyMaxShootCountHardcore = 2;
	public static int enemyMaxShootCountHardcoreHumvee = 3;
	public static float enemyShootingBulletSpeedFactorEasy = 0.8f;
	public static float enemyShootingBulletSpeedFactorHard = 1.1f;
	public static float enemyShootingBulletSpeedFactorHardcore = 1.2f;
	public static float enemyShootingBulletSpeedFactorHardcoreHumvee = 1.3f;
	public static float enemyShootingRoundCooldownFactorHard = 0.8f;
	public static float enemyShootingRoundCooldownFactorHardcore = 0.6f;
	public static float enemyShootingRoundCooldownFactorHardcoreHumvee = 0.5f;
	public static float enemyShootingDestroyBulletFactorHard = 1.1f;
	public static float enemyShootingDestroyBulletFactorHardcore = 1.2f;
	public static float enemyShootingDestroyBulletFactorHardcoreHumvee = 1.3f;
	public static float enemyMaxShootingDistanceFactorHard = 1.1f;
	public static float enemyMaxShootingDistanceFactorHardcore = 1.2f;
	public static float enemyMaxShootingDistanceFactorHardcoreHumvee = 1.3f;
	public static float enemyHitPointsFactorHard = 1.5f;
	public static float enemyHitPointsFactorHardcore = 2f;
	public static float enemyHitPointsFactorHardcoreHumvee = 2.5f;
	public static float enemyAstarSpeedFactorHard = 1.2f;
	public static float enemyAstarSpeedFactorHardcore = 1.4f;

	/// <summary>What the squad's full upgrades give: flat hit points for armor, factors for the others (a negative factor shortens the cooldown).</summary>
	public static float upgradeLightArmor = 20f;
	public static float upgradeHeavyArmor = 30f;
	public static float upgradeHeavyBarrel = 0.5f;
	public static float upgradeMagazine = -0.25f;
	public static float upgradeScope = 0.25f;

	/// <summary>
	/// What a training package adds to a soldier's values, as factors.
	/// </summary>
	public class TrainingValues
	{
		public float hitPoints;
		public float rateOfFire;
		public float shootingHitDamage;
		public float shootingRange;

		public TrainingValues(float hitPoints, float rateOfFire, float shootingHitDamage, float shootingRange)
		{
			this.hitPoints = hitPoints;
			this.rateOfFire = rateOfFire;
			this.shootingHitDamage = shootingHitDamage;
			this.shootingRange = shootingRange;
		}
	}

	/// <summary>No training, and the delta force's, the best a soldier can have.</summary>
	public static TrainingValues trainingDefaultValues = new TrainingValues(0f, 0f, 0f, 0f);
	public static TrainingValues trainingDeltaForceValues = new TrainingValues(0.2f, -0.2f, 0.2f, 0.2f);

	private static TrainingValues trainingValues = trainingDefaultValues;

	public static void SetTrainingValues(TrainingValues values)
	{
		trainingValues = values;
	}

	/// <summary>The training the squad has now.</summary>
	public static TrainingValues GetTrainingValues()
	{
		return trainingValues;
	}

	/// <summary>
	/// How enemies decide whether they may shoot from where they are seen on screen.
	/// </summary>
	public enum EnemyCancelShootingType
	{
		Character
	}

	public static int GetCommandPointsValue(CommandPoints.CommandPointsType type)
	{
		switch (type)
		{
		case CommandPoints.CommandPointsType.PrimaryMission: return 1000;
		case CommandPoints.CommandPointsType.SecondaryMission: return 500;
		default: return bootCampCommandPoints;
		}
	}

	public static float GetXPValue(SoldierStorage.XPType xpType)
	{
		return float.Parse(xpType.ToString().TrimStart('_'));
	}

	/// <summary>The game runs on desktop machines here, never on an old phone.</summary>
	public static bool IsLowiPhoneGeneration()
	{
		return false;
	}

	// Screen areas (pixels, y up) of the HUD's buttons, where a touch is not an order to the squad.
	private static Rect mapButtonCancelZone;
	private static Rect hqButtonCancelZone;
	private static Rect specialWeaponCancelZone;

	public static void SetMapButtonCancelZone(Rect zone)
	{
		mapButtonCancelZone = zone;
	}

	public static void SetHQButtonCancelZone(Rect zone)
	{
		hqButtonCancelZone = zone;
	}

	public static void SetSpecialWeaponCancel(Rect zone)
	{
		specialWeaponCancelZone = zone;
	}

	/// <summary>True when a touch there is on the weapon buttons, which cancels aiming a special weapon.</summary>
	public static bool IsSpecialWeaponShootCancelPosition(float x, float y)
	{
		return specialWeaponCancelZone.Contains(new Vector2(x, y));
	}

	/// <summary>True when a touch there is on none of the HUD's buttons.</summary>
	public static bool IsAllowableTouchPosition(float x, float y)
	{
		Vector2 point = new Vector2(x, y);
		return !mapButtonCancelZone.Contains(point) && !hqButtonCancelZone.Contains(point) && !specialWeaponCancelZone.Contains(point);
	}
}
