// Stand-in for the Unity engine: only the members that the game's scripts call, plus what a host
// program needs to build a scene, feed input and run frames (Engine). It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		/// <summary>An object counts as true while it exists.</summary>
		public static implicit operator bool(Object o) { return o != null; }
	}

	public class GameObject : Object {
		readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		/// <summary>Active when it and all its parents are.</summary>
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>Makes the object in the loaded scene.</summary>
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		/// <summary>Calls the named method, private too, on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null) {
			var received = false;
			foreach (var behaviour in GetComponents<MonoBehaviour>())
				received |= Engine.Call(behaviour, methodName, value);
			if (!received)
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(o => o.activeInHierarchy && o.name == name); }

		public static GameObject FindGameObjectWithTag(string tag) { return Engine.scene.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		/// <summary>Looks at this object first, then down its children.</summary>
		public T GetComponentInChildren<T>() where T : Component {
			var own = GetComponent<T>();
			if (own != null)
				return own;
			return transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
		}
	}

	public class Transform : Component {
		Vector3 angles;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;

		/// <summary>Kept in 0..360 on each axis.</summary>
		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		/// <summary>The same as eulerAngles: parents add no rotation here.</summary>
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			eulerAngles = new Vector3(angles.x + xAngle, angles.y + yAngle, angles.z + zAngle);
		}

		public Transform GetChild(int index) { return children[index]; }

		static float Wrap(float angle) { return (angle % 360 + 360) % 360; }
	}

	public class MonoBehaviour : Component {
		/// <summary>Runs the routine to its first yield now; the engine resumes it later.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			var coroutine = new Coroutine { owner = this, routine = routine };
			Engine.Resume(coroutine);
			return coroutine;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class GUITexture : Component {
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		/// <summary>Whether the point lies in the screen rect, shown or not.</summary>
		public bool HitTest(Vector2 screenPosition) {
			var left = transform.position.x * Screen.width + pixelInset.x;
			var bottom = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= left && screenPosition.x < left + pixelInset.width
				&& screenPosition.y >= bottom && screenPosition.y < bottom + pixelInset.height;
		}
	}

	public class GUIText : Component {
		public string text = "";
		public int fontSize;
		public Color color = new Color(1, 1, 1, 1);
		public Vector2 pixelOffset;
	}

	/// <summary>Renders nothing.</summary>
	public class Renderer : Component {
		public Material material = new Material();
	}

	/// <summary>Keeps nothing: no texture is drawn.</summary>
	public class Material {
		public void SetTextureOffset(string propertyName, Vector2 offset) { }

		public void SetTextureScale(string propertyName, Vector2 scale) { }
	}

	public class Collider : Component { }

	public class Collision { }

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }

		public static bool operator ==(Color lhs, Color rhs) { return lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a; }
		public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }
		public override bool Equals(object other) { return other is Color color && color == this; }
		public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf {
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }

		/// <summary>The shortest turn from current to target, in -180..180 degrees.</summary>
		public static float DeltaAngle(float current, float target) {
			var turn = ((target - current) % 360 + 360) % 360;
			return turn > 180 ? turn - 360 : turn;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum TouchPhase { Began, Ended }

	public enum KeyCode { None, Escape }

	public class Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		/// <summary>Set by the host: the fingers on the screen this frame.</summary>
		public static readonly List<Touch> touches = new List<Touch>();
		/// <summary>Set by the host: the key released this frame.</summary>
		public static KeyCode keyUp;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyUp(KeyCode key) { return key == keyUp; }
	}

	public static class Screen {
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Application {
		internal static int? pendingLevel;
		public static int loadedLevel { get; internal set; }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index) { pendingLevel = index; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { Console.WriteLine("Quit"); }
	}

	/// <summary>Keeps its ints in memory for the run.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out var value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void Save() { }
		public static void DeleteAll() { ints.Clear(); }
	}

	/// <summary>
	/// The stand-in's own frame loop, driven by the host program.
	/// </summary>
	public static class Engine {
		/// <summary>The loaded scene's objects, in the order they were made.</summary>
		public static readonly List<GameObject> scene = new List<GameObject>();
		/// <summary>Set by the host: builds the objects of the scene with the given index.</summary>
		public static Action<int> loader;
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// One 1/30 s frame scaled by Time.timeScale: Awake and Start for scripts active the first
		/// time, Update, due coroutines, LateUpdate, then a pending level load.
		/// </summary>
		public static void Frame() {
			Time.deltaTime = Time.timeScale / 30f;
			var live = scene.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
			var fresh = live.Where(started.Add).ToList();
			CallActive(fresh, "Awake");
			CallActive(fresh, "Start");
			CallActive(live, "Update");
			foreach (var coroutine in coroutines.ToList())
				if (coroutine.owner.gameObject.activeInHierarchy && coroutine.resumeAt <= Time.timeSinceLevelLoad)
					Resume(coroutine);
			CallActive(live, "LateUpdate");
			Time.timeSinceLevelLoad += Time.deltaTime;

			if (Application.pendingLevel is int level) {
				Application.pendingLevel = null;
				scene.Clear();
				started.Clear();
				coroutines.Clear();
				Application.loadedLevel = level;
				Time.timeSinceLevelLoad = 0;
				loader(level);
			}
		}

		static void CallActive(List<MonoBehaviour> behaviours, string method) {
			foreach (var behaviour in behaviours)
				if (behaviour.gameObject.activeInHierarchy)
					Call(behaviour, method, null);
		}

		/// <summary>Calls the method if the script has it, private too, as Unity's magic methods.</summary>
		internal static bool Call(MonoBehaviour behaviour, string method, object value) {
			var found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (found == null)
				return false;
			found.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : new[] { value }, null);
			return true;
		}

		internal static void Resume(Coroutine coroutine) {
			coroutines.Remove(coroutine);
			if (!coroutine.routine.MoveNext())
				return;
			coroutine.resumeAt = Time.timeSinceLevelLoad + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
			coroutines.Add(coroutine);
		}
	}
}
