// Stand-in for the Unity engine's sound, animation, particles, cameras, lights, materials and
// textures. No drawing: a sound logs its clip's name, an animation holds the clip it plays,
// particles are counted, and a camera's render fills its target with its background colour.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	/// <summary>
	/// A blank placeholder clip: only its name.
	/// </summary>
	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool mute;
		public bool isPlaying;

		/// <summary>
		/// Logs "sound NAME", with the pitch when it is not 1, unless muted.
		/// </summary>
		public void Play ()
		{
			isPlaying = true;
			if (!mute && clip != null)
			{
				Debug.Log("sound " + clip.name + (Math.Abs(pitch - 1f) > 0.001f ? " pitch " + pitch.ToString("0.0#", CultureInfo.InvariantCulture) : ""));
			}
		}

		public void Stop () => isPlaying = false;
	}

	public class Animation : Behaviour
	{
		public string clip;
		public bool isPlaying;

		public bool Play (string animation)
		{
			clip = animation;
			isPlaying = true;
			return true;
		}

		public void Stop () => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public float time;
		public Color startColor;
		public int particleCount;

		public void Emit (int count) => particleCount += count;
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows = LightShadows.Soft;
	}

	/// <summary>
	/// Marks the root of a UI tree; the host prints what is under each active one.
	/// </summary>
	public class Canvas : Behaviour { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color color;

		public Material (string name) { this.name = name; }

		public void SetColor (string propertyName, Color value) => colors[propertyName] = value;
	}

	public class Texture : Object
	{
		public int width, height;
		internal Color32[] pixels;

		internal Texture (int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		public Color32 GetPixel (int x, int y) => pixels[y * width + x];
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture (int width, int height, int depth) : base(width, height) { }
	}

	public enum TextureFormat { ARGB32 }

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }

		/// <summary>
		/// Copies a rectangle of RenderTexture.active to (destX, destY).
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY)
		{
			RenderTexture src = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					pixels[(destY + y) * width + destX + x] = src.GetPixel((int)source.x + x, (int)source.y + y);
				}
			}
		}

		public void Apply () { }

		public byte[] EncodeToPNG ()
		{
			byte[] data = pixels.SelectMany(c => new[] { c.r, c.g, c.b, c.a }).ToArray();
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		/// <summary>
		/// The active camera tagged MainCamera.
		/// </summary>
		public static Camera main =>
			Engine.objects.Where(o => o.CompareTag("MainCamera") && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		/// <summary>
		/// Fills the target texture with the background colour: nothing else is drawn.
		/// </summary>
		public void Render ()
		{
			if (targetTexture != null)
			{
				Array.Fill(targetTexture.pixels, (Color32)backgroundColor);
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float k = 2f * orthographicSize / Screen.height;
			return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
		}
	}
}
