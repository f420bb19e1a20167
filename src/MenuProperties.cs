using System.Collections;
using UnityEngine;

// Holds persistant player data
public static class MenuProperties
{
	// Dealing with gamepad or mouse input?
	public delegate void OnCheck();
	public static event OnCheck onCheck;
	
	private static bool m_isUsingGamepad = true;
	/// <summary>
	/// onCheck fires only when the value actually changes, so setting the same mode again raises no
	/// event.
	/// </summary>
	public static bool isUsingGamepad
	{
		get
		{
			return m_isUsingGamepad;
		}
		set
		{
			if(value != m_isUsingGamepad)
			{
				m_isUsingGamepad = value;
				if( null != onCheck )
				{
					onCheck();
				}
			}
		}
	}
	
	// How many levels are added to the game?
	// (So that you don't have to save 32 levels to player prefs)
    public static readonly int MAXLEVELCOUNT = 32;
	
	/// <summary>
	/// nextLevel and campaignProgress are set as a pair by the debug unlock, for example 11 after
	/// unlocking 10 levels.
	/// </summary>
	public static int nextLevel = 0;
	
	// Can we choose the levels in menu?
	public static bool levelSelector = false;

    public static int replayCounter = 0;
    public static int campaignProgress = 0;
    public static bool isSingleMission = false;

    // Save stars earned in campaign mode
    public static int[] levelStars = new int[MAXLEVELCOUNT];

    // Save if first time bonus(100CP) is collected
    public static bool[] isFirstTimeBonusCollected = new bool[MAXLEVELCOUNT];
    
    // This is our menu stack for navigating back through menus
    public static Stack menuStack = new Stack();
	
    // Has main menu ever been loaded?
	public static bool mainMenuLoaded = false;
	
    // Chapter that player selected to play
	public static int selectedChapter = 0;
    // Which briefing
	public static int briefingState = 0;
	
	public static bool isTutorialAccomplished = false;
	
    // Intro voice over and image
    public static bool[] isChapterIntroShown = new bool[4];
	
    // Ending voice over and image
    public static bool isOutroShown = false;
	
    // If one of missions in a chapter fail, go back to first mission
    public static bool didLastMissionFail = false;
	public static int lastDifficultSelection = 1;
	
    // Rate us...
    public static bool isRatingDone = false;
	
    public static int levelSuccessForRating = 0;
	
    // Variables for transition screen
    public static bool nextMissionIsZombie = false;
    public static long lastFreeMoneyTime = 0;
    public static int freeMoneyCounter = 0;
    public static bool freeMoneyOnlineShown = false;
	
	public static bool isNextMissionTutorial = false;
	
	public static string nextLevelStr = string.Empty;
	
	public static bool isFirstCPAndMedalReceived = false;
	
    // Is the player coming to Soldier Menu for the first time? (For Normandy Tutorial)
    public static bool isFirstTimeDifficultySelection = false;
	
    // Is the player coming to PostMission(GameShopButton) for the first time? (For Normandy Tutorial)
    public static bool isFirstTimeBeforeGameShopPurchased = false;
	
	// Is the player coming to share sheet menu, for the first time?
	public static bool isFirstShareSheetFacebookPostDone = false;
	public static bool isFirstShareSheetTwitterPostDone = false;
	
	// 0 -> Player can open any chapters
    // 1 -> opening new chapters
    // 2 -> normal mode
    public static int chapterChange = 0;
	public static bool isHQButtonPressedAfterBlink = false;
	
    /// <summary>
    /// One slot larger than MAXLEVELCOUNT, but load and reset only touch the first MAXLEVELCOUNT
    /// entries.
    /// </summary>
    public static bool[] isUnlockAnimationShow = new bool[MAXLEVELCOUNT + 1];
	
	/// <summary>
	/// isItemNew is indexed by item id and holds up to 256 entries.
	/// </summary>
	public static bool[] isItemNew = new bool[256];
    public static void SetNewItems()
    {
    }

	
    /* Store menu names in a stack to navigate through the menu */
    public static void pushMenu()
    {
        // Pushes the loaded scene's name so popMenu can return to it. Popping an empty stack
        // throws InvalidOperationException.
        menuStack.Push(Application.loadedLevelName);
    }
    
	public static void pushMenu(string menuName)
	{
		menuStack.Push( menuName );
	}
	
    /* Clear the stack if any menu position stored in it */
    public static void clearStack()
    {
        menuStack.Clear();
    }
    
    /* Pop a level name and send it to the level loader */
    public static void popMenu(float z)
    {
        // Needs an object tagged "LevelLoader" that has a LevelLoad component.
        GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load((string)menuStack.Pop(),z);
    }
	
    public static void popMenu()
    {
        Application.LoadLevel( (string)menuStack.Pop() );
    }
    
	public static void ResetLevelStars()
	{
		for(int i = 0; i < MAXLEVELCOUNT; i++)
		{
			levelStars[i] = 0;
		}
	}
	
	public static int[] SaveLevelStars()
	{
		return levelStars;
	}
	
