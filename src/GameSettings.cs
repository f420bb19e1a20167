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
}
