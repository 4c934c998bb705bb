/*
 * Draws the in-level HUD and its result screens, and turns button presses into scene loads, ad
 * requests and saved preferences. OnGUI runs many times per frame. Each pass it polls the
 * GameManager on this object for the time left, the level time and the level's state. It then
 * draws one of three result panels, or asks once for a banner late in the run. Buttons that
 * restart or advance only record the target scene and set the loading flag. Update does the actual
 * load on its next call, while OnGUI shows the loading box.
 */
using UnityEngine;

[System.Serializable]
public class InGameGUI : MonoBehaviour
{
	public GUISkin quitToMenuSkin;
	public GUISkin levelWindowSkin;
	public GUISkin restartSkin;
	public GUISkin nextLevelSkin;
	public GUISkin timeLeftSkin;
	public GUISkin timeElapsedSkin;
	public GUISkin skinLoadingWindow;
	public GUISkin levelBestTimeSkin;
	public GUISkin settingsSkin;
	public GUISkin changeCameraSkin;
	public GUISkin leadBolt2;
	
	/// <summary>
	/// Set by the restart and next-level buttons and read by Update. The buttons skip setting it
	/// while it is already true, so a second press cannot change the target scene.
	/// </summary>
	private bool loading;
	private float loadingTime;
	private int levelToLoad;
	private bool levelSaved;
	private bool timeSaved;
	/// <summary>
	/// Best time read once in Start, with 999 when none is saved. It is not updated after a new
	/// record is written, so the comparison in OnGUI keeps giving the same answer for the rest of
	/// the scene.
	/// </summary>
	private int levelBestTime;
	private bool settingsActive;
	/// <summary>
	/// Time.time before which another settings-button press is ignored. It debounces the toggle,
	/// which would otherwise flip several times across repeated OnGUI passes.
	/// </summary>
	private float nextSettingsTime;
	
	/// <summary>
	/// These initial values are replaced in Start by the saved setting, or 100 when none is saved.
	/// </summary>
	private float steeringSensitivity				= 0.01f;
	private float prevSteeringSensitivity			= 0.01f;
	
	private float steeringPosX;
	private float steeringPosY;
	private int prevSteeringPosX;
	private int prevSteeringPosY;
	
	private bool rewardsDisplayed;
	private float levelDisplayTime;
	private bool leadBoardSubmitted;
	
	private bool appnextPopup = false;
	private bool appnextCount = false;
	private bool heyzapPopup = false;
	private bool heyzapCount = false;
	private bool airpushPopup = false;
	
	private bool heyzapInit;
	private bool bannerShown;
	
	private int iLastLevel;
	private string leadBoltOutLink = "";
	
	/// <summary>
	/// Reference resolution for every Rect in OnGUI. The GUI matrix scales this 1280x800 space to
	/// the real screen.
	/// </summary>
	private float nativeWidth = 1280;
	private float nativeHeight = 800;
	
	public virtual void Start ()
	{
		// Shared static counter in LevelManager, raised once each time a scene with this component
		// starts.
		LevelManager.levelsPlayed ++;
		
		iLastLevel = PlayerPrefs.GetInt("lastlevel", 4);
		leadBoltOutLink = "";
		loading = false;
		loadingTime = 0;
		
		settingsActive = false;
		nextSettingsTime = 0;
		
		levelSaved = false;
		timeSaved = false;
		rewardsDisplayed = false;
		leadBoardSubmitted = false;
		
		appnextPopup = false;
		appnextCount = false;
		
		airpushPopup = false;
		
		heyzapPopup = false;
		heyzapCount = false;
		
		// The preference key offsets the scene index by 2, while the on-screen level number
		// offsets it by 3. For example, scene 4 reads "levelbesttime2" and is labelled "Level: 1".
		levelBestTime = PlayerPrefs.GetInt("levelbesttime" + (Application.loadedLevel-2), 999);
		steeringSensitivity = PlayerPrefs.GetInt("steeringSensitivity", 100);
		prevSteeringSensitivity = steeringSensitivity;
		steeringPosX = PlayerPrefs.GetInt("steeringPosX", 30);
		steeringPosY = PlayerPrefs.GetInt("steeringPosY", 30);
		
		// The level number banner in OnGUI is shown for the first 3 seconds after Start.
		levelDisplayTime = Time.time + 3;
		
		heyzapInit = false;
		bannerShown = false;
	}
	
	public virtual void Awake ()
	{
	}

	public virtual void OnApplicationPause (bool pauseStatus)
	{
	}
	
