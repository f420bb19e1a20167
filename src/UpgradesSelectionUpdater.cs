/*
 * Upgrade panel root: its ForwardButton calls SquadLogic.GunButton to toggle the panel, and it
 * starts UpgradeLogic's in-animation after a delay and its out-animation at once.
 */
using UnityEngine;
using System.Collections;

public class UpgradesSelectionUpdater : MonoBehaviour {
	public SquadLogic squadLogic;
	public UpgradeLogic upgradeLogic;

	void ForwardButton() {
		squadLogic.GunButton();
	}

	public void AnimateIn(float delay) {
		StartCoroutine(WaitForAnimate(delay));
	}

	IEnumerator WaitForAnimate(float time) {
		yield return new WaitForSeconds(time);
		upgradeLogic.AnimateIn();
	}

	public void AnimateOut() {
		upgradeLogic.AnimateOut();
	}
}
