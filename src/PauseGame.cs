using UnityEngine;

/// <summary>
/// Pauses and resumes the mission: while paused, scaled time stands still, so everything that
/// moves on Time.deltaTime stops; menus keep running on real time.
/// </summary>
public static class PauseGame
{
	private static bool isPaused = false;

	public static void Pause()
	{
		isPaused = true;
		Time.timeScale = 0f;
	}

	public static void Unpause()
	{
		isPaused = false;
		Time.timeScale = 1f;
	}

	public static bool IsPaused()
	{
		return isPaused;
	}
}
