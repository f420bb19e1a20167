using UnityEngine;

/// <summary>
/// An enemy guard (tagged EnemyGuard): an enemy that watches its post.
/// </summary>
public class CharacterEnemyGuard : CharacterEnemy
{
}
