using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the scene, starts it, and turns each command into frames,
/// input and contacts. It holds no game logic.
/// </summary>
public class Host
{
	public const float FrameTime = 1f / 60f;

	public Host (string dataPath)
	{
		Engine.Reset(dataPath);
		Scene.Build();
		Engine.Start();
		Frames(1);
	}

	public bool quit => Application.isQuitting;

	/// <summary>
	/// The app ends, and keeps what it saved for the next start.
	/// </summary>
	public void Stop () => Engine.Stop();

	public void Frames (int n)
	{
		for (int i = 0; i < n && !quit; i++)
		{
			Engine.Frame(FrameTime);
		}
	}

	public void Wait (float seconds) => Frames((int)Math.Round(seconds / FrameTime));

	/// <summary>
	/// Presses and releases the screen away from the UI, by default at its centre.
	/// </summary>
	public void Tap (float x = 360f, float y = 640f)
	{
		EventSystem.current.pointerOverGameObject = null;
		Input.Press(new Vector3(x, y, 0f));
		Frames(1);
		Input.Release();
		Frames(1);
	}

	public void Hold ()
	{
		EventSystem.current.pointerOverGameObject = null;
		Input.Press(new Vector3(360f, 640f, 0f));
		Frames(1);
	}

	public void Release ()
	{
		Input.Release();
		Frames(1);
	}

	public void Key ()
	{
		Input.PressKey(KeyCode.Escape);
		Frames(1);
	}

