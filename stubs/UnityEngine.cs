// Stand-in for the Unity engine: only the members the scripts call, plus GameObject.Frame, the
// host's frame loop. Scene loads and sounds are written to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool gone;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
		public static bool operator != (Object a, Object b) => !(a == b);

		/// <summary>
		/// Objects are destroyed at once here, OnDestroy included, whereas Unity's Destroy waits
		/// until the end of the current frame.
		/// </summary>
		public static void Destroy (GameObject obj)
		{
			foreach (var behaviour in obj.parts.OfType<MonoBehaviour>()) {
				behaviour.routines.Clear();
				behaviour.Call("OnDestroy", null);
			}
			obj.gone = true;
			obj.parts.ForEach(part => part.gone = true);
			GameObject.all.Remove(obj);
			obj.Children().ForEach(Destroy);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> parts = new List<Component>();
		public bool active = true;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var component = new T { gameObject = this };
			parts.Add(component);
			(component as MonoBehaviour)?.Call("Awake", null);
			return component;
		}

		public T GetComponent<T> () where T : Component => parts.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T> () where T : Component =>
			GetComponent<T>() ?? Children().Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

		internal List<GameObject> Children () => all.Where(obj => ReferenceEquals(obj.transform.parent, transform)).ToList();

		public void SetActiveRecursively (bool state)
		{
			active = state;
			Children().ForEach(child => child.SetActiveRecursively(state));
		}

		/// <summary>
		/// Inactive objects are found here too, while Unity's GameObject.Find returns only active
		/// ones.
		/// </summary>
		public static GameObject Find (string name) => all.FirstOrDefault(obj => obj.name == name);

		/// <summary>
		/// A message that no behaviour handles is ignored here, where Unity's default SendMessage
		/// logs an error.
		/// </summary>
		public void SendMessage (string methodName, object value = null) =>
			parts.OfType<MonoBehaviour>().ToList().ForEach(behaviour => behaviour.Call(methodName, value));

		public static void Frame (float deltaTime)
		{
			Time.time += deltaTime * Time.timeScale;
			foreach (var behaviour in all.ToList().SelectMany(obj => obj.parts).OfType<MonoBehaviour>().ToList()) {
				foreach (var routine in behaviour.routines.ToList())
					if (behaviour.routines.Contains(routine)) behaviour.Step(routine);
				if (!behaviour.started && !behaviour.gone) {
					behaviour.started = true;
					behaviour.Call("Start", null);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class BoxCollider : Behaviour {}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine { internal string name; internal IEnumerator steps; internal float until; }

		internal List<Routine> routines = new List<Routine>();
		internal bool started;

		// Calls the named method, private ones too; one that returns IEnumerator runs as a coroutine.
		internal void Call (string methodName, object value)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator steps) {
				var routine = new Routine { name = methodName, steps = steps };
				routines.Add(routine);
				Step(routine);
			}
		}

		internal void Step (Routine routine)
		{
			if (Time.time < routine.until) return;
			if (!routine.steps.MoveNext()) routines.Remove(routine);
			else routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}

		public void StartCoroutine (string methodName, object value = null) => Call(methodName, value);

		public void StopCoroutine (string methodName) => routines.RemoveAll(routine => routine.name == methodName);
	}

	public record WaitForSeconds (float seconds);

	public record struct Vector3 (float x, float y, float z);

	public static class Time
	{
		public static float timeScale = 1;
		internal static float time;
	}

	public static class Debug { public static void Log (object message) => Console.WriteLine(message); }

	/// <summary>
	/// Empty here, while Unity frees unused assets.
	/// </summary>
	public static class Resources { public static void UnloadUnusedAssets () {} }

	/// <summary>
	/// Only prints the name here; Unity would load that scene on top of the current one.
	/// </summary>
	public static class Application { public static void LoadLevelAdditiveAsync (string levelName) => Console.WriteLine("LoadLevelAdditiveAsync " + levelName); }

	public class AudioClip : Object {}

	public class AudioSource : Behaviour { public void PlayOneShot (AudioClip clip, float volumeScale) => Console.WriteLine("PlayOneShot " + clip.name + " " + volumeScale); }

	public class Collision { public GameObject gameObject; }

	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values = File.Exists(file)
			? File.ReadLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
			: new Dictionary<string, string>();

		public static int GetInt (string key, int defaultValue) => values.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;

		public static float GetFloat (string key, float defaultValue) =>
			values.TryGetValue(key, out var value) ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;

		public static void SetInt (string key, int value) => values[key] = value.ToString();

		public static void Save () => File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
	}
}
