using UnityEngine;

/// <summary>
/// The combat quotes the debrief shows: one for each mission, from the language file
/// (MURPHY_QUOTE_n), shown once it has been collected in that mission.
/// </summary>
public static class MurphyCombatQuotes
{
	private static bool[] isCollected = new bool[33];

	public static string GetLevelMurphyCombatQuoteText(int level)
	{
		return TextManager.GetText("MURPHY_QUOTE_" + level);
	}

	public static bool IsCollectedMurphyCombatQuote(int level)
	{
		return level >= 0 && level < isCollected.Length && isCollected[level];
	}
}
