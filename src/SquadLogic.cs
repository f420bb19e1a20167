/*
 * Runs the squad screen before a mission, where the 2D button group and the 3D soldier group slide
 * in and out with iTween. ArmorButton, GunButton and UniformButton each toggle one selection panel
 * built from a prefab: the 2D group hides while a panel is open and comes back after the panel
 * leaves. The three visibility flags also drive BackButton. UpdateSoldierData fills
 * SoldierStorage.activeSoldiers from living soldiers and new recruits, and Create3DSoldiers then
 * builds the models from that array, so the roster must be built first. ResetToHiddenState closes
 * whatever is open and, unless a mission started, saves the roster.
 */
using UnityEngine;
using System.Collections;

public class SquadLogic : MonoBehaviour {
	private readonly Vector3 soldierScale = new Vector3(1, 1, 1);
	private readonly Vector3 soldiersReposition = new Vector3(0, 20, 170);
	
	/// <summary>
	/// Start and end point for the selection panels: each is placed here before sliding in, and
	/// slides back here before it is destroyed.
	/// </summary>
	private readonly Vector3 hide2DPosition = new Vector3(0, 200, 0);
	/// <summary>
	/// Resting spot of the 2D group while hidden; Show2DObjects tweens it from here to (0, 0, 220).
	/// </summary>
	private readonly Vector3 hide2DBottomPosition = new Vector3(0, -40, 220);
	/// <summary>
	/// Hidden spot of the 3D group; Show3DObjects and ReInitSquadMenuData bring it back to the
	/// origin.
	/// </summary>
	private readonly Vector3 hide3DPosition = new Vector3(-350, 0, 0);

	/// <summary>
	/// Panels are destroyed hideDuration + 0.6 = 1.35 seconds after hiding starts, which is after
	/// their 0.2 second delay plus 0.75 second tween end at 0.95 seconds.
	/// </summary>
	private readonly float hideDuration = 0.75F;
	private readonly float showDuration = 0.75F;

	public GameObject topBar;
	public Transform levelStartSoldier;

	public Transform deltaForce;
	public Transform machineGunner;
	public Transform medic;
	public Transform airborne;
	public Transform grenadier;
	public Transform flamer; 
	public Transform gatlingGunner;
	public Transform rank;

	public GameObject randomIdleAnimation;
	public Transform twoDeeElements;
	public Transform threeDeeElements;

	public Transform specialistSelectionPrefab;
	public Transform upgradeSelectionPrefab;
	public Transform uniformSelectionPrefab;

	/// <summary>
	/// The current instance of each selection panel; a Show method replaces it with a new instance,
	/// and the matching Hide method tweens it away and destroys it.
	/// </summary>
	private GameObject SpecialistSelection;
	private GameObject UpgradeSelection;
	private GameObject UniformSelection;

	/// <summary>
	/// One slot per active-soldier index 0 to 3. Child 0 of each slot is the shadow renderer that
	/// HideShadow switches off; ClearSoldierSlot keeps any child named BlobShadow.
	/// </summary>
	public Transform soldiersParent1;
	public Transform soldiersParent2;
	public Transform soldiersParent3;
	public Transform soldiersParent4;
	/// <summary>
	/// Scratch pointer to the slot being filled during Create3DSoldiers, set back to null at its
	/// end.
	/// </summary>
	private Transform soldiersParent;

	private RandomIdleAnimation randomIdleAnimationScript;

	/// <summary>
	/// Indices read here are 0 and 1 for the standard body and dog tag, 2 deltaForce, 3 medic, 4
	/// airborne, 5 flamer, 7 and 8 machine gunner, 9 and 10 gatling gunner, so the array needs at
	/// least 11 entries.
	/// </summary>
	public Material[] diffuseMaterials;

	public UIButton SpecialistButton;

	public Camera camera3D;
	public Transform CameraIcon;
	
	/// <summary>
	/// Set for 0.4 seconds by ButtonDisableCall; while true the three panel toggles return at once.
	/// </summary>
	private bool disableSelectButtons;
	
	/// <summary>
	/// Each flag is flipped by its toggle button after it acts, so the branch inside reads the
	/// state from before the click.
	/// </summary>
	private bool isSpecialistSelectionVisible;
	private bool isUpgradeSelectionVisible;
	private bool isUniformSelectionVisible;
	
	private TopBarLogic topBarLogic;
	
	AvaibleItemsCounter avaibleCounter = new AvaibleItemsCounter();
	
