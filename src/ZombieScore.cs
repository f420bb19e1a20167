using UnityEngine;

/// <summary>
/// High scores of the bonus missions, one slot per world (slot 1 for the first world's bonus
/// mission), kept in PlayerPrefs.
/// </summary>
public static class ZombieScore
{
	private static int slot = 1;

	/// <summary>
	/// Chooses the bonus mission whose high score GetHighScore reads.
	/// </summary>
	public static void SetSlot(int newSlot)
	{
		slot = newSlot;
	}

	public static int GetHighScore()
	{
		return PlayerPrefs.GetInt("ZombieHighScore" + slot);
	}
}
