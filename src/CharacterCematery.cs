using UnityEngine;

/// <summary>
/// Takes the dead away: a fallen character's body is removed after a delay.
/// </summary>
public static class CharacterCematery
{
	/// <summary>
	/// Removes the character delay seconds from now. isExploded: it was blown up (by its own
	/// explosion), so nothing of it stays; type: what its death counts for.
	/// </summary>
	public static void Kill(GameObject character, float delay, bool isExploded, CommandPoints.CommandPointsType type)
	{
		if(character != null)
		{
			Object.Destroy(character, delay);
		}
	}
}
