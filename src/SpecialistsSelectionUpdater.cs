using UnityEngine;

/// <summary>
/// Holds the SquadLogic reference set when the specialist panel is created.
/// </summary>
public class SpecialistsSelectionUpdater : MonoBehaviour {
	public SquadLogic squadLogic;
}
