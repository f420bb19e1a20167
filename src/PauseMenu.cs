/*
 * Holds the in-game pause menu's state and the purchases offered from it. Handles to the
 * Paratroopers and Airsupport components on the object tagged Features are fetched once an object
 * tagged Settings exists. ShowPauseMenu does nothing until the first Update has run. Showing the
 * menu pauses the game and refreshes the usable flags. Each Buy method goes through
 * UseCommandPoints.buyItem, and only a true result calls the drop and the flyby sound.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	private bool isPauseMenuShowing = false;
    
	public bool paratroopersUsable = false;
	public bool medievacUsable = false;
	public bool airsupportUsable = false;

	private Paratroopers paraHandle;
	private Airsupport airsHandle;
	
	private LevelEndCheck levelEndCheck;
	
	// Option Variables
	private GameObject settings;
	
	// Optimization
	private bool isStarted = false;
	
	public AudioClip planeFlybyAudio = null;
	public float planeFlybyVolume = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		//>> Optimization
		settings = GameObject.FindGameObjectWithTag("Settings");
		if(settings != null)
		{
			StartThis();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// isStarted becomes true on the first Update whether or not Settings is found, so this
		// lookup runs only once. If Start already found Settings, the handles are fetched a second
		// time.
		if(!isStarted)
		{
			isStarted = true;
			settings = GameObject.FindGameObjectWithTag("Settings");
			if(settings != null)
			{
				StartThis();
			}
		}
	}
	
	void StartThis()
	{
		FetchHandles();
	}
	
	void FetchHandles()
	{
		GameObject go = GameObject.FindGameObjectWithTag("Features");
		if(go != null)
		{
			paraHandle = go.GetComponent<Paratroopers>();
			airsHandle = go.GetComponent<Airsupport>();
		}
	}
	
	/// <summary>
	/// Paratroopers are usable only while a level is on and the soldier count is at least 1 and
	/// below the maximum. For example, with a maximum of 4, counts 1 to 3 qualify and 0 or 4 do
	/// not.
	/// </summary>
	public void CheckActivatedButtons()
	{
		// Did we unlock paratroops?
		if (LevelStatics.isLevelGameOn && paraHandle.GetSoldierCount() > 0 && paraHandle.GetSoldierCount() < paraHandle.GetMaxSoldierCount())
		{
			// We want to use paratroops...
			paratroopersUsable = true;
		}
		else
		{
			paratroopersUsable = false;
		}
		
		// Did we unlock airsupport?
		if (LevelStatics.isLevelGameOn && airsHandle.IsAirsupportAvailable())
		{
			// We want to use airsupport!
			airsupportUsable = true;
		}
		else
		{
			airsupportUsable = false;
		}
	}
	
    public void ShowPauseMenu()
    {
        if(isStarted)
		{
			// Pause the game and show the menu
	        PauseGame.Pause();
			
			// Check if airsupport and paratroops are available
			CheckActivatedButtons();
			
			isPauseMenuShowing = true;
		}
    }
	
	public void HidePauseMenu()
	{
		isPauseMenuShowing = false;
		GameObject.FindGameObjectWithTag("Features").GetComponent<SoldierMove>().DoNotTakeNextTouch();
	}
	
	public bool IsMenuShowing()
	{
		return isPauseMenuShowing;
	}
    
	public void PlayPlaneFlyby()
	{
		if(GameSettings.audioEffectVolume > 0.0f)
		{
			// The clip plays at the world origin, and its volume is scaled by the effect volume,
			// so 1.0 times 0.5 gives 0.5. At zero effect volume, no clip is started.
			AudioSource.PlayClipAtPoint(planeFlybyAudio, Vector3.zero, planeFlybyVolume * GameSettings.audioEffectVolume);
		}
	}
	
    // Order Paratrooper gunman...
    public void BuyParatrooper()
    {
		// Each drop purchase needs an object tagged Soldier; without one, buyItem is never called.
		GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
		if(soldier != null)
		{
	        if(UseCommandPoints.buyItem(ItemBase.ItemName.Paratrooper, true))
	        {
	            paraHandle.CallParatrooper(1);
	            PlayPlaneFlyby();
	        }	
		}
    }
    
    // Order medievac
    public void BuyMedipack()
    {
		GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
		if(soldier != null)
		{
			if(UseCommandPoints.buyItem(ItemBase.ItemName.Medipack, true))
	        {
	            airsHandle.CallMedpackDrop(false, Vector3.zero, 0);
	            PlayPlaneFlyby();
	        }
		}
    }
    
    public void BuyIntelpack()
    {
        // Unlike the drop purchases, the intel pack needs no Soldier object and plays no flyby
        // sound.
        if(UseCommandPoints.buyItem(ItemBase.ItemName.Intelpack, true))
        {
            GameObject.FindGameObjectWithTag("Features").transform.GetComponent<Map>().SetShowAllEnemies();
        }
    }
    
    // Order grenades...
    public void BuyGrenades()
    {
		GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
		if(soldier != null)
		{
	        if(UseCommandPoints.buyItem(ItemBase.ItemName.Grenade, true))
	        {
	            airsHandle.CallGranadeDrop(false, Vector3.zero, 0);
	            PlayPlaneFlyby();
	        }
		}
    }
    
    // Order bazooka
    public void BuyBazooka()
    {
		GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
		if(soldier != null)
		{
	        if(UseCommandPoints.buyItem(ItemBase.ItemName.Bazooka, true))
	        {
	            // Found on Airsupport.cs
	            airsHandle.CallBazookaDrop(false, Vector3.zero, 0);
	            PlayPlaneFlyby();
	        }
		}
    }
    
    // Order air strike
    public void BuyAirStrike()
    {
		GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
		if(soldier != null)
		{
	        if(UseCommandPoints.buyItem(ItemBase.ItemName.AirStrike, true))
	        {
	            // Found on Airsupport.cs
	            airsHandle.CallAirStrikeDrop(false, Vector3.zero, 0);
	            PlayPlaneFlyby();
	        }
		}
    }
    
    public void AbandonMission()
    {
        // Unpause then load Debrief (transition) menu
        // Do not award any achievments, any bonuses, and any medals.
        
        PauseGame.Unpause();
        Application.LoadLevel("Debrief");
    }
}
