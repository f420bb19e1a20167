/*
 * Spawns supply drop prefabs above a position while air support is enabled. Each public Call
 * method hands one prefab to CallDrop. CallDrop takes either the given zombie-mode position or the
 * position of the object tagged Soldier, raises it by GameSettings.airDropYValue and instantiates
 * the drop. In zombie missions it also passes the index to the drop's Airdrop component.
 * CallCombinationDrop always drops at the soldier and gives the shopping cart to an AirdropItem
 * inside the new drop.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An airsupport drop.
/// </summary>
[AddComponentMenu("Troopers/Misc/Airsupport")]
public class Airsupport : MonoBehaviour
{
	public GameObject AirsupportBazooka;
	public GameObject AirsupportGrenade;
	public GameObject AirsupportMedpack;
	public GameObject airsupportAirStrike;
	public GameObject airsupportSpeedBoost;
	public GameObject combinationDrop;
	
	/// <summary>
	/// Shared by CallDrop and CallCombinationDrop, and overwritten on every call before it is read.
	/// </summary>
	private Vector3 dropPosition;
	private bool airsupportEnabled = true;
	private Quaternion tempRotation;
	
	void Start ()
	{	
		tempRotation = Quaternion.LookRotation(Vector3.zero);
	}
	
	//Call an airsupport drop
	private void CallDrop(GameObject dropType, bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		// While disabled, requests are discarded, not deferred.
		if(!airsupportEnabled) return;
		
		if(!isZombieAirDrop)
		{
			FindDropPosition();
		}
		else
		{
			dropPosition = zombieAirDropPosition;
		}
		
		Vector3 position = dropPosition;
		position.y += GameSettings.airDropYValue;
		
		GameObject instance = (GameObject)Instantiate(dropType, position, tempRotation);
        // This reads the global mission flag, not isZombieAirDrop, so in zombie missions every
        // prefab dropped this way needs an Airdrop component.
        if (MenuProperties.nextMissionIsZombie )
        {
            instance.transform.GetComponent<Airdrop>().SetZombieAirDropIndex(zombieAirDropIndex);
        }
	}

    public void CallBazookaDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		CallDrop(AirsupportBazooka, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
	}

    public void CallGranadeDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		CallDrop(AirsupportGrenade, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
	}

    public void CallMedpackDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		CallDrop(AirsupportMedpack, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
	}

    public void CallAirStrikeDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		CallDrop(airsupportAirStrike, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
	}

    public void CallSpeedBoostDrop(bool isZombieAirDrop, Vector3 zombieAirDropPosition, int zombieAirDropIndex)
	{
		CallDrop(airsupportSpeedBoost, isZombieAirDrop, zombieAirDropPosition, zombieAirDropIndex);
	}

   /// <summary>
	/// Calls the combination drop.
	/// </summary>
	/// <param name="shoppingCart">Shopping cart.</param>
	public void CallCombinationDrop(Dictionary<ItemBase.ItemName, int> shoppingCart)
	{
		if(!airsupportEnabled) return;
		
		FindDropPosition();
		
		Vector3 position = dropPosition;
		position.y += GameSettings.airDropYValue;
		
		GameObject instance = Instantiate(combinationDrop, position, tempRotation) as GameObject;
		// The cart is passed on only if the combination prefab has an AirdropItem on itself or a
		// child.
		AirdropItem combinationDropScript = instance.GetComponentInChildren<AirdropItem>();
		if(combinationDropScript != null) combinationDropScript.SetShoppingCart(shoppingCart);
	}
	
	//Find target position for airsupport
	private void FindDropPosition()
	{
		// Needs an object tagged Soldier in the scene. If several exist, the one
		// FindGameObjectWithTag returns is used.
		GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
		dropPosition = soldier.transform.position;
	}

	public void DisableAirsupport()
	{
		airsupportEnabled = false;
	}

	public void EnableAirsupport()
	{
		airsupportEnabled = true;
	}

    public bool IsAirsupportAvailable()
    {
        return airsupportEnabled;
    }
	
}