	public static void LoadLevelStars( int[] newLevelStars )
	{
		if(levelStars.Length == newLevelStars.Length)
		{
			// On equal length the caller's array is kept as is, so later star changes write
			// straight into it.
			levelStars = newLevelStars;
		}
		else if(levelStars.Length < newLevelStars.Length)
		{
			// A longer saved array is cut down to the current size, and a shorter one fills only
			// its leading entries. The rest keep their old values.
			for(int i = 0; i < levelStars.Length; i++)
			{
				levelStars[i] = newLevelStars[ i ];
			}
		}
		else
		{
			for(int i = 0; i < newLevelStars.Length; i++)
			{
				levelStars[i] = newLevelStars[ i ];
			}
		}
	}
	
	// Take player's number of stars earned in a mission and compare it with previous value
	// Save the higher one
    public static void SetLevelStars(int levelNumber, int stars)
    {
		// Stars 0 to 3 only ever go up. 4 and 5 are separate markers, and holding both becomes 6:
		// a 4 on a 5 gives 6, and a 5 on a 4 gives 6.
		if(stars <= 3) // Normal star count
		{
			if(levelNumber < levelStars.Length && levelStars[ levelNumber ] < stars)
			{
				levelStars[ levelNumber ] = stars;	
			}
		}
		else if(stars == 4) // Last star...
		{
			// The 4 and 5 branches skip the bounds check, so a levelNumber out of range throws
			// here.
			if(levelStars[ levelNumber ] < 5)
			{
				levelStars[ levelNumber ] = stars;	
			}
			else if(levelStars[ levelNumber ] == 5)
			{
				levelStars[ levelNumber ] = 6;
			}
		}
		else if(stars == 5) // Gold..
		{
			if(levelStars[ levelNumber ] == 4)
			{
				levelStars[ levelNumber ] = 6;
			}
			else if((levelStars[ levelNumber ] <= 3) || (levelStars[ levelNumber ] == 5))
			{
				levelStars[ levelNumber ] = stars;
			}
		}
    }
    
    /* Returns the level stars from the list */
    public static int GetLevelStars(int levelNumber)
    {
        return levelStars[levelNumber];
    }
	
	public static void ResetFirstTimeBonusCollected()
	{
		for(int i = 0; i < MAXLEVELCOUNT; i++)
		{
			isFirstTimeBonusCollected[i] = false;
		}
	}
	
	// Save 
    public static bool[] SaveFirstTimeBonusCollected()
    {
        return isFirstTimeBonusCollected;
    }
	
	public static void LoadFirstTimeBonusCollected( bool[] newBonusArray )
	{
		if(isFirstTimeBonusCollected.Length == newBonusArray.Length)
		{
			// Same length rule as LoadLevelStars: an equal-length array is used as is, and any
			// other length is copied for as many entries as both share.
			isFirstTimeBonusCollected = newBonusArray;
		}
		else if(isFirstTimeBonusCollected.Length < newBonusArray.Length)
		{
			for(int i = 0; i < isFirstTimeBonusCollected.Length; i++)
			{
				isFirstTimeBonusCollected[i] = newBonusArray[ i ];
			}
		}
		else
		{
			for(int i = 0; i < newBonusArray.Length; i++)
			{
				isFirstTimeBonusCollected[ i ] = newBonusArray[ i ];
			}
		}
	}
    
    /* Save the % bonus(after winning a mission) display list */
    public static bool[] SaveShownUnlockAnimations()
    {
		return isUnlockAnimationShow;
    }
	
    /* Load the % bonus(after winning a mission) display list */
    public static void LoadShownUnlockAnimations(bool[] array)
    {
        // Assumes array holds at least MAXLEVELCOUNT entries; a shorter saved array throws.
        for(int i = 0; i < MAXLEVELCOUNT; i++)
        {
            isUnlockAnimationShow[i] = array[i];
        }
    }
    
	public static void ResetShownUnlockAnimations()
	{
		for(int i = 0; i < MAXLEVELCOUNT; i++)
		{
			isUnlockAnimationShow[ i ] = false;
		}
	}
    
    // Reset the chapter intro voice and pictures
	public static void ResetIsChapterIntroShown()
	{
		for(int i = 0; i < isChapterIntroShown.Length; i++)
		{
			isChapterIntroShown[ i ] = false;
		}
	}
    
	/// <summary>
	/// Chapter change, outro and new-item state are not cleared here.
	/// </summary>
	public static void Reset()
	{
		ResetLevelStars();
		ResetIsChapterIntroShown();
		ResetFirstTimeBonusCollected();
		ResetShownUnlockAnimations();
        
		nextLevel = 0;
        
		campaignProgress = 0;
		
		replayCounter = 0;
		
		isTutorialAccomplished = false;
	
		levelSuccessForRating = 0;
		
		isRatingDone = false;
		
		lastDifficultSelection = 1;
		
		lastFreeMoneyTime = 0;
		freeMoneyCounter = 0;
        
		isHQButtonPressedAfterBlink = false;
	}
}
