using System;
using UnityEngine;

/// <summary>
/// Base of the components that fill in a menu adapter's data in Awake, before the adapter's Start
/// reads it.
/// </summary>
public class AdapterInitalizer : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Appends the first count entries of items to the end of array (a new, longer array).
    /// </summary>
    protected static void AppendToArray<T>(ref T[] array, T[] items, int count)
    {
        T[] result = new T[array.Length + count];
        Array.Copy(array, result, array.Length);
        Array.Copy(items, 0, result, array.Length, count);
        array = result;
    }
}
