// Stand-in for the Unity engine's player loop, as the host drives it: the scene's objects, their
// messages (Awake, Start, FixedUpdate, Update, LateUpdate, contacts), invokes, coroutines,
// Instantiate and Destroy. No physics simulation and no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public long order;
		}

		class Contact
		{
			public GameObject a, b;
			public float speed;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Contact> contacts = new List<Contact>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static long order;
		static long frame;
		static float fixedTime;
		static int holdAwake;
		static bool started;

		/// <summary>
		/// Empties the scene and the clocks, as a new start of the app; persistentDataPath is where
		/// PlayerPrefs are kept.
		/// </summary>
		public static void Reset (string persistentDataPath)
		{
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			contacts.Clear();
			started = false;
			frame = 0;
			fixedTime = 0f;
			Time.Reset();
			Input.Reset();
			Debug.lines.Clear();
			Application.isQuitting = false;
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
			RenderTexture.active = null;
			EventSystems.EventSystem.current = new EventSystems.EventSystem();
			Heyzap.HZIncentivizedAd.Reset();
			Heyzap.HZInterstitialAd.Reset();
			UM_GameServiceManager.Reset();
		}

		/// <summary>
		/// The app ends: PlayerPrefs are written, as the engine does on quit.
		/// </summary>
		public static void Stop () => PlayerPrefs.Save();

		/// <summary>
		/// Keeps a built object out of the scene: a prefab gets no messages, only its copies do.
		/// </summary>
		public static void MakePrefab (GameObject root) => root.isPrefab = true;

		/// <summary>
		/// Starts the scene: objects made so far get Awake in creation order.
		/// </summary>
		public static void Start ()
		{
			started = true;
			AwakeAll(Behaviours().ToList());
		}

		/// <summary>
		/// One frame of dt seconds of real time.
		/// </summary>
		public static void Frame (float dt)
		{
			frame++;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			RunStarts();

			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				foreach (Contact c in contacts.ToArray())
				{
					Touch(c.a, c.b, c.speed, "OnCollisionStay2D");
				}
			}

			Time.time += Time.deltaTime;
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			RunCoroutines(true);
			Input.EndFrame();
		}

		/// <summary>
		/// a's collider enters trigger b: both get OnTriggerEnter2D with the other's collider.
		/// </summary>
		public static void Trigger (GameObject a, GameObject b)
		{
			a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
			b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
		}

		/// <summary>
		/// a hits b at a relative speed: both get OnCollisionEnter2D, then OnCollisionStay2D each
		/// fixed step until Leave.
		/// </summary>
		public static void Collide (GameObject a, GameObject b, float speed)
		{
			contacts.RemoveAll(c => c.a == a && c.b == b);
			contacts.Add(new Contact { a = a, b = b, speed = speed });
			Touch(a, b, speed, "OnCollisionEnter2D");
		}

		public static void Leave (GameObject a, GameObject b)
		{
			contacts.RemoveAll(c => (c.a == a && c.b == b) || (c.a == b && c.b == a));
			Touch(a, b, 0f, "OnCollisionExit2D");
		}

		/// <summary>
		/// Sends a message to every awake behaviour on an active object, as the engine does for
		/// OnApplicationPause.
		/// </summary>
		public static void SendToAll (string message, object value)
		{
			foreach (MonoBehaviour mb in Behaviours().ToList())
			{
				if (mb.awoken && mb.gameObject.activeInHierarchy)
				{
					Call(mb, message, value);
				}
			}
		}

		static void Touch (GameObject a, GameObject b, float speed, string message)
		{
			Vector2 point = a.transform.position;
			a.SendMessage(message, new Collision2D(b.transform, new Vector2(0f, speed), point));
			b.SendMessage(message, new Collision2D(a.transform, new Vector2(0f, -speed), point));
		}

		static IEnumerable<MonoBehaviour> Behaviours () => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(mb => mb.gameObject.inScene);

		static bool Runs (MonoBehaviour mb) => mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

		static void RunStarts ()
		{
			foreach (MonoBehaviour mb in Behaviours().ToList())
			{
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
		}

		static void Broadcast (string message)
		{
			foreach (MonoBehaviour mb in Behaviours().ToList())
			{
				if (Runs(mb) && mb.started)
				{
					Call(mb, message, null);
				}
			}
		}

		static void RunInvokes ()
		{
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ThenBy(i => i.order).ToList())
			{
				if (invokes.Remove(i) && i.target.gameObject.inScene)
				{
					Call(i.target, i.method, null);
				}
			}
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.Where(c => c.endOfFrame == endOfFrame && c.resumeFrame <= frame && c.resumeAt <= Time.time).ToList())
			{
				if (coroutines.Contains(c))
				{
					Step(c);
				}
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step (Coroutine c)
		{
			// A coroutine ends with its object: destroyed or deactivated.
			if (!c.owner.gameObject.inScene || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext())
			{
				coroutines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			c.endOfFrame = y is WaitForEndOfFrame;
			c.resumeFrame = c.endOfFrame ? frame : frame + 1;
			c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}

		internal static void Added (Component c)
		{
			if (c is MonoBehaviour)
			{
				FillSerializedFields(c);
			}
			if (started && holdAwake == 0 && c is MonoBehaviour mb && mb.gameObject.inScene && mb.gameObject.activeInHierarchy)
			{
				Awake(mb);
			}
		}

		internal static void Activated (GameObject go)
		{
			if (started && holdAwake == 0 && go.inScene && go.activeInHierarchy)
			{
				AwakeAll(Subtree(go).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList());
			}
		}

		static void AwakeAll (List<MonoBehaviour> list)
		{
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.awoken && mb.gameObject.inScene && mb.gameObject.activeInHierarchy)
				{
					Awake(mb);
				}
			}
		}

		static void Awake (MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake", null);
		}

		static IEnumerable<GameObject> Subtree (GameObject go) =>
			new[] { go }.Concat(go.transform.children.SelectMany(t => Subtree(t.gameObject)));

		internal static MethodInfo FindMethod (Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				methods[(type, name)] = m;
			}
			return m;
		}

		/// <summary>
		/// Calls a message by name on the class or its bases, private or public; a message that
		/// takes no argument is called without one.
		/// </summary>
		internal static void Call (MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + " in " + mb.GetType().Name + "." + name + ": " + e.InnerException.Message);
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void Destroy (Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null)
			{
				if (obj is Component c)
				{
					c.gameObject.components.Remove(c);
				}
				return;
			}
			go.transform.SetParentLocal(null);
			foreach (GameObject o in Subtree(go).ToList())
			{
				o.destroyed = true;
				objects.Remove(o);
				invokes.RemoveAll(i => i.target.gameObject == o);
				coroutines.RemoveAll(c => c.owner.gameObject == o);
				contacts.RemoveAll(c => c.a == o || c.b == o);
			}
		}

		/// <summary>
		/// Copies a game object with its children and components; fields that held the original's
		/// objects or components point at the copies. The copies wake once all are made.
		/// </summary>
		internal static Object Copy (Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			holdAwake++;
			GameObject copy;
			try
			{
				copy = CopyHierarchy(source, null, map);
				foreach (KeyValuePair<object, object> pair in map.ToList())
				{
					if (pair.Key is Component c && !(c is Transform))
					{
						CopyFields(c, pair.Value, map);
					}
				}
			}
			finally
			{
				holdAwake--;
			}
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			if (started)
			{
				AwakeAll(Subtree(copy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList());
			}
			return (Object)map[original];
		}

		static GameObject CopyHierarchy (GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.active = src.active;
			go.transform.SetParentLocal(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (src.transform is RectTransform rt)
			{
				((RectTransform)go.transform).sizeDelta = rt.sizeDelta;
			}
			foreach (Component c in src.components)
			{
				if (!(c is Transform))
				{
					map[c] = go.AddComponent(c.GetType());
				}
			}
			foreach (Transform child in src.transform.children)
			{
				CopyHierarchy(child.gameObject, go.transform, map);
			}
			return go;
		}

		static bool IsSerializableClass (Type t) =>
			t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));

		static bool IsEngineType (Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

		/// <summary>
		/// The fields the engine's serializer keeps: all of an engine class, the public and
		/// [SerializeField] ones of the game's classes.
		/// </summary>
		static IEnumerable<FieldInfo> SerializedFields (Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (IsEngineType(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))))
					{
						yield return f;
					}
				}
			}
		}

		static void CopyFields (object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour b)
			{
				((Behaviour)dst).enabled = b.enabled;
			}
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				f.SetValue(dst, Remap(f.GetValue(src), map));
			}
		}

		static object Remap (object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out object m) ? m : o;
				case string _:
					return value;
				case Array a:
					Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
					{
						arr.SetValue(Remap(a.GetValue(i), map), i);
					}
					return arr;
				case IList list when value.GetType().IsGenericType:
					IList copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
					{
						copy.Add(Remap(item, map));
					}
					return copy;
			}
			Type t = value.GetType();
			if (IsSerializableClass(t))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// As the engine's serializer does, a new behaviour's serialized fields left null of array,
		/// List, string and [Serializable] class types get empty ones.
		/// </summary>
		static void FillSerializedFields (Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t) || IsEngineType(f.DeclaringType))
				{
					continue;
				}
				if (t.IsArray)
				{
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				}
				else if (t == typeof(string))
				{
					f.SetValue(c, "");
				}
				else if (IsSerializableClass(t) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
				{
					f.SetValue(c, Activator.CreateInstance(t, true));
				}
			}
		}
	}
}
