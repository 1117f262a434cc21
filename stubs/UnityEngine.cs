// A plain stand-in for the Unity engine, which can't run here: only what the scripts and the example
// call. Engine runs the frames and sends Unity's messages; no physics, rendering or input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute {}

	public struct Vector3 (float x, float y, float z) {
		public float x = x, y = y, z = z;
		public static Vector3 up => new (0, 1, 0);
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float f) => new (a.x * f, a.y * f, a.z * f);
		public override string ToString () => $"({x:0.0}, {y:0.0}, {z:0.0})";
	}

	public static class Time { public static float deltaTime; }
	public static class Debug { public static void Log (object message) => Console.WriteLine (message); }
	public static class Random {
		static System.Random random = new ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}
	public class Collider : Component {}
	public enum RigidbodyConstraints { None, FreezeAll }
	public class Rigidbody : Component { public RigidbodyConstraints constraints; }
	public class Animator : Component {
		Dictionary<string, bool> bools = new ();
		public void SetBool (string name, bool value) => bools[name] = value;
		public bool GetBool (string name) => bools.GetValueOrDefault (name);
	}

	public class Transform : Component {
		List<Transform> children = new ();
		/// <summary>
		/// These are stored fields that ignore the parent, unlike Unity, where position follows the
		/// parent and forward comes from rotation.
		/// </summary>
		public Vector3 position, forward = new (0, 0, 1), localScale = new (1, 1, 1);
		public Transform parent {
			get;
			set {
				field?.children.Remove (this);
				field = value;
				value?.children.Add (this);
			}
		}
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];
		/// <summary>
		/// Matches only a direct child's exact name, unlike Unity's Find, which also takes paths
		/// such as a/b.
		/// </summary>
		public Transform FindChild (string name) => children.Find (child => child.gameObject.name == name);
		public void RotateAround (Vector3 point, Vector3 axis, float degrees){
			position = point + Rotate (position - point, axis, degrees);
			forward = Rotate (forward, axis, degrees);
		}
		// Rodrigues' rotation of v about the unit axis k.
		static Vector3 Rotate (Vector3 v, Vector3 k, float degrees){
			float angle = degrees * MathF.PI / 180, cos = MathF.Cos (angle);
			var cross = new Vector3 (k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			return v * cos + cross * MathF.Sin (angle) + k * (Vector3.Dot (k, v) * (1 - cos));
		}
	}

	public class GameObject {
		/// <summary>
		/// Any tag string is accepted, unlike Unity, which throws for a tag not defined in the
		/// project.
		/// </summary>
		public string name, tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		List<Component> components = new ();
		public GameObject (string name){
			this.name = name;
			transform = AddComponent<Transform> ();
		}
		public T AddComponent<T> () where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add (component);
			if (component is MonoBehaviour behaviour) {
				Engine.behaviours.Add (behaviour);
				// Only OnEnable is sent here; Unity sends Awake first.
				if (activeSelf) Engine.Send (behaviour, "OnEnable");
			}
			return component;
		}
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public void SetActive (bool value){
			if (activeSelf == value) return;
			activeSelf = value;
			SendMessage (value ? "OnEnable" : "OnDisable");
		}
		public void SendMessage (string method, params object[] args){
			foreach (var behaviour in components.OfType<MonoBehaviour> ().ToList ()) Engine.Send (behaviour, method, args);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void Invoke (string method, float seconds) => Engine.invokes.Add ((Engine.time + seconds, this, method));
	}

	public static class Engine {
		internal static List<MonoBehaviour> behaviours = new ();
		internal static List<(double due, MonoBehaviour behaviour, string method)> invokes = new ();
		internal static double time;

		// Drops the previous level's behaviours and pending Invokes, as a scene load does.
		public static void NewLevel (){
			foreach (var behaviour in behaviours.Where (b => b.gameObject.activeSelf)) Send (behaviour, "OnDisable");
			behaviours.Clear ();
			invokes.Clear ();
		}

		// One frame: Start once, Update and LateUpdate on active objects, then the Invokes due.
		public static void Frame (float deltaTime){
			Time.deltaTime = deltaTime;
			time += deltaTime;
			// Only the object's own activeSelf is checked, unlike Unity, which also skips objects
			// under an inactive parent.
			var active = behaviours.Where (b => b.gameObject.activeSelf).ToList ();
			foreach (var behaviour in active.Where (b => !b.started)) {
				behaviour.started = true;
				Send (behaviour, "Start");
			}
			foreach (var behaviour in active) Send (behaviour, "Update");
			foreach (var behaviour in active) Send (behaviour, "LateUpdate");
			foreach (var call in invokes.Where (call => call.due <= time).ToList ()) {
				invokes.Remove (call);
				Send (call.behaviour, call.method);
			}
		}

		internal static void Send (MonoBehaviour behaviour, string method, params object[] args){
			var found = behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			found?.Invoke (behaviour, found.GetParameters ().Length == 0 ? null : args);
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		// Clamped to 0..1, as in Unity.
		public float fillAmount { get; set => field = Math.Clamp (value, 0f, 1f); }
	}
}
