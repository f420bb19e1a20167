using System.Collections;
using UnityEngine;

/// <summary>
/// The level loader of a menu scene (tagged "LevelLoader"): brings its loading screen to the given
/// depth in front of the menu, then loads the level at the next frame, once the screen shows.
/// </summary>
public class LevelLoad : MonoBehaviour
{
	public void Load(string levelName, float z)
	{
		Vector3 position = transform.position;
		position.z = z;
		transform.position = position;
		StartCoroutine(LoadAfterFrame(levelName));
	}

	private IEnumerator LoadAfterFrame(string levelName)
	{
		yield return null;
		Application.LoadLevel(levelName);
	}
}
