using UnityEngine;

/// <summary>
/// The player's dog tags (medals), the second currency. What is collected while the boot camp
/// scene is loaded is counted apart, so the tutorial can give it back.
/// </summary>
public static class DogTags
{
	private static int dogTags = 0;
	private static int bootCampDogTags = 0;

	public static int GetDogTags()
	{
		return dogTags;
	}

	public static void AddDogTags(int amount)
	{
		dogTags += amount;
		if (Application.loadedLevelName == GameSettings.bootCampSceneName)
		{
			bootCampDogTags += amount;
		}
	}

	/// <summary>
	/// Takes back the dog tags collected in the boot camp session.
	/// </summary>
	public static void ResetBootCampDogTags()
	{
		dogTags -= bootCampDogTags;
		bootCampDogTags = 0;
	}

	/// <summary>
	/// Sets the count, as loaded or reset by SaveSystem.
	/// </summary>
	public static void SetDogTags(int amount)
	{
		dogTags = amount;
		bootCampDogTags = 0;
	}
}
