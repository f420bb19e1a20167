using System.Collections;
using UnityEngine;

/// <summary>
/// Orders the transforms of a slider strip from left to right by their local x position.
/// </summary>
public class StructComparer : IComparer
{
	public int Compare(object x, object y)
	{
		return ((Transform)x).localPosition.x.CompareTo(((Transform)y).localPosition.x);
	}
}