	public virtual void Update ()
	{	
		if (loading == true)
		{
			// loadingTime is 0 only until the first call after a button sets the loading flag. The
			// increment stops LoadLevel from being issued again on later frames before the scene
			// switches.
			if (loadingTime == 0)
			{
				Application.LoadLevel(levelToLoad);
				loadingTime += 1;
			}
		}
	}
	
	public virtual void OnGUI ()
	{
		float currWidth = Screen.width;
    	float currHeight = Screen.height;
    	// Scale factors from the reference size to the screen. For example, a 1920x1200 screen
    	// gives x = 1.5 and y = 1.5, so a 350-wide box covers 525 pixels.
    	float x = currWidth / nativeWidth;
    	float y = currHeight / nativeHeight;
    	GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3(x, y, 1)); 
		
		int timeLeft = ((GameManager)GetComponent(typeof(GameManager))).getTimeLeft();
		string timeLeftString = timeLeft.ToString();
		int levelTime = ((GameManager)GetComponent(typeof(GameManager))).getLevelTime();
		// Whole seconds used so far. For example, a level time of 60 with 45 left gives 60 - 45 -
		// 1 = 14.
		int timeElapsed = levelTime - timeLeft - 1;

		bool bFree = ((GameManager)GetComponent(typeof(GameManager))).isFreeDriving();		
		
		if (levelDisplayTime > Time.time && Application.loadedLevelName != "FreeDriving")
		{
			// Scene index minus 3 gives the displayed level number, so scene 4 shows "Level: 1".
			int iLevel = Application.loadedLevel - 3;
			GUI.skin = timeLeftSkin;
			
			// The text is drawn twice: first in dark grey shifted 3 pixels right, then in colour
			// on top, which gives a drop shadow.
			GUI.color = new Color(0.2f, 0.2f, 0.2f);
			GUI.Label (new Rect(nativeWidth/2 - 122, nativeHeight/2 - 40, 250, 80), "Level: " + iLevel);
			GUI.color = new Color(1, 0.2f, 0.2f);
			GUI.Label (new Rect(nativeWidth/2 - 125, nativeHeight/2 - 40, 250, 80), "Level: " + iLevel);
		}		
		
		//If Free driving don't display gui
		if (!bFree)
		{
			// The countdown is drawn with the same shadow technique. The elapsed time sits to its
			// right in red without a shadow.
			GUI.skin = timeLeftSkin;
			
			GUI.color = new Color(0.2f, 0.2f, 0.2f);
			GUI.Label (new Rect(nativeWidth/2 - 41, 10, 90, 80), timeLeftString);
			GUI.color = new Color(0.2f, 0.2f, 1);
			GUI.Label (new Rect(nativeWidth/2 - 45, 10, 90, 80), timeLeftString);
			
			GUI.skin = timeElapsedSkin;
			GUI.color = new Color(1, 0, 0);
			GUI.Label (new Rect(nativeWidth/2 + 48, 25, 70, 80), timeElapsed.ToString());
			
			// The colour is reset to white because GUI.color persists into every later draw in
			// this pass.
			GUI.color = new Color(1, 1, 1);
		}
		
