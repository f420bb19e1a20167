/*
 * Draws a confirmation screen with two localized texts, looked up once in Start, and four buttons.
 * Every button leaves through MenuProperties.popMenu, which loads the scene name last pushed onto
 * the menu stack.
 */
using UnityEngine;

public class MenuReset : MonoBehaviour 
{
	private string question;
	private string warning;
	
	void Start () 
	{
		question = TextManager.GetText( "RESET_QUESTION" );
		warning = TextManager.GetText( "RESET_WARNING" );
	}
	
	void Update () 
	{
	 
	}
	
	void OnGUI()
	{
		// Positions are fractions of the screen size, so on a 1280x720 screen this label starts at
		// (320, 216) and is 640 by 36 pixels.
		GUI.Label( new Rect( Screen.width * 0.25f, 0.3f * Screen.height, 0.5f * Screen.width, 0.05f * Screen.height ), question );
		
		GUI.Label( new Rect( Screen.width * 0.25f, 0.35f * Screen.height, 0.7f * Screen.width, 0.05f * Screen.height ), warning );
		
		if(GUI.Button( new Rect( Screen.width * 0.27f, Screen.height * 0.45f, 0.1f * Screen.width, 0.1f * Screen.height ), "Yes" ))
		{
			SaveSystem.Reset();
			SaveSystem.ResetSoldiers();
			MenuProperties.popMenu();
		}
        
		if(GUI.Button( new Rect( Screen.width * 0.27f, Screen.height * 0.7f, 0.15f * Screen.width, 0.1f * Screen.height ), "Unlock 10" ))
		{
			SaveSystem.Reset();
			SaveSystem.ResetSoldiers();
			// Progress is written after both reset calls and before both save calls. The loop
			// gives levels 0 to 9 two stars each; "Unlock 20" does the same with 21 and levels 0
			// to 19.
			MenuProperties.nextLevel = 11;
			MenuProperties.campaignProgress = 11;
			for(int i=0; i<10; i++)
			{
				MenuProperties.levelStars[ i ] = 2;
			}
			CommandPoints.AddCommandPoints( 100000 );
			DogTags.AddDogTags( 5 );
			SaveSystem.Save();
			SaveSystem.SaveSoldiers();
			MenuProperties.popMenu();
		}
		
		if(GUI.Button( new Rect( Screen.width * 0.47f, Screen.height * 0.7f, 0.15f * Screen.width, 0.1f * Screen.height ), "Unlock 20" ))
		{
			SaveSystem.Reset();
			SaveSystem.ResetSoldiers();
			MenuProperties.nextLevel = 21;
			MenuProperties.campaignProgress = 21;
			for(int i=0; i<20; i++)
			{
				MenuProperties.levelStars[ i ] = 2;
			}
			CommandPoints.AddCommandPoints(100000);
			DogTags.AddDogTags( 5 );
			SaveSystem.Save();
			SaveSystem.SaveSoldiers();
			MenuProperties.popMenu();
		}

		if(GUI.Button( new Rect( Screen.width - 0.2f * Screen.width, Screen.height - 0.2f * Screen.height, 0.1f * Screen.width, 0.1f * Screen.height ), "Back" ))
		{
			MenuProperties.popMenu();
		}
	}
}
