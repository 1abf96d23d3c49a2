// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours and
// transforms. Plain: it holds the hierarchy and computes world values through the parents; the
// frame loop, messages and copying live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }

		public static T Instantiate<T> (T original) where T : Object => (T)Engine.Copy(original);

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Copy(original, position, rotation);

		public static void Destroy (Object obj) => Engine.Destroy(obj);

		/// <summary>
		/// The components of that type on active objects in the scene, in creation order.
		/// </summary>
		public static T[] FindObjectsOfType<T> () where T : Component =>
			Engine.objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

		public override string ToString () => name;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isPrefab;
		internal bool destroyed;

		public string tag = "Untagged";

		public Transform transform { get; }

		/// <summary>
		/// A UI object is made with typeof(RectTransform) among its components.
		/// </summary>
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in types)
			{
				if (!typeof(Transform).IsAssignableFrom(t))
				{
					AddComponent(t);
				}
			}
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Not destroyed and not part of a prefab: only such objects get messages.
		/// </summary>
		internal bool inScene => !destroyed && !transform.root.gameObject.isPrefab;

		/// <summary>
		/// Turning an object off notifies nothing in this stub, whereas Unity calls OnDisable on
		/// its behaviours; only a change to active goes to Engine.Activated.
		/// </summary>
		public void SetActive (bool value)
		{
			if (active != value)
			{
				active = value;
				if (value)
				{
					Engine.Activated(this);
				}
			}
		}

		public bool CompareTag (string t) => tag == t;

		public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T> () => (T)(object)GetComponent(typeof(T));

		public Component GetComponent (Type type) => components.Find(type.IsInstanceOfType);

		public T[] GetComponents<T> () => components.OfType<T>().ToArray();

		/// <summary>
		/// The first active object in the scene with that name.
		/// </summary>
		public static GameObject Find (string name) => Engine.objects.Find(o => o.name == name && o.inScene && o.activeInHierarchy);

		/// <summary>
		/// Calls the method on every behaviour of this object that has it, as the engine does for
		/// contacts and app events.
		/// </summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && inScene)
				{
					Engine.Call(mb, methodName, value);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public bool CompareTag (string t) => gameObject.CompareTag(t);

		public T GetComponent<T> () => gameObject.GetComponent<T>();

		/// <summary>
		/// Climbs the parents whatever their active state, whereas Unity's GetComponentInParent by
		/// default skips inactive game objects.
		/// </summary>
		public T GetComponentInParent<T> () => GetComponent<T>() ?? (transform.parent != null ? transform.parent.GetComponentInParent<T>() : default);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it calls neither OnEnable nor OnDisable, unlike
		/// Unity's enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke (string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time, order = Engine.order++ });

		public void CancelInvoke (string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);

		public Coroutine StartCoroutine (IEnumerator routine) => Engine.StartCoroutine(this, routine);

		public Coroutine StartCoroutine (string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void StopCoroutine (Coroutine routine) => Engine.coroutines.Remove(routine);
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }

		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

		public Transform parent { get => parentTransform; set => SetParent(value); }

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public int childCount => children.Count;

		public Transform GetChild (int index) => children[index];

		/// <summary>
		/// Keeps the world position and rotation, as the engine does by default.
		/// </summary>
		public void SetParent (Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			SetParentLocal(p);
			position = pos;
			rotation = rot;
		}

		internal void SetParentLocal (Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}

		public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

		public Vector3 position
		{
			get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
			set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
			set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 TransformPoint (Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x != 0f ? v.x / s.x : v.x, s.y != 0f ? v.y / s.y : v.y, s.z != 0f ? v.z / s.z : v.z);
		}

		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				localRot = localRot * Quaternion.Euler(eulers);
			}
			else
			{
				rotation = Quaternion.Euler(eulers) * rotation;
			}
		}

		public void LookAt (Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

		/// <summary>
		/// The first descendant with that name, depth first.
		/// </summary>
		public Transform Find (string n)
		{
			foreach (Transform c in children)
			{
				if (c.name == n)
				{
					return c;
				}
				Transform found = c.Find(n);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// A UI object's transform; anchoredPosition is its local x and y.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal long resumeFrame;
		internal bool endOfFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }

	/// <summary>
	/// Holds nothing in this stub and AddComponent never reads it, whereas Unity adds the required
	/// component along with the one being added.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
}
