using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serves the game's texts by key from a language file shipped under Resources: a plain text file
/// of KEY=text lines ("\n" in a text is a line break, lines starting with # are comments).
/// </summary>
public static class TextManager
{
	/// <summary>
	/// A language file has been loaded.
	/// </summary>
	public static bool isStarted = false;

	/// <summary>
	/// Name of the loaded language, from the file's LANGUAGE key (e.g. "English", "Japanese").
	/// </summary>
	public static string language = string.Empty;

	private static Dictionary<string, string> texts = new Dictionary<string, string>();

	/// <summary>
	/// Loads the language file at this Resources path (e.g. "Languages/English"), replacing the
	/// texts loaded before.
	/// </summary>
	public static void LoadLanguage(string languageFile)
	{
		texts.Clear();
		TextAsset asset = (TextAsset)Resources.Load(languageFile, typeof(TextAsset));
		string content = asset != null && asset.text != null ? asset.text : string.Empty;

		foreach (string rawLine in content.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			int separator = line.IndexOf('=');
			if (line.StartsWith("#") || separator < 1)
			{
				continue;
			}
			texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
		}

		language = texts.ContainsKey("LANGUAGE") ? texts["LANGUAGE"] : languageFile;
		isStarted = true;
	}

	/// <summary>
	/// The text of the key in the loaded language; the language the player's system uses is loaded
	/// first if none is yet. A key the file lacks comes back as itself.
	/// </summary>
	public static string GetText(string key)
	{
		if (!isStarted)
		{
			LoadLanguage(LanguageDetect.getLanguageFileFromAutoDetect());
		}

		string text;
		if (texts.TryGetValue(key, out text))
		{
			return text;
		}
		Debug.LogWarning("TextManager: no text for key " + key);
		return key;
	}
}
