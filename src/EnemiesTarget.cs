using UnityEngine;

/// <summary>
/// Marks the object (tagged EnemiesTarget) that all enemies of a defence mission go for.
/// </summary>
public class EnemiesTarget : MonoBehaviour
{
}
