using UnityEngine;

/// <summary>
/// The trigger on a charging enemy that sets off its explosion when it reaches a soldier; it is
/// switched on only while the charge lasts.
/// </summary>
public class SuicideTrigger : MonoBehaviour
{
}
