// Stands in for the Unity engine (UnityEngine), which can't run here: objects, components and
// behaviours that really run (Awake, Start, FixedUpdate, Update, OnDestroy, coroutines; a frame is one
// physics step), scenes built by the host, time and input. Only the members the game calls, plus Engine,
// the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side of the engine: the example and the tests build scenes and step frames with it.
	public static class Engine
	{
		public const float frameTime = 1f / 30f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static Action<string> buildScene;
		public static int frame, errors;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static readonly List<string> levels = new List<string>();

		// a prefab is kept out of the scene: it neither runs nor is found, only copied
		public static void Prefab(GameObject prefab)
		{
			prefab.prefab = true;
			objects.Remove(prefab);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				frame++;
				LoadLevels();
				Time.deltaTime = frameTime * Time.timeScale;
				Time.time += Time.deltaTime;
				Input.NextFrame();
				foreach (var body in objects.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToArray())
					body.Move();
				foreach (var b in behaviours.ToArray())
				{
					if (!b || b.gameObject.prefab)
						continue;
					if (!b.started)
					{
						b.started = true;
						Call(b, "Start");
					}
					if (b)
						Call(b, "FixedUpdate");
					if (b)
						Call(b, "Update");
				}
				foreach (var c in coroutines.ToArray())
					c.Step();
				foreach (var d in doomed.Where(d => d.Value <= Time.time).ToArray())
				{
					doomed.Remove(d);
					Object.DestroyImmediate(d.Key);
				}
				behaviours.RemoveAll(b => !b);
				LoadLevels();
			}
		}

		// a level loaded during a frame is there at its end; one the host loaded between frames, at the next one's start
		static void LoadLevels()
		{
			foreach (string level in levels.ToArray())
			{
				levels.Remove(level);
				foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
					Object.DestroyImmediate(o);
				buildScene(level);
			}
		}

		// a fresh engine: every object gone, time back at 0
		public static void Reset()
		{
			foreach (var o in objects.ToArray())
				Object.DestroyImmediate(o);
			behaviours.Clear();
			coroutines.Clear();
			doomed.Clear();
			levels.Clear();
			errors = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Input.mousePosition = Vector3.zero;
		}

		internal static void Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = null;
			for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				LogError(e.InnerException);
			}
		}

		internal static void LogError(Exception e)
		{
			errors++;
			Console.WriteLine("Error: " + e);
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object FindObjectOfType(Type type) =>
			Engine.objects.SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c));

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}

		public static void Destroy(Object o, float seconds = 0)
		{
			Engine.doomed.Add(new KeyValuePair<Object, float>(o, Time.time + seconds));
		}

		public static void DestroyImmediate(Object o)
		{
			if (!o)
				return;
			o.destroyed = true;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform)
					DestroyImmediate(child.gameObject);
				Engine.objects.Remove(go);
				go.transform.parent?.children.Remove(go.transform);
				foreach (var c in go.components.ToArray())
					DestroyImmediate(c);
				return;
			}
			var component = (Component)o;
			component.gameObject.components.Remove(component);
			if (component is MonoBehaviour b)
				Engine.Call(b, "OnDestroy");
		}

		/// <summary>
		/// An original that is not a GameObject throws InvalidCastException here, while Unity also
		/// copies a component given on its own.
		/// </summary>
		public static Object Instantiate(Object original) => Copy((GameObject)original, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Copy((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// copies the object, its children and components; references into the original point into the copy
		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map = null)
		{
			bool top = map == null;
			map = map ?? new Dictionary<Object, Object>();
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (var c in original.components.Where(c => !(c is Transform)))
				map[c] = copy.Attach(c.GetType());
			foreach (Transform child in original.transform)
				Copy(child.gameObject, copy.transform, map);
			if (!top)
				return copy;
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
			{
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						var value = f.GetValue(pair.Key);
						// Every field is copied, private ones too, and arrays and lists are shared
						// with the original, so a copied Renderer shares the prefab's materials
						// array; Unity copies only serialized fields and gives the copy its own
						// arrays and lists.
						f.SetValue(pair.Value, value is Object o && map.ContainsKey(o) ? map[o] : value);
					}
			}
			foreach (var b in map.Values.OfType<MonoBehaviour>())
				Engine.Call(b, "Awake");
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, prefab;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Attach(typeof(Transform));
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is MonoBehaviour b)
				Engine.behaviours.Add(b);
			return c;
		}

		public Component AddComponent(Type type)
		{
			var c = Attach(type);
			if (c is MonoBehaviour b)
				Engine.Call(b, "Awake");
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		/// <summary>
		/// A tag no object carries gives null here, even one that is not defined, for which Unity
		/// throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);

		// the host's physics and touch events: each behaviour's method of that name, with or without the argument
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no behaviour has a method for passes silently in this stub, unlike
			// Unity, which logs an error by default.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Renderer renderer => gameObject.GetComponent<Renderer>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// as in Unity, a new parent keeps the object where it is in the world
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value, Vector3.up);
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
		}

		// the old form: radians round a world axis through the object
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			if (c.Advance())
				Engine.coroutines.Add(c);
		}
	}

	// a running coroutine: it goes on in the first frame after the one it yielded in, once its wait is over
	internal class Coroutine
	{
		public MonoBehaviour owner;
		public IEnumerator routine;
		int frame;
		float until;

		public bool Advance()
		{
			try
			{
				if (!routine.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Engine.LogError(e);
				return false;
			}
			frame = Engine.frame;
			if (routine.Current is WaitForSeconds w)
				until = Time.time + w.seconds;
			return true;
		}

		public void Step()
		{
			if (!owner)
				Engine.coroutines.Remove(this);
			else if (frame < Engine.frame && Ready() && !Advance())
				Engine.coroutines.Remove(this);
		}

		bool Ready()
		{
			switch (routine.Current)
			{
				case WaitForSeconds _: return Time.time >= until;
				// Blocks the whole program until the download ends, while Unity keeps running
				// frames and resumes the coroutine later.
				case WWW www: return www.Wait();
				default: return true;
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		// as in Unity, at the end of the frame every object but those kept by DontDestroyOnLoad goes,
		// then the host builds the scene
		public static void LoadLevel(string name) => Engine.levels.Add(name);

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			// Builds the scene at once and reports it done, whereas Unity loads it over later
			// frames.
			Engine.buildScene(name);
			return new AsyncOperation { isDone = true };
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		// the host presses a key: it is down in the next frame
		public static void PressKey(KeyCode key) => pressed.Add(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		internal static void NextFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