	Camera myCamera;
	Vector3 camRotation;
	
	public bool	newSpecialist;
	public bool newUpgrade;
	public bool newUniform;
	private bool specialistDisabled;
	/// <summary>
	/// Index 0 counts upgrades, 1 uniforms and 2 specialists; each badge needs a child named text
	/// with a SpriteText.
	/// </summary>
	public GameObject[] avaibilityBadges;
	
	// Use this for initialization
	void Start () {
		// Cached first, because the Show and Hide methods use topBarLogic.squadAdapter.
		topBarLogic = topBar.GetComponent<TopBarLogic>();
		// The 2D group starts at its hidden spot so the first Show2DObjects slides it up into
		// view.
		twoDeeElements.position = hide2DBottomPosition;
		myCamera = CameraSelector.GetPerspective();
		UpdateNewItems();
	}

	/// <summary>
	/// Snaps the group straight to the hidden spot, where Hide2DObjects tweens it there.
	/// </summary>
	void StartHide2DObjects() {
		twoDeeElements.position = hide2DBottomPosition;
	}

	void StartHide3DObjects() {
		threeDeeElements.position = hide3DPosition;
	}

	void Hide2DObjects() {
		iTween.MoveTo(twoDeeElements.gameObject, hide2DBottomPosition, hideDuration);
	}

	void Hide3DObjects() {
		iTween.MoveTo(threeDeeElements.gameObject, hide3DPosition, hideDuration);
	}
	
	/// <summary>
	/// The slide-out waits 0.2 seconds while the panel's own out animation runs. Focus goes back at
	/// once, but the object is destroyed only after 1.35 seconds. SpecialistSelection must already
	/// be set by ShowSpecialistSelection.
	/// </summary>
	void HideSpecialistSelection() {
		iTween.MoveTo(SpecialistSelection, iTween.Hash("position", hide2DPosition, "time", hideDuration, "delay", 0.2F));
		SpecialistSelection.transform.FindChild("Logic").GetComponent<SpecialistsLogic>().AnimateOut();
		GiveFocusBack(SpecialistSelection);
		StartCoroutine(DestroySectionAfterDelay(hideDuration + 0.6F, SpecialistSelection));
	}
	
	/// <summary>
	/// Same sequence as HideSpecialistSelection, but AnimateOut is found on the panel root and not
	/// on a child named Logic.
	/// </summary>
	void HideUpgradeSelection() {
		iTween.MoveTo(UpgradeSelection, iTween.Hash("position", hide2DPosition, "time", hideDuration, "delay", 0.2F));
		UpgradeSelection.GetComponent<UpgradesSelectionUpdater>().AnimateOut();
		GiveFocusBack(UpgradeSelection);
		StartCoroutine(DestroySectionAfterDelay(hideDuration + 0.6F, UpgradeSelection));
	}

	/// <summary>
	/// Same sequence as HideSpecialistSelection, with the out animation on the Logic child's
	/// UniformsScript.
	/// </summary>
	void HideUniformSelection() {
		iTween.MoveTo(UniformSelection, iTween.Hash("position", hide2DPosition, "time", hideDuration, "delay", 0.2F));
		UniformSelection.transform.FindChild("Logic").GetComponent<UniformsScript>().AnimateOut();
		GiveFocusBack(UniformSelection);
		StartCoroutine(DestroySectionAfterDelay(hideDuration + 0.6F, UniformSelection));
	}

	/// <summary>
	/// A closing panel's adapter lets go of the gamepad and the squad screen's takes it back (in
	/// mouse mode the top bar keeps the adapters off).
	/// </summary>
	void GiveFocusBack(GameObject panel) {
		panel.GetComponent<MenuAdapter>().enabled = false;
		topBarLogic.squadAdapter.enabled = MenuProperties.isUsingGamepad;
	}

	/// <summary>
	/// The toggle buttons pass 0.5 seconds, so the 2D group starts rising while the closing panel
	/// is still sliding away.
	/// </summary>
	IEnumerator Show2DObjectsDelay(float time) {
		yield return new WaitForSeconds(time);
		Show2DObjects();
	}

