/*
 * Holds the SquadLogic reference that ShowUniformSelection sets after it creates the uniform
 * panel.
 */
using UnityEngine;

public class UniformsRootScript : MonoBehaviour {
	public SquadLogic squadLogic;
}