		// The three result states are checked in order: completed, then crashed, then time up.
		// Only the first match draws its panel.
		if (((GameManager)GetComponent(typeof(GameManager))).isLevelCompleted())
		{
			int level = Application.loadedLevel + 1;
			int lastLevel = PlayerPrefs.GetInt("lastlevel", 3);
			// The levelSaved flag limits this preference write to once per scene, even though the
			// branch runs every GUI pass. The stored value is the scene index plus 1, so finishing
			// scene 5 records 6.
			if (level > lastLevel && levelSaved == false)
			{
				PlayerPrefs.SetInt("lastlevel", level);
				PlayerPrefs.Save();
				levelSaved = true;
			}
			
			// This one-shot flag is shared by all three result panels, so at most one interstitial
			// request is sent per scene. Scene indices up to 5 (level numbers below 3) send the
			// immediate variant.
			if (heyzapPopup == false)
			{
				GameObject admob = GameObject.Find("AdMob");
				if (admob != null)
				{
					if ((Application.loadedLevel - 3) < 3)
						admob.SendMessage("showInterstitialImmediate");
					else
						admob.SendMessage("showInterstitial");
				}
				
				heyzapPopup = true;
				LevelManager.numTries = 0;
			}
			
			GUI.skin = levelWindowSkin;
			GUI.Box(new Rect(nativeWidth/2 - 175, nativeHeight/2 - 100, 350, 300), "Level Completed!");
			
			// A new record holds only while timeElapsed is below the value read in Start. With no
			// saved time the default of 999 makes almost any finish a record.
			if(timeElapsed < levelBestTime)
			{
				GUI.skin = levelBestTimeSkin;
				GUI.Box(new Rect(nativeWidth/2 - 100, nativeHeight/2 - 70, 200, 36), "");
				GUI.color = new Color(1, 1, 0);
				GUI.Label (new Rect(nativeWidth/2 - 140, nativeHeight/2 - 40, 300, 200), "New Level Best Time: " + timeElapsed);
				GUI.color = new Color(1, 1, 1);
				
				// timeSaved makes the new best time reach PlayerPrefs only once, however many
				// passes draw this panel.
				if (timeSaved == false)
				{
					PlayerPrefs.SetInt("levelbesttime" + (Application.loadedLevel-2), timeElapsed);
					PlayerPrefs.Save();
					timeSaved = true;
				}
			}
			else
			{
				GUI.Label (new Rect(nativeWidth/2 - 110, nativeHeight/2 - 40, 300, 200), "Level Best Time: " + levelBestTime);		
			}
			
			// The tries counter is cleared on every pass while this panel is shown, not only once.
			LevelManager.numTries = 0;
			
			GUI.skin = quitToMenuSkin;
			if (GUI.Button(new Rect(nativeWidth/2 - 130, nativeHeight/2, 80, 80),  ""))
			{
				Application.LoadLevel("LevelMenu");
			}
			
			GUI.skin = restartSkin;
			if (GUI.Button(new Rect(nativeWidth/2 - 40, nativeHeight/2, 80, 80), ""))
			{
				// Restart only queues the current scene index. Update performs the load, and the
				// loading window is drawn at the end of this method.
				if (loading == false)
				{
					loading = true;
					levelToLoad = Application.loadedLevel;
					loadingTime = 0;
				}
			}
			
			// The next-level button appears only when another scene index exists after this one.
			if (Application.loadedLevel < Application.levelCount - 1)
			{
				GUI.skin = nextLevelSkin;
				if (GUI.Button(new Rect(nativeWidth/2 + 50, nativeHeight/2, 80, 80), ""))
				{
					if (loading == false)
					{
						loading = true;
						levelToLoad = Application.loadedLevel + 1;
						loadingTime = 0;
					}
				}
			}
		}
		else if (((GameManager)GetComponent(typeof(GameManager))).isCrashed())
		{
			// Same one-shot interstitial request as in the completed panel, using the same flag.
			if (heyzapPopup == false)
			{
				GameObject admob = GameObject.Find("AdMob");
				if (admob != null)
				{
					if ((Application.loadedLevel - 3) < 3)
						admob.SendMessage("showInterstitialImmediate");
					else
						admob.SendMessage("showInterstitial");
				}
				
				heyzapPopup = true;
				LevelManager.numTries = 0;
			}
			
			//display crashed panel
			GUI.skin = levelWindowSkin;
			GUI.Box(new Rect(nativeWidth/2 - 160, nativeHeight/2 - 100, 350, 300), "Crashed!");
			
			//main menu button
			GUI.skin = quitToMenuSkin;
			if (GUI.Button(new Rect(nativeWidth/2 - 130, nativeHeight/2, 80, 80),  ""))
			{
				Application.LoadLevel("LevelMenu");
			}
			
			//restart button
			GUI.skin = restartSkin;
			if (GUI.Button(new Rect(nativeWidth/2 - 40, nativeHeight/2, 80, 80), ""))
			{
				if (loading == false)
				{
					loading = true;
					levelToLoad = Application.loadedLevel;
					loadingTime = 0;
				}
			}
			
			//display skip level offer button
			if (Application.loadedLevel < iLastLevel+2 && Application.loadedLevel < Application.levelCount - 1)
			{
				
				GUI.skin = levelWindowSkin;
				// This button appears only when the scene index is below the saved last level plus
				// 2 and a next scene exists. For example, with a saved value of 6, scenes up to 7
				// show it. It passes the next scene index with the request.
				if (GUI.Button(new Rect(nativeWidth/2 - 150, nativeHeight/2 + 100, 300, 100), "See an offer\nto skip this level"))
				{
					GameObject admob = GameObject.Find("AdMob");
					if (admob != null)
						admob.SendMessage("showLeadboltInterstitial", Application.loadedLevel + 1);
				}
				
			}
			
			GUI.skin = levelWindowSkin;
			// This button is drawn above the panel and sends its request with an argument of 0.
			if (GUI.Button(new Rect(nativeWidth/2 - 200, nativeHeight/2 - 200, 400, 100), "Bored?\nWatch an awesome video!"))
			{
				GameObject admob = GameObject.Find("AdMob");
				if (admob != null)
					admob.SendMessage("showLeadboltVideo", 0);
			}
			
		}
		else if (((GameManager)GetComponent(typeof(GameManager))).getTimeLeft() <= 0)
		{
			// The time-up panel repeats the crash panel's logic. Its skip button is 10 pixels
			// higher and shorter.
			if (heyzapPopup == false)
			{
				GameObject admob = GameObject.Find("AdMob");
				if (admob != null)
				{
					if ((Application.loadedLevel - 3) < 3)
						admob.SendMessage("showInterstitialImmediate");
					else
						admob.SendMessage("showInterstitial");
				}
				
				heyzapPopup = true;
				LevelManager.numTries = 0;
			}
			
			//display time is up panel
			GUI.skin = levelWindowSkin;
			GUI.Box(new Rect(nativeWidth/2 - 160, nativeHeight/2 - 100, 350, 300), "Time is up!");
			
			//main menu button
			GUI.skin = quitToMenuSkin;
			if (GUI.Button(new Rect(nativeWidth/2 - 130, nativeHeight/2, 80, 80),  ""))
			{
				Application.LoadLevel("LevelMenu");
			}
			
			//restart button
			GUI.skin = restartSkin;
			if (GUI.Button(new Rect(nativeWidth/2 - 40, nativeHeight/2, 80, 80), ""))
			{
				if (loading == false)
				{
					loading = true;
					levelToLoad = Application.loadedLevel;
					loadingTime = 0;
				}
			}
			
			//display skip level offer button
			if (Application.loadedLevel < iLastLevel+2 && Application.loadedLevel < Application.levelCount - 1)
			{
				GUI.skin = levelWindowSkin;
				if (GUI.Button(new Rect(nativeWidth/2 - 150, nativeHeight/2 + 90, 300, 90), "See an offer\nto skip this level"))
				{
					GameObject admob = GameObject.Find("AdMob");
					if (admob != null)
						admob.SendMessage("showLeadboltInterstitial", Application.loadedLevel + 1);
				}
			}
			
			GUI.skin = levelWindowSkin;
			if (GUI.Button(new Rect(nativeWidth/2 - 200, nativeHeight/2 - 200, 400, 100), "Bored?\nWatch an awesome video!"))
			{
				GameObject admob = GameObject.Find("AdMob");
				if (admob != null)
					admob.SendMessage("showLeadboltVideo", 0);
			}
		}
		else if (((GameManager)GetComponent(typeof(GameManager))).getTimeLeft() <= 45 && bannerShown == false)
		{		
			// This runs only when no result panel applies and 45 seconds or fewer remain.
			// bannerShown limits the banner request to once per scene.
			GameObject admob = GameObject.Find("AdMob");
			if (admob != null)
			{
				admob.SendMessage("showBanner");
			}
					
			bannerShown = true;
		}
		