	/// <summary>
	/// Any amount of 0 or below hides the whole badge; for example 3 turns it on with the text "3".
	/// </summary>
	void SetupAvaibilityBadge(GameObject go, int amount) {
		if(amount > 0) {
			go.SetActiveRecursively(true);
			go.transform.FindChild("text").GetComponent<SpriteText>().Text = amount.ToString();
		}
		else {
			go.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Re-enables the 3D camera, sets the specialist button state, slides the group in and
	/// refreshes all three badges.
	/// </summary>
	void Show2DObjects() {
		camera3D.gameObject.SetActiveRecursively(true);
		
		if(PlayerPurchasedStuff.IsSpecialistsFull())
		{
			DisableSpecialistButton(true);
		}
		else
		{
			DisableSpecialistButton(false);
		}
		
		// This check can only disable, so for next levels 4, 12 or 29, or difficulty selection 3,
		// the button is disabled even when specialists are not full.
		if(MenuProperties.nextLevel==4 || MenuProperties.nextLevel==12 || MenuProperties.nextLevel==29 || MenuProperties.lastDifficultSelection==3)
		{				
			DisableSpecialistButton(true);
		}
		
		iTween.MoveTo(twoDeeElements.gameObject, new Vector3(0, 0, 220), showDuration);
		SetupAvaibilityBadge(avaibilityBadges[0], avaibleCounter.CalculateUpgrades());
		
		SetupAvaibilityBadge(avaibilityBadges[1], avaibleCounter.CalculateUniforms());
		
		SetupAvaibilityBadge(avaibilityBadges[2], avaibleCounter.CalculateSpecialists());
		
		// SetupAvaibilityBadge may just have turned the specialist badge on, so it is switched off
		// again here while the button is disabled.
		if(specialistDisabled)
			avaibilityBadges[2].SetActiveRecursively(false);
		else	//this is to refresh the NEW! badge texture
			NewButtonAgent.contentVersion++;
	}

	void Show3DObjects() {
		iTween.MoveTo(threeDeeElements.gameObject, Vector3.zero, showDuration);
	}

	IEnumerator EnableSelectButtons(float time) {
		yield return new WaitForSeconds(time);
		disableSelectButtons = false;
	}

	/// <summary>
	/// Keeps specialistDisabled in step with the button, because Show2DObjects reads the flag after
	/// the badges are set up.
	/// </summary>
	public void DisableSpecialistButton(bool disabled) {
		if(disabled) {
			SpecialistButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			specialistDisabled = true;
		} else {
			SpecialistButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			specialistDisabled = false;
		}
	}

	void ShowSpecialistSelection() {
		// Off before the panel is made, so the panel's adapter becomes the current one.
		topBarLogic.squadAdapter.enabled = false;
		var specialistSelection = Instantiate(specialistSelectionPrefab) as Transform;
		// The panel gets this SquadLogic so it can call back; for example, GetSpecialist closes
		// the panel through ArmorButton.
		specialistSelection.GetComponent<SpecialistsSelectionUpdater>().squadLogic = this;
		SpecialistSelection = specialistSelection.gameObject;
		// The top bar's back button is mapped to this new instance.
		topBarLogic.MapBackButton(SpecialistSelection);
		// Placed off-screen after it is created so the tween starts from the hidden spot. The
		// specialist panel ends at z -40, while the other two panels end at z 0.
		SpecialistSelection.transform.position = hide2DPosition;
		iTween.MoveTo(SpecialistSelection, new Vector3(0, -21.4F, -40), showDuration);
	}

	void ShowUpgradeSelection() {
		// Off before the panel is made, so the panel's adapter becomes the current one.
		topBarLogic.squadAdapter.enabled = false;
		var upgradeSelection = Instantiate(upgradeSelectionPrefab) as Transform;
		upgradeSelection.GetComponent<UpgradesSelectionUpdater>().squadLogic = this;
		UpgradeSelection = upgradeSelection.gameObject;
		topBarLogic.MapBackButton(UpgradeSelection);
		UpgradeSelection.transform.position = hide2DPosition;
		iTween.MoveTo(UpgradeSelection, iTween.Hash("position", new Vector3(0, -21.4F, 0), "time", showDuration));
		// Starts the upgrade panel's inner in-animation after showDuration - 0.8 seconds.
		UpgradeSelection.GetComponent<UpgradesSelectionUpdater>().AnimateIn(showDuration - 0.8F);
	}

	void ShowUniformSelection() {
		// Off before the panel is made, so the panel's adapter becomes the current one.
		topBarLogic.squadAdapter.enabled = false;
		var uniformSelection = Instantiate(uniformSelectionPrefab) as Transform;
		// The uniform panel gets its back-reference through UniformsRootScript on the root.
		uniformSelection.GetComponent<UniformsRootScript>().squadLogic = this;
		UniformSelection = uniformSelection.gameObject;
		topBarLogic.MapBackButton(UniformSelection);
		UniformSelection.transform.position = hide2DPosition;
		iTween.MoveTo(UniformSelection, new Vector3(0, -21.4F, 0), showDuration);
	}
	
	/// <summary>
	/// The panel is passed in as an argument, so the instance that was hidden is the one destroyed,
	/// even if the field points to a newer panel by then.
	/// </summary>
	IEnumerator DestroySectionAfterDelay(float delay, GameObject section) {
		yield return new WaitForSeconds(delay);
		Destroy(section);
	}
		
	public void Show3Dand2DObjects() {
		Show2DObjects();
		Show3DObjects();
	}
	
	/// <summary>
	/// Snaps the 3D group to the origin with no tween. UpdateSoldierData must run before
	/// Create3DSoldiers, since the models are built from activeSoldiers.
	/// </summary>
	public void ReInitSquadMenuData() {
		threeDeeElements.position = Vector3.zero;
		UpdateSoldierData(false);
		Create3DSoldiers();
		RepositionSoldiers();
	}
	
	/// <summary>
	/// Each open panel is hidden and its flag cleared so BackButton finds nothing open afterwards.
	/// The models are deleted at once while both groups tween away.
	/// </summary>
	public void ResetToHiddenState(bool didMissionStart) {
		if (isSpecialistSelectionVisible) {
			HideSpecialistSelection();
			isSpecialistSelectionVisible = false;
		}
		if (isUpgradeSelectionVisible) {
			HideUpgradeSelection();
			isUpgradeSelectionVisible = false;
		}
		if (isUniformSelectionVisible) {
			HideUniformSelection();
			isUniformSelectionVisible = false;
		}
		DeleteCurrent3DSoldiers();
		Hide2DObjects();
		Hide3DObjects();
		if (!didMissionStart) {
			ReturnFromSquadMenu();
		}
	}
	
	private void ReturnFromSquadMenu() {
		// Active soldiers go back into living storage first, so the save that follows writes them
		// there.
		SoldierStorage.MoveActiveSoldiersToLiving();
		SaveSystem.Save();
		SaveSystem.SaveSoldiers();
	}

	public void AppearanceButton() {
	}

	/// <summary>
	/// Returns false when it closes an open panel through its toggle button, and true when no panel
	/// is open. During the 0.4 second lockout the toggle does nothing, but false is still returned.
	/// </summary>
	public bool BackButton() {
		if (isSpecialistSelectionVisible) {
			ArmorButton();
			return false;
		}
		if (isUpgradeSelectionVisible) {
			GunButton();
			return false;
		}
		if (isUniformSelectionVisible) {
			UniformButton();
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// A 0.4 second lockout, so a second click during the panel's animation is ignored.
	/// </summary>
	private void ButtonDisableCall() {
		disableSelectButtons = true;
		StartCoroutine(EnableSelectButtons(0.4F));
	}

	public void ArmorButton() {
		if (disableSelectButtons) {
			return;
		}
		
		ButtonDisableCall();
		
		// On close the 2D group returns after 0.5 seconds; on open it is hidden first and the
		// panel slides in.
		if (isSpecialistSelectionVisible) {
			StartCoroutine(Show2DObjectsDelay(0.5F));
			HideSpecialistSelection();
		} else {
			Hide2DObjects();
			ShowSpecialistSelection();
		}
		isSpecialistSelectionVisible = !isSpecialistSelectionVisible;
	}

	public void GunButton() {
		if (disableSelectButtons) {
			return;
		}
		
		ButtonDisableCall();
		
		// Same toggle as ArmorButton, for the upgrade panel.
		if (isUpgradeSelectionVisible) {
			StartCoroutine(Show2DObjectsDelay(0.5F));
			HideUpgradeSelection();
		} else {
			Hide2DObjects();
			ShowUpgradeSelection();
		}
		isUpgradeSelectionVisible = !isUpgradeSelectionVisible;
	}

	public void UniformButton() { 
		if (disableSelectButtons) {
			return;
		}
		
		ButtonDisableCall();
		
		// Same toggle as ArmorButton, for the uniform panel.
		if (isUniformSelectionVisible) {
			StartCoroutine(Show2DObjectsDelay(0.5F));
			HideUniformSelection();
		} else {
			Hide2DObjects();
			ShowUniformSelection();
		}
		isUniformSelectionVisible = !isUniformSelectionVisible;
	}
	
	public void ForwardButton() {
		// Ranks are recorded before the top bar switches to Loading.
		LevelStatics.SetSoldierRanksInLevelStart();
		topBarLogic.SetState(TopBarLogic.TopBarState.Loading);
	}

	void GetIfAvailable(PlayerPurchasedStuff.ItemType itemToGet)
	{
		// The && stops buyItem from being called when the item isn't available, and the item is
		// added only when the purchase returns true.
		if(PlayerPurchasedStuff.isAvailable(itemToGet) && UseCommandPoints.buyItem(PlayerPurchasedStuff.GetShopItem(itemToGet), false))
		{
			PlayerPurchasedStuff.AddItem(itemToGet);
		}
	}
	public void GetSpecialist(PlayerPurchasedStuff.ItemType item)
	{
		GetIfAvailable(item);
		// The models are rebuilt so a bought specialist shows in slot 4; ArmorButton then closes
		// the panel, since its flag is true while the panel is open.
		Update3DSoldiers();
		ArmorButton();
	}

	public void UpdateUniforms() { 
		// Rebuilds the models with the new uniforms, then closes the uniform panel through its
		// toggle.
		Update3DSoldiers();
		UniformButton();
	}

	void RepositionSoldiers() {
	}
	
	Transform CreateSpecialist(Transform specialistType, Transform soldiersParent, int totalCount, float stateSpeedUpperLimit, ref int counter) {
			// Turns the slot's shadow back on, because Create3DSoldiers has just hidden all four.
			soldiersParent.GetChild(0).renderer.enabled = true;
			Transform mySoldier = (Transform) Instantiate(specialistType, soldiersParent.position, Quaternion.identity);
			// Mathf.PI turns the model half way round about an axis that is slightly tilted from
			// straight up.
			mySoldier.transform.RotateAroundLocal(new Vector3(0, 1, -0.06F), Mathf.PI);
			mySoldier.transform.localScale = soldierScale;
		
			foreach (AnimationState state in mySoldier.transform.animation) {
				// Random speeds stop the models from moving in step; deltaForce is passed an upper
				// limit of 1.2, every other specialist 1.
				state.speed = Random.Range(0.4F, stateSpeedUpperLimit);
			}
		
			mySoldier.transform.parent = soldiersParent;
	
		
			if(randomIdleAnimationScript!=null)
				randomIdleAnimationScript.AddSoldier(mySoldier);
		
			return mySoldier;
	}
	
	/// <summary>
	/// Rebuilds activeSoldiers with living soldiers first and then new recruits. For example, 4
	/// slots with 2 living gives 2 stored soldiers in slots 0 to 1 and recruits in slots 2 to 3.
	/// </summary>
	public void UpdateSoldierData(bool start) {
		int id;
		int aliveSoldierCount = SoldierStorage.GetLivingSoldierCount();
		
		int totalSoldierCount;
		// Difficulty selection 3 uses one soldier; otherwise the count comes from
		// soldierCountInLevel, indexed by nextLevel - 1.
		if(MenuProperties.lastDifficultSelection==3)
			totalSoldierCount = 1;
		else
			totalSoldierCount = SoldiersGlobalData.soldierCountInLevel[MenuProperties.nextLevel - 1];

		// IDs for recruits start one past the recruited count; with 5 already recruited, the new
		// ones get ids 6 and 7 and name pool indices 5 and 6.
		int newSoldierCount = SoldierStorage.GetRectruitedSoldierCount() + 1;
		
		SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[totalSoldierCount];
		
		if(totalSoldierCount<=aliveSoldierCount) {
			for(id=0; id<totalSoldierCount; id++) {
				SoldierStorage.activeSoldiers[id] = SoldierStorage.GetLivingSoldier();
			}
		}
		else {		
			// i is declared outside the loop so the recruit loop carries on at the first slot
			// after the living soldiers.
			int i;
			for(i=0; i<aliveSoldierCount; ++i) {
				SoldierStorage.activeSoldiers[i] = SoldierStorage.GetLivingSoldier();
			}
			for(int j=0; j<totalSoldierCount-aliveSoldierCount; ++j) {
				SoldierStorage.SoldierData soldierData = new SoldierStorage.SoldierData();
				soldierData.xp = SoldierStorage.GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel());
				soldierData.name = NamePool.getName(newSoldierCount-1);
				soldierData.id = newSoldierCount;
				// Wraps faces into 1 to faceIdMax; with faceIdMax 10, id 12 gives (11 % 10) + 1 =
				// 2.
				soldierData.faceId = (newSoldierCount-1) % GameSettings.faceIdMax + 1;
				newSoldierCount++;

				SoldierStorage.SetDataValuesRelatedToRank(ref soldierData);
				SoldierStorage.activeSoldiers[i] = soldierData;
				i++;
			}
		}
		
		LevelStatics.ResetLevelStatics();
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so GetChild(i) stays valid while looping. The
	/// rank's material, made for this object when renderer.material is read, is destroyed on its
	/// own because destroying the GameObject does not free it.
	/// </summary>
	void ClearSoldierSlot(Transform parent) {
		int childCount = parent.GetChildCount();
		for(int i=0; i < childCount; ++i) {
			if(parent.GetChild(i).name != "BlobShadow") {
				Transform rank = parent.FindChild("Rank(Clone)");
				if (rank != null && rank.renderer != null && rank.renderer.material != null) {
					Destroy(rank.renderer.material);
				}
				Destroy(parent.GetChild(i).gameObject);
			}
		}
	}
	
	void DeleteCurrent3DSoldiers() {
		ClearSoldierSlot(soldiersParent1);
		ClearSoldierSlot(soldiersParent2);
		ClearSoldierSlot(soldiersParent3);
		ClearSoldierSlot(soldiersParent4);
	}
	
	/// <summary>
	/// The old models are only removed at frame end, so old and new models exist together for the
	/// rest of this frame.
	/// </summary>
	public void Update3DSoldiers() {
		DeleteCurrent3DSoldiers();
		Create3DSoldiers();
		RepositionSoldiers();
	}

	void HideShadow(Transform parent) {
		parent.GetChild(0).renderer.enabled = false;
	}

	public void Create3DSoldiers() {
		// The idle script is reset before any model is added, and SetRandomIdles runs after all
		// models are added.
		if(randomIdleAnimation!=null) {
			randomIdleAnimationScript = randomIdleAnimation.transform.GetComponent<RandomIdleAnimation>();
			randomIdleAnimationScript.ResetRandomIdles();
		}
		
		int counter = 0;
		
		HideShadow(soldiersParent1);
		HideShadow(soldiersParent2);
		HideShadow(soldiersParent3);
		HideShadow(soldiersParent4);

		var soldierDatas = SoldierStorage.activeSoldiers;
		
		int totalCount = SoldierStorage.GetTotalSoldierCount();
		for(int i=0; i<soldierDatas.Length; ++i) {
			if(!soldierDatas[i].isDead) {
				// The slot is chosen by array index. An entry that is dead leaves its slot empty
				// with the shadow hidden, and any entry past index 3 goes to the slot assigned
				// last.
				switch (i) {
				case 0:
					soldiersParent = soldiersParent1;
					break;
				case 1:
					soldiersParent = soldiersParent2;
					break;
				case 2:
					soldiersParent = soldiersParent3;
					break;
				case 3:
					soldiersParent = soldiersParent4;
					break;
				}

				soldiersParent.GetChild(0).renderer.enabled = true;
				Transform mySoldier = (Transform) Instantiate(levelStartSoldier, soldiersParent.position, Quaternion.identity);
				mySoldier.transform.parent = soldiersParent;				
				mySoldier.transform.RotateAroundLocal(new Vector3(0, 1, -0.06F), Mathf.PI);
				mySoldier.transform.localScale = soldierScale;
				
				Material[] thisSoldiersMats = mySoldier.transform.FindChild("Cylinder002").renderer.materials; //create a new array to hold the materials
				thisSoldiersMats[0] = diffuseMaterials[0];  //set element 0, the soldier, with a new material in your materials directory
				thisSoldiersMats[1] = diffuseMaterials[1];  //set element 1, the dog tag, with a new material
				mySoldier.transform.FindChild("Cylinder002").renderer.materials = thisSoldiersMats; //apply array modifications to soldier
				
				// The face texture is loaded by faceId, so faceId 3 loads
				// SoldierFace/soldier_face3. The helmet gets the same body material as element 0.
				mySoldier.transform.FindChild("Cylinder002").renderer.materials[1].mainTexture = (Texture2D)Resources.Load("SoldierFace/soldier_face" + soldierDatas[i].faceId, typeof(Texture2D));
				mySoldier.transform.FindChild("root_bone/spine_bone/head_bone/Soldier_helmet").renderer.material = thisSoldiersMats[0];
				
				
				// The rank badge is placed 5.7 units above the slot, with its texture chosen from
				// the rank for the soldier's XP.
				Transform rank3D = (Transform) Instantiate(rank, soldiersParent.position + new Vector3(0, 5.7F, 0), rank.rotation);
				rank3D.renderer.material.SetTexture("_MainTex", RankTextureFetcher.GetTexture(SoldierStorage.GetRank(soldierDatas[i].xp), false));
				
				rank3D.parent = soldiersParent;
				// Shifts the badge left by the label width divided by 13.3, then sets local z to 0
				// within the slot.
				rank3D.Translate(-rank3D.GetComponentInChildren<SpriteText>().GetWidth(rank3D.GetComponentInChildren<SpriteText>().Text) / 13.3F, 0, 0);
				rank3D.localPosition = new Vector3(rank3D.localPosition.x, rank3D.localPosition.y, 0);
				
				// The name shows only outside single missions and the tutorial; otherwise the
				// label is set to a single space.
				if(!MenuProperties.isSingleMission && !MenuProperties.isNextMissionTutorial) {
					SpriteText text = rank3D.GetComponentInChildren<SpriteText>();
					text.Text = soldierDatas[i].name;	
					
					// For the Korean, Japanese and both Chinese language files, the label is moved
					// in local z by characterSize / 2.65.
					if (LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.koreanFile || LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.japaneseFile
						|| LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseFile || LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseTraditionalFile) {
						Vector3 pos = text.transform.localPosition;
						pos.z += text.characterSize / 2.65F;
						text.transform.localPosition = pos;
					}
					
				} else {
					rank3D.GetComponentInChildren<SpriteText>().Text = " ";
				}
			
				foreach (AnimationState state in mySoldier.transform.animation) {
					state.speed = Random.Range(0.4F, 1F);
				}
				
				if(randomIdleAnimationScript!=null)
					randomIdleAnimationScript.AddSoldier(mySoldier);
			}
		}
		
		// All specialists share slot 4, each spawned at the same slot position.
		soldiersParent = soldiersParent4;
		
		// The same level numbers that disable the specialist button in Show2DObjects skip the
		// specialists here; difficulty 3 is not checked in this method.
		if(MenuProperties.nextLevel!=4 && MenuProperties.nextLevel!=12 && MenuProperties.nextLevel!=29)
		{
			// Each type is spawned once if its count is above zero, however many are owned.
			int deltaCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce);
			if (deltaCount>0) {
				Transform mySoldier = CreateSpecialist(deltaForce, soldiersParent, totalCount, 1.2F, ref counter);
				
				Material[] thisSoldiersMats = mySoldier.transform.FindChild("Cylinder002").renderer.materials; //create a new array to hold the materials
				thisSoldiersMats[0] = diffuseMaterials[2];  //set element 0, the soldier, with a new material in your materials directory			
				mySoldier.transform.FindChild("Cylinder002").renderer.materials = thisSoldiersMats; //apply array modifications to soldier				
			}
			
			int machineGunnerCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner);		
		
			if (machineGunnerCount>0) {
				Transform mySoldier = CreateSpecialist(machineGunner, soldiersParent, totalCount, 1, ref counter);
				
				Material[] thisSoldiersMats = mySoldier.transform.FindChild("Cylinder002").renderer.materials; //create a new array to hold the materials
				thisSoldiersMats[0] = diffuseMaterials[8];  //set element 0, the soldier, with a new material in your materials directory	
				mySoldier.transform.FindChild("Cylinder002").renderer.materials = thisSoldiersMats; //apply array modifications to soldier		

				thisSoldiersMats = mySoldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box001").renderer.materials;
				thisSoldiersMats[0] = diffuseMaterials[7];
				mySoldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box001").renderer.materials = thisSoldiersMats;
			}
			
			int gatlingGunnerCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.gatlingGunner);
			
			if (gatlingGunnerCount>0) {
				Transform mySoldier = CreateSpecialist(gatlingGunner, soldiersParent, totalCount, 1, ref counter);
				
				// After parenting, the gatling gunner gets a fixed local height and its x rotation
				// is zeroed.
				Vector3 pos = mySoldier.localPosition;
				Vector3 rot = mySoldier.localRotation.eulerAngles;
				pos.y = 0.2223251F;
				rot.x = 0;
				mySoldier.localRotation = Quaternion.Euler(rot);
				mySoldier.localPosition = pos;			
			
				Material[] thisSoldiersMats = mySoldier.transform.FindChild("Cylinder002").renderer.materials; //create a new array to hold the materials
				thisSoldiersMats[0] = diffuseMaterials[10];  //set element 0, the soldier, with a new material in your materials directory	
				mySoldier.transform.FindChild("Cylinder002").renderer.materials = thisSoldiersMats; //apply array modifications to soldier		

				thisSoldiersMats = mySoldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/gatling_gun").renderer.materials;
				thisSoldiersMats[0] = diffuseMaterials[9];
				mySoldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/gatling_gun").renderer.materials = thisSoldiersMats;
			}
			
			int medicCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic);
			if (medicCount>0) {
				Transform mySoldier = CreateSpecialist(medic, soldiersParent, totalCount, 1, ref counter);
	
				Material[] thisSoldiersMats = mySoldier.transform.FindChild("Cylinder002").renderer.materials; //create a new array to hold the materials
				thisSoldiersMats[0] = diffuseMaterials[3];  //set element 0, the soldier, with a new material in your materials directory			
				mySoldier.transform.FindChild("Cylinder002").renderer.materials = thisSoldiersMats; //apply array modifications to soldier
			}
			
			int paratrooperCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne);
			if (paratrooperCount>0) {
				Transform mySoldier = CreateSpecialist(airborne, soldiersParent, totalCount, 1, ref counter);
			
				Material[] thisSoldiersMats = mySoldier.transform.FindChild("Cylinder002").renderer.materials; //create a new array to hold the materials
				thisSoldiersMats[0] = diffuseMaterials[4];  //set element 0, the soldier, with a new material in your materials directory			
				mySoldier.transform.FindChild("Cylinder002").renderer.materials = thisSoldiersMats; //apply array modifications to soldier
				
			}
			
			int grenadierCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier);
			if(grenadierCount>0) {
				Transform mySoldier = CreateSpecialist(grenadier, soldiersParent, totalCount, 1, ref counter);
				
				Material[] thisSoldiersMats = mySoldier.transform.FindChild("Cylinder002").renderer.materials; //create a new array to hold the materials
				// The grenadier uses the standard body and dog tag materials 0 and 1.
				thisSoldiersMats[0] = diffuseMaterials[0];  //set element 0, the soldier, with a new material in your materials directory
				thisSoldiersMats[1] = diffuseMaterials[1];  //set element 1, the dog tag, with a new material
				mySoldier.transform.FindChild("Cylinder002").renderer.materials = thisSoldiersMats; //apply array modifications to soldier
			}
			
