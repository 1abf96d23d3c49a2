// Stand-in for the Unity engine's UI: graphics, texts, images, buttons and mesh effects. No
// drawing: a graphic's mesh is a quad of its rect, handed to each mesh effect on its object when
// the host prints the screen, as the UI rebuild does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		float fadeFrom = 1f, fadeTo = 1f, fadeStart, fadeDuration;

		/// <summary>
		/// The alpha of the last cross fade: from where it stood to its target, evenly over its
		/// duration of game time (the game's only unscaled fade lasts no time).
		/// </summary>
		public float alpha => fadeDuration <= 0f ? fadeTo : fadeFrom + (fadeTo - fadeFrom) * Math.Clamp((Time.time - fadeStart) / fadeDuration, 0f, 1f);

		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale)
		{
			fadeFrom = this.alpha;
			fadeTo = alpha;
			fadeDuration = duration;
			fadeStart = Time.time;
		}

		/// <summary>
		/// The quad of this graphic's rect in its colour, after every enabled mesh effect on its
		/// object has modified it.
		/// </summary>
		public List<UIVertex> BuildMesh ()
		{
			Vector2 size = ((RectTransform)transform).sizeDelta / 2f;
			VertexHelper helper = new VertexHelper();
			foreach (Vector2 corner in new[] { new Vector2(-size.x, -size.y), new Vector2(-size.x, size.y), new Vector2(size.x, size.y), new Vector2(size.x, -size.y) })
			{
				helper.verts.Add(new UIVertex { position = corner, color = color });
			}
			foreach (Component c in gameObject.components)
			{
				if (c is BaseMeshEffect effect && effect.enabled)
				{
					effect.ModifyMesh(helper);
				}
			}
			return helper.verts;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic { }

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Button : UIBehaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// The calls a press runs. A call bound to a method of a scene object is kept as that
		/// object and method, so that a copy of the button calls the copy of its object.
		/// </summary>
		[Serializable]
		public class ButtonClickedEvent
		{
			public List<Call> calls = new List<Call>();

			public void AddListener (Action call) => calls.Add(new Call { target = call.Target as Object, method = call.Method, action = call });

			public void Invoke ()
			{
				foreach (Call c in calls.ToArray())
				{
					if (c.target != null)
					{
						c.method.Invoke(c.target, null);
					}
					else
					{
						c.action();
					}
				}
			}
		}

		[Serializable]
		public class Call
		{
			public Object target;
			public MethodInfo method;
			public Action action;
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh (VertexHelper vh);
	}

	public class VertexHelper
	{
		internal readonly List<UIVertex> verts = new List<UIVertex>();

		public int currentVertCount => verts.Count;

		/// <summary>
		/// The quad as two triangles.
		/// </summary>
		public void GetUIVertexStream (List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in new[] { 0, 1, 2, 2, 3, 0 })
			{
				stream.Add(verts[i]);
			}
		}

		public void PopulateUIVertex (ref UIVertex vertex, int i) => vertex = verts[i];

		public void SetUIVertex (UIVertex vertex, int i) => verts[i] = vertex;
	}
}

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}
