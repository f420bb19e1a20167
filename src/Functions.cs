using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts: number formatting and array handling.
/// </summary>
public static class Functions
{
	/// <summary>
	/// Groups the digits of an amount by threes with spaces: "1234567" gives "1 234 567", "-1500"
	/// gives "-1 500".
	/// </summary>
	public static string GetSpaceToCPAmount(string amount)
	{
		string sign = string.Empty;
		if (amount.StartsWith("-"))
		{
			sign = "-";
			amount = amount.Substring(1);
		}

		string result = string.Empty;
		for (int i = 0; i < amount.Length; i++)
		{
			if (i > 0 && (amount.Length - i) % 3 == 0)
			{
				result += " ";
			}
			result += amount[i];
		}
		return sign + result;
	}

	/// <summary>
	/// A random index from 0 to length - 1.
	/// </summary>
	public static int GetRandomIndexFromArray(int length)
	{
		return Random.Range(0, length);
	}

	/// <summary>
	/// A new array without the element at index; the given array is unchanged.
	/// </summary>
	public static GameObject[] RemoveAt(GameObject[] array, int index)
	{
		List<GameObject> list = new List<GameObject>(array);
		list.RemoveAt(index);
		return list.ToArray();
	}

	/// <summary>
	/// Mixes the elements into a random order, in place, and returns the array.
	/// </summary>
	public static GameObject[] Shuffle(GameObject[] array)
	{
		for (int i = array.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			GameObject swap = array[i];
			array[i] = array[j];
			array[j] = swap;
		}
		return array;
	}

	/// <summary>
	/// An enemy may shoot only while it is on screen: its viewport point lies within the screen
	/// (and in front of the camera).
	/// </summary>
	public static bool CheckCanEnemyShoot(Vector3 viewportPoint, GameSettings.EnemyCancelShootingType type)
	{
		return viewportPoint.z > 0f && viewportPoint.x >= 0f && viewportPoint.x <= 1f && viewportPoint.y >= 0f && viewportPoint.y <= 1f;
	}
}
