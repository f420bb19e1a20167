/*
 * Waits 0.8 seconds, then changes the move animation speed of CivilianSoldier-tagged civilians, or
 * their walk speed if they have no move state. The second civilian found is slowed by 0.07, the
 * third is sped up by 0.07, and the rest are left unchanged.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Civilian/CivilianSoldierAnimationSpeedMix")]
public class CivilianSoldierAnimationSpeedMix : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(WaitToSetAnimationSpeed(0.8f));	
	}
	
	IEnumerator WaitToSetAnimationSpeed(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		

		GameObject[] civilianSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
		
		for (int i = 0; i < civilianSoldiers.Length; i++) {
			CharacterCivilian civilian = civilianSoldiers[i].transform.GetComponent<CharacterCivilian>();
			
			if (civilian != null) {
				if (civilian.animation["move"] != null) {
					float tempSpeed = 0.0f;
					// The index is the position in the tag search result, e.g. a move speed of 1.0
					// becomes 0.93 for the second civilian and 1.07 for the third.
					switch (i) {
						case 1:
							tempSpeed = -0.07f;
							break;	
						case 2:
							tempSpeed = 0.07f;
							break;
					}
					civilian.animation["move"].speed += tempSpeed;
				}
				else if (civilian.animation["walk"] != null) {
					float tempSpeed = 0.0f;
					switch (i) {
						case 1:
							tempSpeed = -0.07f;
							break;	
						case 2:
							tempSpeed = 0.07f;
							break;
					}
					civilian.animation["walk"].speed += tempSpeed;
				}
			}
		}
	}
}
