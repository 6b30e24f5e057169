// Stand-in for the Unity engine, the game's host: only the members that the scripts, Drawer and
// the example call. No rendering, no physics. Host is the host's side: one call a frame, and
// Clear drops all objects as loading a scene does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;

		public static implicit operator Vector2(Vector3 v) { return new Vector2 { x = v.x, y = v.y }; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public enum KeyCode { Escape }

	public class ExecuteInEditMode : Attribute { }

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Object
	{
		internal bool destroyed;

		// As in the engine, a destroyed object tests as false.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// This stub copies only the component types, with default field values and a default
		/// transform, while Unity clones the components' data and the transform as well.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			foreach (Component c in original.components)
				copy.AddComponent(c.GetType());
			return copy;
		}

		public static void Destroy(GameObject obj, float t = 0f)
		{
			Host.destroys[obj] = Host.time + t;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform = new Transform();
		internal List<Component> components = new List<Component>();

		public bool activeSelf { get; private set; }

		public GameObject gameObject { get { return this; } }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			activeSelf = true;
			Host.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeSelf)
				c.Wake();
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
				foreach (Component c in components.ToArray())
					c.Wake();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal void Wake()
		{
			if (!awake)
			{
				awake = true;
				Host.Call(this, "Awake");
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) { Host.Resume(routine); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>
		/// These are fixed at 600 × 1000 and settable here; in Unity they are read-only and come
		/// from the screen.
		/// </summary>
		public int pixelWidth = 600, pixelHeight = 1000;

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			float height = orthographicSize * 2f, width = height * pixelWidth / pixelHeight;
			return new Vector3(p.x + (v.x - 0.5f) * width, p.y + (v.y - 0.5f) * height, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
		}
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public bool isKinematic;
	}

	public class LineRenderer : Component
	{
		public Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class EdgeCollider2D : Component
	{
		public Vector2[] points;
	}

	public class TextMesh : Component
	{
		public float characterSize = 1f;
		public int fontSize;
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Time
	{
		public static float timeScale = 1f, smoothDeltaTime;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		/// <summary>
		/// Empty here; in Unity it pauses the editor.
		/// </summary>
		public static void Break() { }
	}

	public static class Application
	{
		public static bool isEditor = false, isPlaying = true, hasQuit;

		/// <summary>
		/// Only sets hasQuit, which the example's loop reads; Unity ends the application.
		/// </summary>
		public static void Quit() { hasQuit = true; }
	}

	// Set by the host for one frame; Host.Frame clears the one-frame flags.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool buttonDown, buttonUp, escapeDown;

		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }

		/// <summary>
		/// The key argument is ignored here: any key reads the escape flag, whereas Unity checks
		/// the given key.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return escapeDown; }
	}

	// Kept in a small file in the working folder, so that it outlasts a restart as on a phone.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Load()
		{
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
					prefs[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
			return prefs;
		}

		public static int GetInt(string key)
		{
			int value;
			Load().TryGetValue(key, out value);
			return value;
		}

		public static bool HasKey(string key) { return Load().ContainsKey(key); }

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();
		static Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();
		internal static float time;

		public static void Clear()
		{
			objects.Clear();
			destroys.Clear();
			routines.Clear();
			time = 0f;
			Time.timeScale = 1f;
			Application.hasQuit = false;
		}

		// Awake runs when an object is first active, Start once before the first Update; then
		// waiting coroutines and timed destroys, both in game time.
		public static void Frame(float seconds)
		{
			Time.smoothDeltaTime = seconds * Time.timeScale;
			time += Time.smoothDeltaTime;
			for (int i = 0; i < objects.Count; i++)
				foreach (Behaviour b in objects[i].components.OfType<Behaviour>().ToArray())
				{
					if (!b.enabled || !objects[i].activeSelf)
						continue;
					if (!b.started)
					{
						b.started = true;
						Call(b, "Start");
					}
					Call(b, "Update");
				}
			foreach (KeyValuePair<IEnumerator, float> r in routines.Where(r => r.Value <= time).ToArray())
			{
				routines.Remove(r.Key);
				Resume(r.Key);
			}
			foreach (KeyValuePair<GameObject, float> d in destroys.Where(d => d.Value <= time).ToArray())
			{
				destroys.Remove(d.Key);
				d.Key.destroyed = true;
				objects.Remove(d.Key);
			}
			Input.buttonDown = Input.buttonUp = Input.escapeDown = false;
		}

		internal static void Resume(IEnumerator routine)
		{
			// A routine that yields anything but WaitForSeconds throws here, since the yielded
			// value is cast; Unity instead waits, for example one frame on null.
			if (routine.MoveNext())
				routines[routine] = time + ((WaitForSeconds)routine.Current).seconds;
		}

		internal static void Call(Component c, string method)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(c, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}
}
