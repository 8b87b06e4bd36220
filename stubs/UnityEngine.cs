// Stand-in for the Unity engine (namespace UnityEngine): not Unity itself, only the members that the
// scripts, the example and the tests call. It draws nothing and simulates no physics: it keeps what
// the scripts set, and Engine runs their frames the way Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quaternion = System.Numerics.Quaternion;

namespace UnityEngine {
	public class Object {
		public string name;
		public static implicit operator bool (Object o) => o != null;
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public HingeJoint hingeJoint => GetComponent<HingeJoint>();
		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		// Runs to the first yield now; the rest waits for the end of the frame.
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext()) Engine.coroutines.Add(routine);
		}
	}

	public class GameObject : Object {
		public Transform transform;
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();
		public void SetActive (bool value) => activeSelf = value;
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.Identity;
		public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
		public Vector3 position => parent == null ? localPosition : parent.position + Rotate(parent.rotation, localPosition);
		public Vector3 right => Rotate(rotation, new Vector3(1, 0, 0));
		public Vector3 up => Rotate(rotation, Vector3.up);
		public Vector3 forward => Rotate(rotation, new Vector3(0, 0, 1));

		public Transform FindChild (string name) => Engine.objects.Find(o => o.transform.parent == this && o.name == name)?.transform;

		static Vector3 Rotate (Quaternion q, Vector3 v) {
			System.Numerics.Vector3 r = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), q);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public class Collider : Component { }
	public class Rigidbody : Component {
		public Vector3 centerOfMass;
	}
	public class HingeJoint : Component {
		public bool useSpring, useLimits;
		public JointSpring spring;
		public JointLimits limits;
	}
	public struct JointSpring {
		public float spring, damper, targetPosition;
	}
	public struct JointLimits {
		public float min, max;
	}
	public class GUIText : Component {
		public string text;
	}
	public class GUIStyle {
		public int fontSize;
	}
	public class GUISkin : Object {
		public GUIStyle button = new GUIStyle();
	}
	public class Texture2D : Object { }
	public class WaitForEndOfFrame { }
	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}
	public class SerializeField : Attribute { }
	public enum KeyCode { Escape = 27 }
	public enum ScaleMode { StretchToFill }

	public record struct Rect (float x, float y, float width, float height);

	public record struct Vector3 (float x, float y, float z) {
		public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public static class Mathf {
		public const float Rad2Deg = 57.29578f;
		public static float Clamp (float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Clamp01 (float value) => Math.Clamp(value, 0f, 1f);
		public static float Abs (float value) => Math.Abs(value);
		public static float Asin (float value) => MathF.Asin(value);
	}

	// Linear, as AnimationCurve.Linear builds it: clamped at both ends.
	public class AnimationCurve {
		float timeStart, valueStart, timeEnd, valueEnd;

		public static AnimationCurve Linear (float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };

		public float Evaluate (float time) => valueStart + (valueEnd - valueStart) * Mathf.Clamp01((time - timeStart) / (timeEnd - timeStart));
	}

	public static class Time {
		public static float time, deltaTime = 0.02f;
	}

	public static class Screen {
		public static int width = 1920, height = 1080;
	}

	// What the player does this frame: a key pressed, a tap in GUI coordinates (y from the top).
	public static class Input {
		public static KeyCode? key;
		public static Vector3? tap;
		public static bool GetKeyDown (KeyCode code) => key == code;
	}

	public static class GUI {
		public static GUISkin skin;
		public static int depth;
		// What was drawn this frame: a texture's name and its rect.
		public static List<string> drawn = new List<string>();

		public static bool Button (Rect position, Texture2D image) {
			Draw(position, image);
			return Input.tap is Vector3 p && p.x >= position.x && p.x < position.x + position.width
				&& p.y >= position.y && p.y < position.y + position.height;
		}

		public static void DrawTexture (Rect position, Texture2D image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => Draw(position, image);
		internal static void Draw (Rect position, Texture2D image) => drawn.Add(image.name + " " + position);
	}

	public static class Graphics {
		public static void DrawTexture (Rect screenRect, Texture2D texture) => GUI.Draw(screenRect, texture);
	}

	public static class Physics {
		public static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		public static void IgnoreCollision (Collider collider1, Collider collider2) => ignored.Add((collider1, collider2));
	}

	public static class Application {
		public static string url;
		public static bool quit;
		public static void LoadLevel (string name) => Engine.next = name;
		public static void OpenURL (string address) => url = address;
		public static void Quit () => quit = true;
	}

	// The engine's frame loop. A scene is built by the host's code under its name; Load builds it, then
	// calls Awake and OnEnable of each script, then Start. A frame calls Update, then OnGUI, then resumes
	// the coroutines that wait for the end of the frame. Inactive objects are skipped. A LoadLevel takes
	// effect after its frame, by the next frame at the latest.
	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene, next;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();

		public static void Load (string name) {
			objects.Clear();
			coroutines.Clear();
			Physics.ignored.Clear();
			scene = name;
			next = null;
			scenes[name]();
			Send("Awake", "OnEnable");
			Send("Start");
		}

		// Between frames: the scene that a LoadLevel asked for.
		public static void LoadNext () {
			if (next != null) Load(next);
		}

		public static void Frame () {
			LoadNext();
			GUI.drawn.Clear();
			Application.url = null;
			Send("Update");
			Send("OnGUI");
			List<IEnumerator> waiting = coroutines;
			coroutines = new List<IEnumerator>();
			foreach (IEnumerator routine in waiting)
				if (routine.MoveNext()) coroutines.Add(routine);
			Time.time += Time.deltaTime;
			Input.key = null;
			Input.tap = null;
		}

		static void Send (params string[] methods) {
			foreach (GameObject o in objects)
				foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>())
					foreach (string method in methods)
						if (o.activeInHierarchy)
							script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
		}
	}
}
