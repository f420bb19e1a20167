using UnityEngine;

/// <summary>
/// Finds the badge texture of a rank, large for the menus or small for the in-game indicator.
/// </summary>
public static class RankTextureFetcher
{
	/// <summary>
	/// Loads Ranks/&lt;Rank&gt; or Ranks/&lt;Rank&gt;_small from Resources.
	/// </summary>
	public static Texture2D GetTexture(SoldierStorage.SoldierRanks rank, bool small)
	{
		string path = "Ranks/" + rank.ToString() + (small ? "_small" : string.Empty);
		return (Texture2D)Resources.Load(path, typeof(Texture2D));
	}
}
