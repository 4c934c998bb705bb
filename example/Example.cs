// Plays the Unity engine's part for the game's scripts: builds the scenes of the build list from
// the real classes, runs frames and takes typed commands, one a line, from standard input.
using System;
using UnityEngine;

public static class Example
{
	const string usage = "commands: load N, wait S, click X Y, key Escape, checkpoint, crash, screen W H, prefs";
	
	static Example ()
	{
		string[] names = { "MainMenu", "LevelMenu", "VehicleMenu", "FreeDriving" };
		Application.levelNames = new string[26];
		names.CopyTo(Application.levelNames, 0);
		for (int i = 4; i < 26; i++)
			Application.levelNames[i] = "Level" + (i - 3);
	}
	
	public static void Main ()
	{
		load(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			run(line);
		}
	}
	
	// Builds the scene of that build index; LevelMenu and VehicleMenu hold no script of this code.
	static void load (int index)
	{
		Engine.objects.Clear();
		Application.levelToLoad = -1;
		Application.loadedLevel = index;
		Application.loadedLevelName = Application.levelNames[index];
		if (index == 0)
			new GameObject("LevelManager").AddComponent<LevelManager>();
		if (index >= 3)
		{
			GameObject car = new GameObject("Car");
			car.AddComponent<GameManager>();
			car.AddComponent<InGameGUI>();
			// The inside camera is a prefab, kept out of the scene.
			GameObject prefab = new GameObject("InsideCamera");
			Engine.objects.Remove(prefab);
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<InsideCamera>().insideCam = prefab.AddComponent<Camera>();
			new GameObject("SteeringWheel").tag = "SteeringWheel";
			new GameObject("AdMob").AddComponent<AdMob>();
		}
		Console.WriteLine("loaded " + index + " " + Application.loadedLevelName);
	}
	
	// One frame of 0.1 s, then the load that it asked for.
	static void frame (float clickX, float clickY, KeyCode key)
	{
		Engine.frame(0.1f, clickX, clickY, key);
		if (Application.levelToLoad >= 0)
			load(Application.levelToLoad);
	}
	
	public static void run (string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = w.Length > 0 ? w[0] : "";
		float a = 0, b = 0;
		bool one = w.Length == 2 && float.TryParse(w[1], out a);
		bool two = w.Length == 3 && float.TryParse(w[1], out a) && float.TryParse(w[2], out b);
		int frames = 1;
		float x = float.NaN, y = float.NaN;
		KeyCode key = KeyCode.None;
		
		if (command == "load" && one && a >= 0 && a < Application.levelCount)
			load((int) a);
		else if (command == "wait" && one)
			frames = (int) Math.Round(a * 10);
		else if (command == "click" && two)
		{
			x = a;
			y = b;
		}
		else if (command == "key" && w.Length == 2 && w[1] == "Escape")
			key = KeyCode.Escape;
		else if (command == "checkpoint" && w.Length == 1)
			LevelManager.AddOneCheckPoint();
		else if (command == "crash" && w.Length == 1)
			GameObject.Find("Car")?.SendMessage("OnCollisionEnter", new Collision());
		else if (command == "screen" && two)
		{
			Screen.width = (int) a;
			Screen.height = (int) b;
		}
		else if (command == "prefs" && w.Length == 1)
		{
			foreach (var pref in PlayerPrefs.values)
				Console.WriteLine(pref.Key + " = " + pref.Value);
			return;
		}
		else
		{
			Console.WriteLine(usage);
			return;
		}
		
		// Each command but prefs runs its frames; the last one's controls are printed.
		for (int i = 0; i < frames; i++)
			frame(x, y, key);
		foreach (string shown in GUI.shown)
			Console.WriteLine("  " + shown);
	}
}
