/*
 * Runs the racing game's level, clock, settings and camera logic through Example.run command
 * lines, as a player would send them, and checks the printed output, PlayerPrefs and static
 * LevelManager counters. Test parallelization is off because these tests share static state:
 * PlayerPrefs, LevelManager counters, the loaded scene and the redirected Console. The constructor
 * resets that state before each test. play, car and checkpoints are then used together to drive
 * whole scenes.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's jobs, run through the example's scenes and frames as a player types them.
public class GameTests
{
	/// <summary>
	/// Five checkpoint commands complete a level, since four leave it unfinished.
	/// </summary>
	static readonly string[] checkpoints = { "checkpoint", "checkpoint", "checkpoint", "checkpoint", "checkpoint" };
	
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts with empty PlayerPrefs and
	/// the 1280x800 screen that the click coordinates assume.
	/// </summary>
	public GameTests ()
	{
		PlayerPrefs.values.Clear();
		Screen.width = 1280;
		Screen.height = 800;
	}
	
	// Runs the example's commands and returns what the last one printed.
	static string play (params string[] lines)
	{
		// Each command gets a fresh writer, so earlier commands' output is dropped. Callers pass
		// at least one line; with none, output is still null when it is read.
		StringWriter output = null;
		foreach (string line in lines)
		{
			output = new StringWriter();
			Console.SetOut(output);
			Example.run(line);
		}
		return output.ToString();
	}
	
	static GameManager car ()
	{
		// Reads the GameManager component from the object named "Car", which is present once a
		// level scene is loaded.
		return (GameManager) GameObject.Find("Car").GetComponent(typeof(GameManager));
	}
	
	[Fact]
	public void LevelTablesHoldTheirFilledRanges ()
	{
		Assert.Equal("emty", LevelManager.getLevelID(0));
		// Index 50 is filled and index 60 is past the ID table.
		Assert.Equal("1K8", LevelManager.getLevelID(50));
		Assert.Throws<IndexOutOfRangeException>(() => LevelManager.getLevelID(60));
		Assert.Equal("", LevelManager.getLevelString(3));
		// Level strings are offset by three, so index 4 gives level 1 and index 25 gives level 22.
		// Indexes past 25 are null until 50, which is out of range.
		Assert.Equal("Level: 1", LevelManager.getLevelString(4));
		Assert.Equal("Level: 22", LevelManager.getLevelString(25));
		Assert.Null(LevelManager.getLevelString(26));
		Assert.Throws<IndexOutOfRangeException>(() => LevelManager.getLevelString(50));
		Assert.Equal("*", LevelManager.getLevelStar(4));
		Assert.Equal("****", LevelManager.getLevelStar(21));
		Assert.Null(LevelManager.getLevelStar(22));
	}
	
	[Fact]
	public void CheckpointsUnlockTheNextLevelOnlyWhenHigher ()
	{
		Application.loadedLevel = 5;
		LevelManager.ResetCheckPoints();
		for (int i = 0; i < 4; i++)
			LevelManager.AddOneCheckPoint();
		Assert.False(LevelManager.isLevelCompleted());
		// A result of -1 means lastlevel was never written.
		Assert.Equal(-1, PlayerPrefs.GetInt("lastlevel", -1));
		
		LevelManager.AddOneCheckPoint();
		Assert.True(LevelManager.isLevelCompleted());
		// Completing scene 5 stores 5 + 1.
		Assert.Equal(6, PlayerPrefs.GetInt("lastlevel", -1));
		
		PlayerPrefs.SetInt("lastlevel", 10);
		// The stored 10 beats 6, so it is left unchanged.
		LevelManager.AddOneCheckPoint();
		Assert.Equal(10, PlayerPrefs.GetInt("lastlevel", -1));
	}
	
	[Fact]
	public void MainMenuStartResetsTheSharedCounters ()
	{
		LevelManager.levelsPlayed = 2;
		LevelManager.numTries = 3;
		play("load 0");
		Assert.Equal(0, LevelManager.levelsPlayed);
		Assert.Equal(0, LevelManager.numTries);
	}
	
	[Fact]
	public void FinishSavesProgressAndBestTime ()
	{
		play("load 4", "wait 15.3");
		string finish = play(checkpoints);
		Assert.Contains("box \"Level Completed!\"", finish);
		// 15.3 seconds is saved as the integer 15.
		Assert.Contains("New Level Best Time: 15", finish);
		Assert.Contains("AdMob: showInterstitialImmediate", finish);
		Assert.Equal(5, PlayerPrefs.GetInt("lastlevel", -1));
		Assert.Equal(15, PlayerPrefs.GetInt("levelbesttime2", -1));
		
		// Restart, then a slower finish keeps the best time.
		Assert.Contains("box \"Loading...\"", play("click 640 440"));
		Assert.Contains("loaded 4 Level1", play("wait 0.1"));
		play("wait 20");
		string slower = play(checkpoints);
		// The 20-second run does not replace the stored 15.
		Assert.Contains("\"Level Best Time: 15\"", slower);
		Assert.Equal(15, PlayerPrefs.GetInt("levelbesttime2", -1));
		
		// Next level, and from level 3 on the normal interstitial.
		play("click 730 440");
		Assert.Contains("loaded 5 Level2", play("wait 0.1"));
		play("load 6");
		string third = play(checkpoints);
		// Scene 6 shows the plain interstitial instead of the immediate one used on scene 4.
		Assert.Contains("AdMob: showInterstitial", third);
		Assert.DoesNotContain("Immediate", third);
	}
	
	[Fact]
	public void CrashOffersToSkipOnlyNearTheLastLevel ()
	{
		string crash = play("load 4", "crash");
		Assert.Contains("box \"Crashed!\"", crash);
		Assert.Contains("See an offer", crash);
		Assert.Contains("AdMob: showLeadboltInterstitial 5", play("click 640 550"));
		
		Assert.DoesNotContain("See an offer", play("load 6", "crash"));
		PlayerPrefs.SetInt("lastlevel", 30);
		// Even with lastlevel at 30, scene 25 gets no offer.
		Assert.DoesNotContain("See an offer", play("load 25", "crash"));
	}
	
	[Fact]
	public void TimeUpAfterOneBannerAt45Left ()
	{
		Assert.DoesNotContain("showBanner", play("load 4", "wait 13.5"));
		string banner = play("wait 1");
		// After 14.5 seconds, 45.5 remain, shown as 45, and the banner appears exactly once.
		Assert.Single(Regex.Matches(banner, "showBanner"));
		Assert.Contains("label \"45\"", banner);
		
		string up = play("wait 50");
		Assert.DoesNotContain("showBanner", up);
		Assert.Contains("box \"Time is up!\"", up);
		Assert.Contains("label \"0\" at 595,10", up);
	}
	
	[Fact]
	public void ClockHoldsWhenTheRaceDoesNot ()
	{
		play("load 4");
		play(checkpoints);
		// The clock freezes at 59 after completion, after a crash and while settings are open.
		// Closing settings lets 5 seconds run down to 54.
		Assert.Contains("label \"59\" at 595,10", play("wait 5"));
		Assert.Contains("label \"59\" at 595,10", play("load 4", "crash", "wait 5"));
		Assert.Contains("label \"59\" at 595,10", play("load 4", "click 100 30", "wait 5"));
		Assert.Contains("label \"54\" at 595,10", play("click 100 30", "wait 5"));
		
		// Scene 3 draws no clock and keeps time left at 60.
		Assert.DoesNotContain("at 595,10", play("load 3", "wait 20"));
		Assert.Equal(60, car().getTimeLeft());
	}
	
	[Fact]
	public void SettingsPanelTogglesAndSaves ()
	{
		Assert.Contains("box \"Settings\"", play("load 4", "click 100 30"));
		// A second click straight away keeps the panel open; after 0.1 seconds the same click
		// closes it.
		Assert.Contains("box \"Settings\"", play("click 100 30"));
		play("wait 0.1");
		Assert.DoesNotContain("\"Settings\"", play("click 100 30"));
		
		play("wait 0.3", "click 100 30", "click 700 130");
		Assert.Equal(148, PlayerPrefs.GetInt("steeringSensitivity", -1));
		PlayerPrefs.SetInt("steeringPosX", 5);
		// This button restores 100, 30 and 30, overwriting the 5 set just above.
		play("click 585 275");
		Assert.Equal(100, PlayerPrefs.GetInt("steeringSensitivity", -1));
		Assert.Equal(30, PlayerPrefs.GetInt("steeringPosX", -1));
		Assert.Equal(30, PlayerPrefs.GetInt("steeringPosY", -1));
	}
	
	[Fact]
	public void CameraButtonCyclesAndMenuLoads ()
	{
		play("load 4", "click 1170 40");
		Assert.Equal(1, car().getCamType());
		play("click 1170 40");
		Assert.Equal(0, car().getCamType());
		
		Assert.Contains("loaded 1 LevelMenu", play("key Escape"));
		// Laid out for 1280x800 and scaled: the corner button at half size.
		Assert.Contains("loaded 1 LevelMenu", play("screen 640 400", "load 4", "click 15 15"));
	}
	
	[Fact]
	public void InsideCameraCopyBecomesTheMainCamera ()
	{
		play("load 4");
		GameObject old = GameObject.Find("Main Camera");
		Assert.Equal("InsideCamera(Clone)", Camera.main.gameObject.name);
		Assert.Equal(new Vector3(0, 1, 0), Camera.main.transform.position);
		// The original camera and its insideCam object lose their tags once the clone takes over.
		Assert.Equal("Untagged", old.tag);
		Assert.Equal("Untagged", ((InsideCamera) old.GetComponent(typeof(InsideCamera))).insideCam.tag);
	}
}
