/*
 * Holds game-wide state in static fields that survive scene loads. It counts checkpoints toward
 * completion, keeps lookup tables indexed by scene, and stores counters that Start zeroes. When
 * AddOneCheckPoint brings the count to the maximum, the next scene index is saved to the
 * "lastlevel" preference if it is higher than the stored one. ResetCheckPoints must be called
 * before a new run, because nothing in Start clears the checkpoint count.
 */
using UnityEngine;

[System.Serializable]
public class LevelManager : MonoBehaviour
{
	[System.NonSerialized]
	private static int numCheckPoints	= 0;
	
	[System.NonSerialized]
	public static int maxCheckPoints	= 5;
	
	[System.NonSerialized]
	public static int selectedVehicleIndex;
	
	[System.NonSerialized]
	public static GameObject selectedVehicle;	
	
	[System.NonSerialized]
	public static string[] levelMessages = new string[50];
	
	[System.NonSerialized]
	public static string[] levelStars    = new string[50];
	
	[System.NonSerialized]
	public static string[] levelIDs      = new string[60];
	
	[System.NonSerialized]
	public static int airPlayAdImps;
	
	[System.NonSerialized]
	public static int leadBoltWallAdImps;
	
	[System.NonSerialized]
	public static int levelsPlayed;
	
	[System.NonSerialized]
	public static int leadBoltBannerImps;
	
	[System.NonSerialized]
	public static int leadBoltInterstitialImps;
	
	[System.NonSerialized]
	public static int leadBoltAudioImps;
	
	[System.NonSerialized]
	public static float leadBoltNextAudioTime;
	
	[System.NonSerialized]
	public static float appnextPopupTime;
	
	[System.NonSerialized]
	public static int numTries;
	
	public virtual void Start ()
	{
		airPlayAdImps 				= 0;
		leadBoltWallAdImps 			= 0;
		leadBoltBannerImps			= 0;
		leadBoltInterstitialImps	= 0;
		leadBoltAudioImps			= 0;
		leadBoltNextAudioTime		= Time.time;
		levelsPlayed				= 0;
		appnextPopupTime			= 0;
		numTries					= 0;
	}
	
	public static void initLevelString()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public static void setSelectedVehicleIndex(int index)
	{
		selectedVehicleIndex 	= index;
	}
	
	/// <summary>
	/// The table is refilled on every call. Valid levels are 0 to 50; 51 to 59 return null and
	/// anything else throws.
	/// </summary>
	public static string getLevelID (int level)
	{
		// Entries 0 to 50 are assigned on every call and the rest of the 60 slots stay null.
		levelIDs[0]  = "emty";	levelIDs[1]  = "1cr";	levelIDs[2]  = "1cM";	levelIDs[3]  = 	"1cV";
		levelIDs[4]  = "1cm";	levelIDs[5]  = "1co";	levelIDs[6]  = "1ck";	levelIDs[7]  =	"1ce";
		levelIDs[8]  = "1cC";	levelIDs[9]  = "1cD";	levelIDs[10] = "1cG";	levelIDs[11] =	"1c4";
		levelIDs[12] = "1P3";	levelIDs[13] = "1Pt";	levelIDs[14] = "1PR";	levelIDs[15] =	"1Pf";
		levelIDs[16] = "1PN";	levelIDs[17] = "1Pi";	levelIDs[18] = "1Pg";	levelIDs[19] =	"1P8";
		levelIDs[20] = "1Pd";	levelIDs[21] = "1PS";	levelIDs[22] = "1Pz";	levelIDs[23] =	"1PU";
		levelIDs[24] = "1P9";	levelIDs[25] = "1PQ";	levelIDs[26] = "1Pp";	levelIDs[27] =	"1Pu";
		levelIDs[28] = "1Pr";	levelIDs[29] = "1P7";	levelIDs[30] = "1Pc";	levelIDs[31] =	"1PK";
		levelIDs[32] = "1P2";	levelIDs[33] = "1PM";	levelIDs[34] = "1PV";	levelIDs[35] =	"1Pm";
		levelIDs[36] = "1Po";	levelIDs[37] = "1Pk";	levelIDs[38] = "1Pe";	levelIDs[39] = 	"1PC";
		levelIDs[40] = "1PD";	levelIDs[41] = "1PG";	levelIDs[42] = "1P4";	levelIDs[43] =	"1K3";
		levelIDs[44] = "1Kt";	levelIDs[45] = "1KR";	levelIDs[46] = "1Kf";	levelIDs[47] =	"1KN";
		levelIDs[48] = "1Ki";	levelIDs[49] = "1Kg";	levelIDs[50] = "1K8";
		
		return levelIDs[level];
	}
	
