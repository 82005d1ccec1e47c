// Stand-in for Unity's scene objects and frame loop (UnityEngine), and the Engine API a host builds scenes and runs frames with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		internal virtual bool alive => !destroyed;
		internal virtual void Kill() { destroyed = true; }
		public static implicit operator bool(Object obj) => obj != null && obj.alive;
		public static void Destroy(Object obj, float t = 0) {
			if (obj) Engine.timers.Add(new Engine.Timer { due = Engine.time + t, act = obj.Kill });
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new();
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}
		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only sets the flag; unlike Unity, no OnEnable or OnDisable is sent.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			if (component is Transform t) transform = t; else components.Add(component);
			return component;
		}
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		internal override void Kill() {
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (var child in Engine.objects.Where(g => g.transform.parent == transform).ToArray()) child.Kill();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal override bool alive => !destroyed && gameObject.alive;
		internal override void Kill() { destroyed = true; gameObject.components.Remove(this); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.timers.Add(new Engine.Timer { owner = this, due = Engine.time + time, repeat = repeatRate, name = methodName, act = () => Send(methodName) });
		}
		public bool IsInvoking(string methodName) => Engine.timers.Exists(t => t.owner == this && t.name == methodName);
		internal void Send(string method, object arg = null) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, arg == null ? null : new[] { arg });
		}
	}

	public class Transform : Component {
		Transform up;
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.Euler(0, 0, 0);
		Quaternion undo => new(System.Numerics.Quaternion.Inverse(up.rotation.q));
		public Vector3 localScale = new(1, 1, 1);
		public Transform parent {
			get => up;
			set { var p = position; var r = rotation; up = value; position = p; rotation = r; }
		}
		public Transform root => up ? up.root : this;
		public Vector3 position {
			get => up ? up.position + up.rotation * localPosition : localPosition;
			set => localPosition = up ? undo * (value - up.position) : value;
		}
		public Quaternion rotation {
			get => up ? up.rotation * localRotation : localRotation;
			set => localRotation = up ? undo * value : value;
		}
		public Vector3 eulerAngles {
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public class RectTransform : Transform { }

	public class HideInInspector : Attribute { }

	public static class Engine {
		internal class Timer { public MonoBehaviour owner; public float due, repeat; public string name; public Action act; }
		public static List<(string name, Action build)> scenes = new();
		public static List<GameObject> objects = new();
		public static HashSet<KeyCode> keys = new();
		public static bool quit;
		internal static List<Timer> timers = new();
		internal static float time;
		internal static int next = -1;

		public static void Load(int index) {
			objects.Clear();
			timers.Clear();
			Physics.touching.Clear();
			next = -1;
			Application.loadedLevel = index;
			scenes[index].build();
		}

		// update runs after the scripts' Update, as a UI event would.
		public static void Frame(Action update = null) {
			Time.deltaTime = 0.02f * Time.timeScale;
			time += Time.deltaTime;
			foreach (var b in Live<MonoBehaviour>().Where(b => !b.awoken)) { b.awoken = true; b.Send("Awake"); }
			foreach (var b in Live<MonoBehaviour>().Where(b => b.enabled && !b.started)) { b.started = true; b.Send("Start"); }
			if (Time.timeScale > 0) Physics.Step();
			foreach (var b in Live<MonoBehaviour>().Where(b => b.enabled && b.started)) b.Send("Update");
			update?.Invoke();
			foreach (var t in timers.ToArray()) {
				if (t.owner != null && !t.owner) timers.Remove(t);
				else if (t.due <= time) {
					if (t.repeat > 0) t.due += t.repeat; else timers.Remove(t);
					t.act();
				}
			}
			keys.Clear();
			if (next >= 0) Load(next);
		}

		internal static T[] Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	/// <summary>
	/// Has only five keys, far fewer than Unity's KeyCode.
	/// </summary>
	public enum KeyCode { C, E, G, R, Escape }

	public static class Input {
		/// <summary>
		/// Keys last for one frame, so GetKey, unlike Unity's, never reports a key held across
		/// frames.
		/// </summary>
		public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
		public static void SetInt(string key, int value) { ints[key] = value; }
		/// <summary>
		/// Writes nothing: values last only in memory for the process, while Unity stores them on
		/// disk.
		/// </summary>
		public static void Save() { }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static int loadedLevel;
		/// <summary>
		/// Always NotReachable here, whatever the network, unlike Unity.
		/// </summary>
		public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
		public static void LoadLevel(int index) { Engine.next = index; }
		public static void LoadLevel(string name) { Engine.next = Engine.scenes.FindIndex(s => s.name == name); }
		public static void LoadLevelAsync(int index) { LoadLevel(index); }
		/// <summary>
		/// Prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
		/// <summary>
		/// Prints and stops the host loop instead of closing the application.
		/// </summary>
		public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
	}
}
