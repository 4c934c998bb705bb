using UnityEngine;

[System.Serializable]
public class InsideCamera : MonoBehaviour
{
	public Camera insideCam;
	
	/// <summary>
	/// Spawns a copy of the prefab at (0,1,0), then moves the MainCamera tag from the current main
	/// camera onto the spawned copy.
	/// </summary>
	public virtual void Start ()
	{
		Camera insideCamCopy = (Camera) Instantiate(insideCam, new Vector3(0, 1, 0), Quaternion.identity);
		
		Camera cam = Camera.main;
		
		insideCamCopy.tag = "MainCamera";
		cam.tag = "Untagged";
	}
	
	public virtual void Update ()
	{
	}
}
