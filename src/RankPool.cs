/*
 * Splits the SOLDIER_RANKS text on spaces into rank names; init must run before getRank.
 */
using UnityEngine;

public static class RankPool {

	private static string[] ranks;
	
	public static void init()
    {
        ranks = TextManager.GetText("SOLDIER_RANKS").Split(new char[] { ' ' }); 
	}

	public static string getRank(int index)
    {
		return ranks[index];
	}
}
