using System.Globalization;
using UnityEngine;

/// <summary>
/// Picks the language file that matches the player's system language, among the files the game
/// ships; English when there is none for it.
/// </summary>
public static class LanguageDetect
{
	public static string englishFile = "Languages/English";
	public static string chineseFile = "Languages/Chinese";
	public static string chineseTraditionalFile = "Languages/ChineseTraditional";
	public static string japaneseFile = "Languages/Japanese";
	public static string koreanFile = "Languages/Korean";

	private static string detectedFile = null;

	/// <summary>
	/// Detected once, then kept: the Resources path of the language file to load.
	/// </summary>
	public static string getLanguageFileFromAutoDetect()
	{
		if (detectedFile == null)
		{
			string file = GetFileForCulture(CultureInfo.CurrentUICulture.Name);
			// An untyped load gives null when the game ships no such file.
			detectedFile = Resources.Load(file) != null ? file : englishFile;
		}
		return detectedFile;
	}

	private static string GetFileForCulture(string culture)
	{
		if (culture.StartsWith("zh-Hant") || culture == "zh-TW" || culture == "zh-HK" || culture == "zh-MO")
		{
			return chineseTraditionalFile;
		}
		if (culture.StartsWith("zh"))
		{
			return chineseFile;
		}
		if (culture.StartsWith("ja"))
		{
			return japaneseFile;
		}
		if (culture.StartsWith("ko"))
		{
			return koreanFile;
		}
		return englishFile;
	}
}