	/// <summary>
	/// Presses a UI object: pointer down to its handlers for a frame; Click then lets it go.
	/// </summary>
	public GameObject PointerDown (string name)
	{
		GameObject go = Get(name);
		if (!go.activeInHierarchy)
		{
			Debug.Log(name + " is not on screen");
			return null;
		}
		EventSystem.current.pointerOverGameObject = go;
		Input.Press(new Vector3(360f, 640f, 0f));
		foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>())
		{
			handler.OnPointerDown(new PointerEventData(EventSystem.current));
		}
		Frames(1);
		return go;
	}

	public void Click (string name)
	{
		GameObject go = PointerDown(name);
		if (go == null)
		{
			return;
		}
		Input.Release();
		foreach (IPointerUpHandler handler in go.GetComponents<IPointerUpHandler>())
		{
			handler.OnPointerUp(new PointerEventData(EventSystem.current));
		}
		Button button = go.GetComponent<Button>();
		if (button != null && button.interactable)
		{
			button.onClick.Invoke();
		}
		Frames(1);
		EventSystem.current.pointerOverGameObject = null;
	}

	/// <summary>
	/// An object by name; section&lt;N&gt;/CHILD is a child of the N-th section in play, start/CHILD
	/// one of the start section, item&lt;N&gt; the N-th shop item.
	/// </summary>
	public GameObject Find (string name)
	{
		string[] parts = name.Split('/', 2);
		if (parts.Length == 2)
		{
			LevelSectionManager levels = LevelSectionManager.Instance;
			LevelSection section = parts[0] == "start" ? levels.sectionStart
				: parts[0].StartsWith("section") && int.TryParse(parts[0].Substring(7), out int n) && n >= 0 && n < levels.sectionsInGame.Count ? levels.sectionsInGame[n] : null;
			return section?.transform.Find(parts[1])?.gameObject;
		}
		if (name.StartsWith("item") && int.TryParse(name.Substring(4), out int i))
		{
			ShopItem[] items = ShopManager.Instance.shopItems;
			return i >= 0 && i < items.Length ? items[i].gameObject : null;
		}
		return GameObject.Find(name);
	}

	GameObject Get (string name) => Find(name) ?? throw new ArgumentException("no object " + name);

	/// <summary>
	/// One line for an object: active or not, world position, z rotation, scale, and what its
	/// body, constant force, particles, sound and camera hold.
	/// </summary>
	public string Show (string name)
	{
		GameObject go = Get(name);
		Transform t = go.transform;
		string F (float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
		StringBuilder s = new StringBuilder(go.name).Append(go.activeInHierarchy ? " active" : " inactive")
			.Append(" | position ").Append(t.position.ToString())
			.Append(" | rotation ").Append(F(t.rotation.eulerAngles.z))
			.Append(" | scale ").Append(t.lossyScale.ToString());
		if (go.GetComponent<Rigidbody2D>() is Rigidbody2D body)
		{
			s.Append(" | velocity ").Append(body.velocity.ToString()).Append(" angular ").Append(F(body.angularVelocity))
				.Append(" mass ").Append(F(body.mass)).Append(body.isKinematic ? " kinematic" : "");
		}
		if (go.GetComponent<ConstantForce2D>() is ConstantForce2D force)
		{
			s.Append(" | force ").Append(force.force.ToString());
		}
		if (go.GetComponent<ParticleSystem>() is ParticleSystem particles)
		{
			s.Append(" | particles ").Append(particles.particleCount);
		}
		if (go.GetComponent<AudioSource>() is AudioSource audio)
		{
			s.Append(" | pitch ").Append(F(audio.pitch)).Append(audio.mute ? " muted" : "").Append(audio.isPlaying ? " playing" : "");
		}
		if (go.GetComponent<Camera>() is Camera camera)
		{
			s.Append(" | size ").Append(F(camera.orthographicSize));
		}
		return s.AppendLine().ToString();
	}

	/// <summary>
	/// Runs one command; false for a command it does not know or an object it cannot find.
	/// </summary>
	public bool Run (string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
		{
			return true;
		}
		float F (int k) => float.Parse(w[k], CultureInfo.InvariantCulture);
		try
		{
			switch (w[0])
			{
				case "frames": Frames(int.Parse(w[1], CultureInfo.InvariantCulture)); return true;
				case "wait": Wait(F(1)); return true;
				case "tap": if (w.Length > 2) Tap(F(1), F(2)); else Tap(); return true;
				case "hold": Hold(); return true;
				case "release": Release(); return true;
				case "key" when w.Length > 1 && w[1] == "escape": Key(); return true;
				case "press": PointerDown(w[1]); return true;
				case "click": Click(w[1]); return true;
				case "show": Console.Write(Show(w[1])); return true;
				case "pause": Engine.SendToAll("OnApplicationPause", true); return true;
				case "screen": Console.Write(Screen()); return true;
				case "quit": Application.Quit(); return true;
				case "move":
					Transform moved = Get(w[1]).transform;
					if (w.Length > 5)
					{
						moved.GetComponent<Rigidbody2D>().velocity = new Vector2(F(4), F(5));
					}
					moved.position = new Vector3(F(2), F(3), moved.position.z);
					return true;
				case "trigger": Engine.Trigger(Get(w[1]), Get(w[2])); return true;
				case "collide": Engine.Collide(Get(w[1]), Get(w[2]), F(3)); return true;
				case "leave": Engine.Leave(Get(w[1]), Get(w[2])); return true;
			}
		}
		catch (Exception e) when (e is NullReferenceException || e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("cannot run: " + line);
			return false;
		}
		Console.WriteLine("unknown command: " + line);
		return false;
	}

	/// <summary>
	/// One status line, then each active UI object under each canvas, indented by depth, with its
	/// text, its scale when not 1, the corner colours of a graphic with a mesh effect, and the
	/// animation it plays.
	/// </summary>
	public string Screen ()
	{
		StringBuilder s = new StringBuilder();
		LevelSectionManager levels = LevelSectionManager.Instance;
		Egg egg = Car.Instance.eggAttached;
		s.Append("state ").Append(GameLogic.Instance.state)
			.Append(" | score ").Append(ScoreManager.Instance.playerScore)
			.Append(" | best ").Append(ScoreManager.Instance.playerBestScore)
			.Append(" | coins ").Append(ScoreManager.Instance.coinAvailable)
			.Append(" | car ").Append(Car.Instance.tr.position.ToString())
			.Append(" | egg ").Append(egg != null ? egg.tr.position.ToString() : "-")
			.Append(" | camera x ").Append(GameCamera.Instance.tr.position.x.ToString("F1", CultureInfo.InvariantCulture))
			.Append(" | sections");
		foreach (LevelSection section in new[] { levels.sectionStart }.Concat(levels.sectionsInGame))
		{
			s.Append(' ').Append(section.sectionID).Append('@').Append(section.transform.position.x.ToString("F0", CultureInfo.InvariantCulture));
		}
		s.AppendLine();
		foreach (Canvas canvas in GameObject.FindObjectsOfType<Canvas>())
		{
			if (canvas.gameObject.activeInHierarchy && canvas.transform.parent?.GetComponentInParent<Canvas>() == null)
			{
				Print(s, canvas.transform, 0);
			}
		}
		return s.ToString();
	}

	static void Print (StringBuilder s, Transform t, int depth)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		s.Append(' ', depth * 2).Append(t.name);
		if (t.GetComponent<Text>() is Text text)
		{
			s.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
		}
		if (t.localScale.x != 1f)
		{
			s.Append(" scale ").Append(t.localScale.x.ToString("0.0#", CultureInfo.InvariantCulture));
		}
		if (t.GetComponent<Graphic>() is Graphic graphic && t.GetComponent<BaseMeshEffect>() != null)
		{
			s.Append(" colours ").Append(string.Join(" ", graphic.BuildMesh().Select(v => v.color.ToString())));
		}
		if (t.GetComponent<Animation>() is Animation anim && anim.isPlaying)
		{
			s.Append(" (").Append(anim.clip).Append(')');
		}
		s.AppendLine();
		for (int i = 0; i < t.childCount; i++)
		{
			Print(s, t.GetChild(i), depth + 1);
		}
	}
}

public static class Program
{
	/// <summary>
	/// dotnet run --project example [--data DIR]: one command a line from standard input until
	/// its end or quit.
	/// </summary>
	public static int Main (string[] args)
	{
		int i = Array.IndexOf(args, "--data");
		string data = i >= 0 && i + 1 < args.Length ? args[i + 1] : "save";
		Host host = new Host(Path.GetFullPath(data));
		string line;
		while (!host.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			host.Run(line);
		}
		host.Stop();
		return 0;
	}
}
