// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement). Not
// Unity: it holds only the members the game's scripts call, and Engine, the host's side: the
// build's scenes, the loaded scene's objects and one frame step. Nothing is drawn, played or
// simulated; the host in example/ sends the physics messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Takes effect at the end of the frame, as in Unity.
		/// </summary>
		public static void Destroy (Object obj)
		{
			// Only GameObjects can be destroyed here: a component throws on this cast, where Unity
			// removes just that component.
			Engine.destroyed.Add ((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		public string name, tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			// Only the flag changes; Unity also calls OnEnable or OnDisable on the object's
			// scripts.
			activeSelf = value;
		}

		/// <summary>
		/// Public array fields start empty, as Unity's serializer leaves them; OnEnable runs when
		/// the object is active.
		/// </summary>
		public T AddComponent<T> () where T : Component, new ()
		{
			// Unity calls Awake, then OnEnable, when a script is added to an active object; this
			// stub never calls Awake.
			T component = new T { gameObject = this };
			foreach (FieldInfo field in typeof (T).GetFields ()) {
				if (field.FieldType.IsArray && field.GetValue (component) == null)
					field.SetValue (component, Array.CreateInstance (field.FieldType.GetElementType (), 0));
			}
			components.Add (component);
			if (activeInHierarchy)
				Engine.Call (component, "OnEnable");
			return component;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		/// <summary>
		/// Calls the method on every script of this object that has it.
		/// </summary>
		public void SendMessage (string methodName, object value)
		{
			// A message with no receiver is silently dropped here, where Unity's default logs an
			// error.
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour> ())
				Engine.Call (script, methodName, value);
		}

		/// <summary>
		/// Like Unity's, these see only objects active in the hierarchy.
		/// </summary>
		public static GameObject Find (string name)
		{
			// Only a plain name matches; Unity also accepts a path with slashes.
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.objects.Where (o => o.tag == tag && o.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;

		public bool isActiveAndEnabled {
			get { return enabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// Runs the coroutine at once to its first yield.
		/// </summary>
		public void StartCoroutine (string methodName)
		{
			IEnumerator routine = (IEnumerator)Engine.Call (this, methodName);
			Engine.Advance (new Engine.Routine { owner = this, name = methodName, steps = routine });
		}

		/// <summary>
		/// A coroutine stopped from inside itself ends at its next yield.
		/// </summary>
		public void StopCoroutine (string methodName)
		{
			foreach (Engine.Routine routine in Engine.routines)
				routine.stopped |= routine.owner == this && routine.name == methodName;
		}
	}

	/// <summary>
	/// The host's side: the build's scenes in order, each with the code that builds it, and the
	/// frame loop (50 steps a second of game time).
	/// </summary>
	public static class Engine
	{
		public const float StepSeconds = 0.02f;
		public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<GameObject> destroyed = new List<GameObject> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static int pendingScene = -1;
		static double clock;
		static int frame;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public double resumeAt;
			public int frame;
			public bool stopped;
		}

		public static void Load (string scene)
		{
			Load (scenes.FindIndex (s => s.Key == scene));
		}

		static void Load (int index)
		{
			objects.Clear ();
			routines.Clear ();
			destroyed.Clear ();
			pendingScene = -1;
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes [index].Key;
			scenes [index].Value ();
		}

		/// <summary>
		/// One frame: Start for new scripts, then (while time runs) FixedUpdate and the physics
		/// messages, Update, the coroutines whose wait is over, and last the destroys and a scene
		/// load asked for during the frame.
		/// </summary>
		public static void Step (Action physics = null)
		{
			frame++;
			Time.deltaTime = StepSeconds * Time.timeScale;
			clock += Time.deltaTime;
			Each ("Start");
			if (Time.timeScale > 0) {
				Each ("FixedUpdate");
				physics?.Invoke ();
			}
			Each ("Update");
			foreach (Routine routine in routines.ToArray ()) {
				if (routine.frame < frame && clock + 1e-6 >= routine.resumeAt)
					Advance (routine);
			}
			foreach (GameObject gone in destroyed) {
				gone.transform.parent?.children.Remove (gone.transform);
				Remove (gone.transform);
			}
			destroyed.Clear ();
			if (pendingScene >= 0)
				Load (pendingScene);
		}

		static void Each (string method)
		{
			foreach (MonoBehaviour script in objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToArray ()) {
				if (script.isActiveAndEnabled && script.started == (method != "Start")) {
					script.started = true;
					Call (script, method);
				}
			}
		}

		static void Remove (Transform gone)
		{
			objects.Remove (gone.gameObject);
			routines.RemoveAll (r => r.owner.gameObject == gone.gameObject);
			foreach (Transform child in gone.children)
				Remove (child);
		}

		internal static void Advance (Routine routine)
		{
			routine.frame = frame;
			if (!routines.Contains (routine))
				routines.Add (routine);
			if (!routine.stopped && routine.steps.MoveNext () && !routine.stopped)
				routine.resumeAt = clock + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
			else
				routines.Remove (routine);
		}

		internal static object Call (object target, string name, params object[] args)
		{
			(Type, string) key = (target.GetType (), name);
			if (!methods.TryGetValue (key, out MethodInfo method))
				methods [key] = method = key.Item1.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : args, null);
		}
	}

	public class Transform : Component
	{
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition, eulerAngles;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			// Only parent positions are added up; Unity also applies the parents' rotation and
			// scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public void SetParent (Transform newParent)
		{
			Vector3 at = position;
			parent?.children.Remove (this);
			parent = newParent;
			newParent?.children.Add (this);
			position = at;
		}

		/// <summary>
		/// Unity turns about z, then x, then y.
		/// </summary>
		public Vector3 up {
			get {
				double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180, z = eulerAngles.z * Math.PI / 180;
				return new Vector3 ((float)(Math.Cos (z) * Math.Sin (x) * Math.Sin (y) - Math.Sin (z) * Math.Cos (y)), (float)(Math.Cos (z) * Math.Cos (x)),
					(float)(Math.Sin (z) * Math.Sin (y) + Math.Cos (z) * Math.Sin (x) * Math.Cos (y)));
			}
		}

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			eulerAngles = new Vector3 ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y + z * z); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float distance = d.magnitude;
			return distance <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / distance);
		}

		public override string ToString ()
		{
			return FormattableString.Invariant ($"({x:0.##}, {y:0.##}, {z:0.##})");
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black {
			get { return new Color (0, 0, 0, 1); }
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c)
		{
			return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Mathf
	{
		public static float Floor (float f)
		{
			return (float)Math.Floor (f);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	/// <summary>
	/// The player's log goes to standard error.
	/// </summary>
	public static class Debug
	{
		public static void Log (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	/// <summary>
	/// Kept in memory for the run; the host's show reads saved.
	/// </summary>
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			return saved.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			saved [key] = value;
		}

		public static void DeleteAll ()
		{
			saved.Clear ();
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel (string name)
		{
			// An unknown name gives -1, so nothing loads and no error is logged, unlike Unity.
			Engine.pendingScene = Engine.scenes.FindIndex (s => s.Key == name);
		}

		public static void LoadLevel (int index)
		{
			Engine.pendingScene = index;
		}

		public static void OpenURL (string url)
		{
			// The address is printed to standard output instead of being opened.
			Console.WriteLine ("opens " + url);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are writable fields with fixed starting values, where Unity's are read-only and
		/// follow the display.
		/// </summary>
		public static int width = 800, height = 480, sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class AudioSource : Behaviour
	{
		public void Play ()
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value)
		{
			bools [name] = value;
		}
	}

	public class AnimationState
	{
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();

		public AnimationState this [string name] {
			get { return states.TryGetValue (name, out AnimationState state) ? state : states [name] = new AnimationState (); }
		}

		public void CrossFade (string animation)
		{
			this [animation].enabled = true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collider : Component
	{
	}

	public class Collision
	{
	}

	public class Canvas : Behaviour
	{
	}

	public class Renderer : Component
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
}
