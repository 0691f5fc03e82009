// Stand-in for the Unity engine, not Unity: only the members that src/, example/ and tests/ call.
// It keeps one scene in static state, sends the scripts their messages by name and runs the
// frames that the host (the Host class) asks for. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be cloned here, and any other Object fails the cast; Unity's
			// Instantiate also accepts a component.
			GameObject clone = Copy((GameObject)original, null, map);
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
				foreach (FieldInfo f in b.GetType().GetFields())
					if (f.GetValue(b) is Object o && map.TryGetValue(o, out Object inside))
						f.SetValue(b, inside);
			clone.transform.position = position;
			clone.transform.eulerAngles = rotation.euler;
			foreach (GameObject g in map.Values.OfType<GameObject>())
				Host.Enter(g);
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
				b.Wake();
			return clone;
		}

		static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			var to = new GameObject(from.name, false) { tag = from.tag };
			to.transform.parent = parent;
			to.transform.local = from.transform.local;
			to.transform.eulerAngles = from.transform.eulerAngles;
			map[from] = to;
			map[from.transform] = to.transform;
			foreach (Component c in from.components.Skip(1))
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = to;
				to.components.Add(k);
				map[c] = k;
			}
			foreach (Transform t in from.transform)
				Copy(t.gameObject, to.transform, map);
			return to;
		}

		public static void Destroy(Object obj)
		{
			// Only GameObjects are destroyed here; a component passed in stays, unlike in Unity,
			// which removes it.
			if (obj is GameObject g)
				Host.doomed.Add(g);
		}

		// No level is ever loaded here, so there is nothing to keep an object from.
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene)
				Host.Enter(this);
		}

		// A prefab: kept out of the scene until Instantiate clones it.
		public static GameObject Prefab(string name) => new GameObject(name, false);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GUIStyle)))
				f.SetValue(c, new GUIStyle());
			components.Add(c);
			if (inScene && c is MonoBehaviour b)
				b.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

		public static GameObject Find(string name) => Host.scene.Find(o => o.name == name);
		public static GameObject FindWithTag(string tag) => Host.scene.Find(o => o.tag == tag);

		/// <summary>
		/// A message that nobody receives passes silently here, and the options argument is
		/// ignored, whereas Unity's default RequireReceiver logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null) => Send(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null);

		public void BroadcastMessage(string methodName)
		{
			Send(methodName, null);
			foreach (Transform t in transform)
				t.gameObject.BroadcastMessage(methodName);
		}

		internal void Send(string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				b.Send(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody2D => gameObject.rigidbody2D;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.now + time));

		internal void Wake()
		{
			Send("Awake", null);
			Send("OnEnable", null);
		}

		internal void Send(string methodName, object value)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object[] args = m?.GetParameters().Length > 0 ? new[] { value } : null;
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 local;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// Angles keep whatever value is set, negative ones included, whereas Unity's eulerAngles
		/// reads back within 0 to 360.
		/// </summary>
		public Vector3 eulerAngles;

		public Vector3 position
		{
			// Only the parent's position is added here, whereas Unity also applies the parent's
			// rotation and scale.
			get => parentTransform == null ? local : parentTransform.position + local;
			set => local = parentTransform == null ? value : value - parentTransform.position;
		}

		public Quaternion rotation => new Quaternion { euler = eulerAngles };

		public Vector3 up
		{
			get
			{
				double z = eulerAngles.z * Math.PI / 180;
				return new Vector3((float)-Math.Sin(z), (float)Math.Cos(z), 0);
			}
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	// What a Unity player does between the scripts' calls: the scene, its frames, its clock.
	public static class Host
	{
		public static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<(MonoBehaviour behaviour, string methodName, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static float now;

		internal static void Enter(GameObject g)
		{
			g.inScene = true;
			scene.Add(g);
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds;
			now += seconds;
			foreach (Rigidbody2D body in All<Rigidbody2D>())
				body.Step(seconds);
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				b.Send("Start", null);
			}
			// Update and OnGUI go to every behaviour, enabled or not, whereas Unity skips disabled
			// scripts.
			Broadcast("Update");
			foreach (var i in invokes.Where(i => i.due <= now).ToList())
			{
				invokes.Remove(i);
				if (i.behaviour.gameObject.inScene)
					i.behaviour.Send(i.methodName, null);
			}
			GUI.drawn.Clear();
			Broadcast("OnGUI");
			Input.pressed.Clear();
			foreach (GameObject g in doomed.ToList())
				Remove(g);
			doomed.Clear();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += 0.02f)
				Frame(0.02f);
		}

		// Empties the scene, destroying every object in it.
		public static void Clear()
		{
			foreach (GameObject g in scene.ToList())
				Remove(g);
			invokes.Clear();
			doomed.Clear();
			Input.held.Clear();
			Application.hasQuit = false;
		}

		internal static List<T> All<T>() => scene.SelectMany(g => g.components.OfType<T>()).ToList();

		internal static void Broadcast(string methodName)
		{
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				b.Send(methodName, null);
		}

		static void Remove(GameObject g)
		{
			if (!g.inScene)
				return;
			g.inScene = false;
			scene.Remove(g);
			foreach (Transform t in g.transform)
				Remove(t.gameObject);
			g.transform.parent?.children.Remove(g.transform);
			// Only OnDisable is sent on removal, whereas Unity also sends OnDestroy.
			g.Send("OnDisable", null);
		}
	}
}
