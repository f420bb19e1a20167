using UnityEngine;

/// <summary>
/// The combat quotes the debrief shows: one for each mission, from the language file
/// (MURPHY_QUOTE_n), shown once it has been collected in that mission. What was collected is kept
/// with the player's progress (SaveSystem), which hands it in here.
/// </summary>
public static class MurphyCombatQuotes
{
	private static bool[] isCollected = new bool[MenuProperties.MAXLEVELCOUNT + 1];

	public static string GetLevelMurphyCombatQuoteText(int level)
	{
		return TextManager.GetText("MURPHY_QUOTE_" + level);
	}

	public static bool IsCollectedMurphyCombatQuote(int level)
	{
		return level >= 0 && level < isCollected.Length && isCollected[level];
	}

	/// <summary>
	/// The collected flags by level, for SaveSystem.
	/// </summary>
	public static bool[] Save()
	{
		return (bool[])isCollected.Clone();
	}

	/// <summary>
	/// Takes the flags written by Save; missing entries count as not collected.
	/// </summary>
	public static void Load(bool[] values)
	{
		for (int i = 0; i < isCollected.Length; i++)
		{
			isCollected[i] = i < values.Length && values[i];
		}
	}
}
