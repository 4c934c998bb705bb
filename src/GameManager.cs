using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	// The race's seconds, set per scene.
	public int levelTime = 60;
	
	private float raceTime;
	private bool crashed;
	private int camType;
	private bool settingsActive;
	
	public virtual void Start ()
	{
		// The checkpoint count is static, so a restarted or next level would open completed.
		LevelManager.ResetCheckPoints();
		
		raceTime = 0;
		crashed = false;
		camType = 0;
		settingsActive = false;
	}
	
	/// <summary>
	/// The clock runs only while the race does: not in free driving, after a finish or a crash,
	/// while the settings panel is open, or below 0 left.
	/// </summary>
	public virtual void Update ()
	{
		if (!isFreeDriving() && !isLevelCompleted() && !crashed && !settingsActive && getTimeLeft() > 0)
			raceTime += Time.deltaTime;
	}
	
	public virtual void OnCollisionEnter (Collision collision)
	{
		crashed = true;
	}
	
	public int getTimeLeft ()
	{
		return (int) (levelTime - raceTime);
	}
	
	public int getLevelTime ()
	{
		return levelTime;
	}
	
	public bool isFreeDriving ()
	{
		return Application.loadedLevelName == "FreeDriving";
	}
	
	public bool isLevelCompleted ()
	{
		return LevelManager.isLevelCompleted();
	}
	
	public bool isCrashed ()
	{
		return crashed;
	}
	
	public int getCamType ()
	{
		return camType;
	}
	
	public void setCamType (int type)
	{
		camType = type;
	}
	
	public void setSettingsActive (bool active)
	{
		settingsActive = active;
	}
}