		// The width tests compare against the fixed reference width of 1280, so both fail and the
		// buttons keep scale 1.
		float adjustScale = 1;
		if (nativeWidth <= 480)
			adjustScale = 0.6f;
		else if (nativeWidth <= 600)
			adjustScale = 0.8f;
		
		
		GUI.skin = quitToMenuSkin;
		GUI.color = new Color(1, 1, 1, 0.6f);
		if (GUI.Button(new Rect(10, 10, 50 * adjustScale, 50 * adjustScale),  ""))
		{
			Application.LoadLevel("LevelMenu");
		}
		
		// Escape is polled inside OnGUI, so it is checked on each GUI pass. It leaves for the menu
		// at once, skipping the loading flag.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("LevelMenu");
		}
		
		GUI.skin = changeCameraSkin;
		GUI.color = new Color(1, 1, 1, 1);
		if (GUI.Button(new Rect(nativeWidth - (140 * adjustScale), 10, 60 * adjustScale, 60 * adjustScale), ""))
		{
			// The camera type cycles between 0 and 1: 0 becomes 1, and 1 or higher wraps back to
			// 0.
			int camType = ((GameManager)GetComponent(typeof(GameManager))).getCamType();
			camType ++;
			if (camType > 1)
				camType = 0;
			
			((GameManager)GetComponent(typeof(GameManager))).setCamType(camType);
		}
		
		GUI.skin = settingsSkin;
		GUI.color = new Color(1, 1, 1, 0.6f);
		if (GUI.Button(new Rect(70 * adjustScale, 5, 64 * adjustScale, 64 * adjustScale), ""))
		{
			if (nextSettingsTime < Time.time)
			{
				settingsActive = !settingsActive;
				
				((GameManager)GetComponent(typeof(GameManager))).setSettingsActive(settingsActive);
				// The new settings state goes to the GameManager, the main camera and the object
				// tagged SteeringWheel. Because receivers are optional, a missing handler on the
				// camera or wheel raises no error.
				Camera.main.SendMessage("setSettingsActive", settingsActive, SendMessageOptions.DontRequireReceiver);
				GameObject.FindGameObjectWithTag("SteeringWheel").SendMessage("setSettingsActive", settingsActive, SendMessageOptions.DontRequireReceiver);
				
				nextSettingsTime = Time.time + 0.25f;
			}
		}
		
		if (settingsActive)
		{
			GUI.color = new Color(1, 1, 1, 0.8f);
			GUI.Box (new Rect(nativeWidth/2 - 175, 30, 350, 270), "Settings");
			
			// The slider runs from 1 to 200 and the label shows half of it, clamped to at least 1.
			// For example, 150 shows 75 and 1 shows 1 instead of 0.
			int steeringSensitivityInt = (int) (steeringSensitivity / 2);
			if (steeringSensitivityInt == 0)
				steeringSensitivityInt = 1;
			GUI.Label (new Rect(nativeWidth/2 - 125, 100, 200, 50), "Steering sensitivity(" + steeringSensitivityInt + "):");
			Rect sliderPos = new Rect(nativeWidth/2 - 125, 120, 250, 30);
			steeringSensitivity =  GUI.HorizontalSlider(sliderPos, steeringSensitivity, 1, 200);		
			
			// The comparison with the previous value stops the preference from being saved and the
			// wheel from being notified on every pass. The slider value is truncated when stored,
			// so 57.8 is saved as 57.
			if (prevSteeringSensitivity != steeringSensitivity)
			{
				PlayerPrefs.SetInt("steeringSensitivity", (int) steeringSensitivity);
				PlayerPrefs.Save();
				prevSteeringSensitivity = steeringSensitivity;
				GameObject.FindGameObjectWithTag("SteeringWheel").SendMessage("updateSteeringSensitivity", SendMessageOptions.DontRequireReceiver);
			}
			
			// A null skin switches the Reset and Close buttons to Unity's default skin.
			GUI.skin = null;
			GUI.color = new Color(1, 1, 1, 1);
			if (GUI.Button(new Rect(nativeWidth/2 - 105, 250, 100, 50), "Reset"))
			{
				// Reset restores the same defaults Start uses when nothing is saved: sensitivity
				// 100 and position 30,30. It then tells the wheel to reload both.
				steeringSensitivity = 100;
				PlayerPrefs.SetInt("steeringSensitivity", (int) steeringSensitivity);
				PlayerPrefs.Save();
				prevSteeringSensitivity = steeringSensitivity;				
				GameObject.FindGameObjectWithTag("SteeringWheel").SendMessage("updateSteeringSensitivity", SendMessageOptions.DontRequireReceiver);
				
				steeringPosX = 30;
				steeringPosY = 30;
				
				PlayerPrefs.SetInt("steeringPosX", (int) steeringPosX);
				PlayerPrefs.Save();
				prevSteeringPosX = (int) steeringPosX;
				
				PlayerPrefs.SetInt("steeringPosY", (int) steeringPosY);
				PlayerPrefs.Save();
				prevSteeringPosY = (int) steeringPosY;
					
				GameObject.FindGameObjectWithTag("SteeringWheel").SendMessage("updateSteeringPos", SendMessageOptions.DontRequireReceiver);
			}
			// Close sends the same three notifications as the settings toggle, but without the
			// debounce delay.
			if (GUI.Button(new Rect(nativeWidth/2 + 5, 250, 100, 50), "Close"))
			{
				settingsActive = false;
				((GameManager)GetComponent(typeof(GameManager))).setSettingsActive(settingsActive);
				Camera.main.SendMessage("setSettingsActive", settingsActive, SendMessageOptions.DontRequireReceiver);
				GameObject.FindGameObjectWithTag("SteeringWheel").SendMessage("setSettingsActive", settingsActive, SendMessageOptions.DontRequireReceiver);
			}
				
		}
			
		//display loading window
		if (loading == true)
		{
			// The loading box is drawn last, so it appears above every other control while the
			// queued scene load is pending.
			GUI.skin = skinLoadingWindow;
			GUI.color = new Color(1, 1, 1, 1);
			GUI.Box(new Rect(nativeWidth/2 - 150, nativeHeight/2, 300, 100), "Loading...");
		}
	}
}