			int flamerCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.flamer);
			if (flamerCount>0) {
				Transform mySoldier = CreateSpecialist(flamer, soldiersParent, totalCount, 1, ref counter);
			
				Material[] thisSoldiersMats = mySoldier.transform.FindChild("Cylinder002").renderer.materials; //create a new array to hold the materials
				thisSoldiersMats[0] = diffuseMaterials[5];  //set element 0, the soldier, with a new material in your materials directory			
				mySoldier.transform.FindChild("Cylinder002").renderer.materials = thisSoldiersMats; //apply array modifications to soldier
				
				// Box003 gets the flamer's whole body material array.
				mySoldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box003").renderer.materials = thisSoldiersMats;
			}
		}

		if(randomIdleAnimationScript!=null) {
			randomIdleAnimationScript.SetRandomIdles();
		}
		
		soldiersParent = null;	
	}
	
	IEnumerator WaitToMaterialUpdate(float seconds)
	{
		yield return new WaitForSeconds(seconds);
	}
	
	/// <summary>
	/// Scans item indices 0 to 255, so isItemNew needs at least 256 entries. Any new item whose
	/// shop category is Specialist sets newSpecialist; this method never clears it.
	/// </summary>
	void UpdateNewItems()
	{
		for(int i=0; i<256; i++)
		{
			
			if(MenuProperties.isItemNew[i])
			{
				ItemBase.ItemName itemName = (ItemBase.ItemName)i;
				
				if(ShopInventory.GetItem(itemName).GetItemCategory() == ItemBase.ItemCategory.Specialist)
					newSpecialist = true;
			}
		}
	}
}