	/// <summary>
	/// Only indices 0 to 25 are filled. 26 to 49 return null and 50 or more throw. Scene index
	/// minus 3 gives the level number, so getLevelString(4) returns "Level: 1".
	/// </summary>
	public static string getLevelString (int level)
	{	
		//Initialize strings
		levelMessages[0]  = "";				 	levelMessages[1]  = "";						levelMessages[2]  = "";						levelMessages[3]  = "";
		levelMessages[4]  = "Level: 1";		 	levelMessages[5]  = "Level: 2";				levelMessages[6]  = "Level: 3";				levelMessages[7]  = "Level: 4";
		levelMessages[8]  = "Level: 5";			levelMessages[9]  = "Level: 6";				levelMessages[10] = "Level: 7";				levelMessages[11] = "Level: 8";
		levelMessages[12] = "Level: 9";			levelMessages[13] = "Level: 10";			levelMessages[14] = "Level: 11";			levelMessages[15] = "Level: 12";
		levelMessages[16] = "Level: 13";		levelMessages[17] = "Level: 14";			levelMessages[18] = "Level: 15";			levelMessages[19] = "Level: 16";
		levelMessages[20] = "Level: 17";		levelMessages[21] = "Level: 18";			levelMessages[22] = "Level: 19";			levelMessages[23] = "Level: 20";
		levelMessages[24] = "Level: 21";		levelMessages[25] = "Level: 22";	
		
		return levelMessages[level];
	}
	
	public static string getLevelStar (int level)
	{
		//Initialize strings
		levelStars[0]  = "";		   levelStars[1]  = "";			  levelStars[2]  = "";			 levelStars[3]  = "";
		levelStars[4]  = "*";		   levelStars[5]  = "**";		  levelStars[6]  = "**";		 levelStars[7]  = "**";
		levelStars[8]  = "***";		   levelStars[9]  = "***";		  levelStars[10]  = "***";		 levelStars[11]  = "***";
		levelStars[12]  = "***";		   levelStars[13]  = "****";		  levelStars[14]  = "****";		 levelStars[15]  = "****";
		levelStars[16]  = "****";		   levelStars[17]  = "****";		  levelStars[18]  = "****";		 levelStars[19]  = "****";
		levelStars[20]  = "****";		   levelStars[21]  = "****";
		
		return levelStars[level];
	}
	
	public static bool isLevelCompleted()
	{
		// Uses >= so checkpoints counted past the maximum still count as complete.
		return (numCheckPoints >= maxCheckPoints);
	}
	
	public static void ResetCheckPoints()
	{
		numCheckPoints = 0;
	}
	
	public static void AddOneCheckPoint()
	{
		// The save below runs on every call once the count reaches the maximum. It writes only
		// when the next scene index exceeds the stored value, which defaults to 4. For example,
		// scene 5 stores 6 the first time, and later calls leave it unchanged.
		numCheckPoints ++;
		
		if (numCheckPoints >= maxCheckPoints)
		{
			int level = Application.loadedLevel + 1;
			int lastLevel = PlayerPrefs.GetInt("lastlevel", 4);
			if (level > lastLevel)
			{
				PlayerPrefs.SetInt("lastlevel", level);
				PlayerPrefs.Save();
			}
		}
	}
}
