using UnityEngine;

/// <summary>
/// The names given to new recruits, one after the other.
/// </summary>
public static class NamePool
{
	private static readonly string[] names =
	{
		"Adams", "Baker", "Carter", "Dawson", "Ellis", "Fisher", "Garcia", "Hughes",
		"Irwin", "Jensen", "Keller", "Lawson", "Miller", "Nolan", "Owens", "Parker",
		"Quinn", "Reyes", "Sawyer", "Turner", "Upton", "Vance", "Walker", "Young",
		"Brooks", "Collins", "Doyle", "Foster", "Grant", "Hayes", "Murphy", "Porter"
	};

	/// <summary>
	/// The name of the recruit with this index; past the end the names start over.
	/// </summary>
	public static string getName(int index)
	{
		return names[Mathf.Abs(index) % names.Length];
	}
}
