// Stand-in for the Unity engine, with only the members that the game's scripts, the example and
// the tests call. It draws nothing: GUI records what each frame shows, and Engine.frame is the
// frame step that the host (the example) runs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	
	public enum KeyCode { None, Escape }
	
	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero;
		
		public Vector3 (float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}
	}
	
	public struct Quaternion
	{
		public static Quaternion identity;
	}
	
	public struct Matrix4x4
	{
		public Vector3 scale;
		
		// Only the scale is kept.
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4 { scale = s };
		}
	}
	
	public struct Color
	{
		public float r, g, b, a;
		
		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r; this.g = g; this.b = b; this.a = a;
		}
	}
	
	public struct Rect
	{
		public float x, y, width, height;
		
		public Rect (float x, float y, float width, float height)
		{
			this.x = x; this.y = y; this.width = width; this.height = height;
		}
	}
	
	public class GUISkin
	{
	}
	
	public class Collision
	{
	}
	
	public class Transform
	{
		public Vector3 position;
	}
	
	public class Object
	{
		// Copies the original's GameObject with its components into the scene and returns the
		// copy's component of the original's type.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = ((Component) original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = position;
			foreach (Component c in source.components)
			{
				Component clone = (Component) c.MemberwiseClone();
				clone.gameObject = copy;
				clone.started = false;
				copy.components.Add(clone);
			}
			return copy.GetComponent(original.GetType());
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;
		
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		
		public Component GetComponent (Type type)
		{
			return gameObject.GetComponent(type);
		}
		
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, value, options);
		}
		
		// Calls the named method, with the value when it takes one; false when there is none.
		internal bool call (string methodName, object value)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { value }, null);
			return true;
		}
	}
	
	public class MonoBehaviour : Component
	{
	}
	
	public class Camera : MonoBehaviour
	{
		// The first camera in the scene whose object is tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.GetComponent(typeof(Camera)) is Camera camera)
						return camera;
				return null;
			}
		}
	}
	
	public class GameObject : Object
	{
		public string name;
		string tagName = "Untagged";
		
		// An empty tag is not defined, and the engine throws.
		public string tag
		{
			get { return tagName; }
			set { if (value == "") throw new Exception("Tag:  is not defined."); tagName = value; }
		}
		public Transform transform = new Transform();
		public List<Component> components = new List<Component>();
		
		// A new object stands in the scene.
		public GameObject (string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}
		
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		
		public Component GetComponent (Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}
		
		public static GameObject Find (string name)
		{
			return Engine.objects.Find(go => go.name == name);
		}
		
		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.objects.Find(go => go.tag == tag);
		}
		
		public void SendMessage (string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}
		
		// Calls the method of that name on each component; with RequireReceiver and none that has
		// it, logs an error line, as the engine does.
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				received |= c.call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("Error: SendMessage " + methodName + " has no receiver on " + name);
		}
	}
	
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
	}
	
	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}
	
	public static class Input
	{
		internal static KeyCode keyDown;
		
		public static bool GetKeyDown (KeyCode key)
		{
			return key == keyDown;
		}
	}
	
	public static class PlayerPrefs
	{
		// Kept in memory for the run.
		public static SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		
		public static int GetInt (string key, int defaultValue)
		{
			return values.TryGetValue(key, out int value) ? value : defaultValue;
		}
		
		public static void SetInt (string key, int value)
		{
			values[key] = value;
		}
		
		public static void Save ()
		{
		}
	}
	
	public static class Application
	{
		// The host's build list, and the load that it carries out after the frame (-1: none).
		public static string[] levelNames = new string[0];
		public static int levelToLoad = -1;
		public static int loadedLevel;
		public static string loadedLevelName = "";
		
		public static int levelCount { get { return levelNames.Length; } }
		
		public static void LoadLevel (int index)
		{
			levelToLoad = index;
		}
		
		public static void LoadLevel (string name)
		{
			levelToLoad = Array.IndexOf(levelNames, name);
		}
	}
	
	public static class GUI
	{
		public static Matrix4x4 matrix;
		public static GUISkin skin;
		public static Color color;
		
		// What the last frame showed, and the click that it got, in screen points.
		public static List<string> shown = new List<string>();
		internal static float clickX, clickY;
		
		// Records the control at its rect on screen; true when the click lies inside it.
		static bool show (string kind, Rect r, string text)
		{
			Vector3 s = matrix.scale;
			r = new Rect(r.x * s.x, r.y * s.y, r.width * s.x, r.height * s.y);
			shown.Add(kind + " \"" + text.Replace("\n", "\\n") + "\" at " + r.x + "," + r.y + " " + r.width + "x" + r.height);
			return clickX >= r.x && clickX < r.x + r.width && clickY >= r.y && clickY < r.y + r.height;
		}
		
		public static void Label (Rect position, string text)
		{
			show("label", position, text);
		}
		
		public static void Box (Rect position, string text)
		{
			show("box", position, text);
		}
		
		public static bool Button (Rect position, string text)
		{
			return show("button", position, text);
		}
		
		// Returns the value at the clicked point between the two ends.
		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue)
		{
			if (show("slider", position, value.ToString()))
				value = leftValue + (clickX / matrix.scale.x - position.x) / position.width * (rightValue - leftValue);
			return value;
		}
	}
	
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		
		// One frame: Start once for each new component, then Update, then OnGUI.
		public static void frame (float seconds, float clickX = float.NaN, float clickY = float.NaN, KeyCode key = KeyCode.None)
		{
			Time.time += seconds;
			Time.deltaTime = seconds;
			Input.keyDown = key;
			GUI.clickX = clickX;
			GUI.clickY = clickY;
			GUI.shown.Clear();
			List<Component> all = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				all.AddRange(go.components);
			foreach (Component c in all)
				if (!c.started)
				{
					c.started = true;
					c.call("Start", null);
				}
			foreach (Component c in all)
				c.call("Update", null);
			foreach (Component c in all)
				c.call("OnGUI", null);
		}
	}
}
