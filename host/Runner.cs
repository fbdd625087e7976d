// The runner plays the Unity player's part for one session: resets the engine stand-in, registers the
// scenes and prefabs, loads "FrontEnd", runs frames, feeds touches, keys and tilt from commands and
// lists what is on the screen. Tests use it in-process; Program reads its commands from a script.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class RunnerOptions
{
	/// <summary>The PlayerPrefs file; null keeps them in memory only.</summary>
	public string Prefs = "PlayerPrefs.txt";
	public bool Debug;
	public int Width = 480, Height = 320;
	public int Seed;
	/// <summary>Time run after the first scene loads, as the player's start-up.</summary>
	public float StartSeconds = 1f;
	/// <summary>Time run after tap, hold, drag and open, so the screen has settled when listed.</summary>
	public float SettleSeconds = 0.4f;
	/// <summary>Where log lines and listings go (none when null).</summary>
	public TextWriter Output;
}

public class Runner
{
	static Runner current;
	static bool hooked;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public readonly RunnerOptions Settings;
	public readonly TextWriter Output;

	public Runner(RunnerOptions settings = null)
	{
		Settings = settings ?? new RunnerOptions();
		Output = Settings.Output ?? TextWriter.Null;
		current = this;
		if (!hooked)
		{
			hooked = true;
			EngineHost.LogWritten += line => current.Output.WriteLine("log: " + line);
		}
		EngineHost.Reset();
		EngineHost.SetScreen(Settings.Width, Settings.Height);
		EngineHost.PrefsFile = Settings.Prefs;
		EngineHost.DebugBuild = Settings.Debug;
		EngineHost.SetSeed(Settings.Seed);
		Prefabs.Clear();
		FrontEnd.Register();
		Levels.Register();
		EngineHost.LoadScene("FrontEnd");
		Wait(Settings.StartSeconds);
	}

	/// <summary>Runs frames for that long (whole frames of EngineHost.FrameTime).</summary>
	public void Wait(float seconds)
	{
		for (int i = Frames(seconds); i > 0; i--)
			EngineHost.Step();
	}

	static int Frames(float seconds)
	{
		return System.Math.Max(0, (int)System.Math.Round(seconds / EngineHost.FrameTime));
	}

	static float F(string s)
	{
		return float.Parse(s, Inv);
	}

	/// <summary>Runs one command line (see DESIGN.md "Host commands"); problems are written as "error: ..." lines.</summary>
	public void Execute(string line)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0)
			line = line.Substring(0, hash);
		string[] a = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return;
		try
		{
			Run(a);
		}
		catch (System.Exception e)
		{
			Output.WriteLine("error: " + line.Trim() + ": " + e.GetType().Name + ": " + e.Message);
		}
	}

	void Run(string[] a)
	{
		Vector2 p;
		switch (a[0])
		{
			case "tap":
				if (Point(a, 1, a.Length - 1, out p))
					Touch(p, p, 0f, TouchPhase.Stationary);
				break;
			case "hold":
				if (Point(a, 1, a.Length - 2, out p))
					Touch(p, p, F(a[a.Length - 1]), TouchPhase.Stationary);
				break;
			case "drag":
				Touch(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), a.Length > 5 ? F(a[5]) : 0.5f, TouchPhase.Moved);
				break;
			case "key":
				KeyCode k = (KeyCode)System.Enum.Parse(typeof(KeyCode), a[1], true);
				EngineHost.SetKey(k, true);
				for (int i = System.Math.Max(1, a.Length > 2 ? Frames(F(a[2])) : 1); i > 0; i--)
					EngineHost.Step();
				EngineHost.SetKey(k, false);
				break;
			case "tilt":
				EngineHost.SetAcceleration(new Vector3(F(a[1]), F(a[2]), F(a[3])));
				break;
			case "wait":
				Wait(F(a[1]));
				break;
			case "load":
				EngineHost.LoadScene(a[1]);
				break;
			case "open":
				GameObject fe = GameObject.FindWithTag("FEControl");
				if (fe == null)
				{
					Output.WriteLine("error: open " + a[1] + ": no FEControl in this scene");
					return;
				}
				((FEControl)fe.GetComponent(typeof(FEControl))).ChangeScreen((FEControl.Screens)System.Enum.Parse(typeof(FEControl.Screens), a[1], true));
				Wait(Settings.SettleSeconds);
				break;
			case "screen":
				Output.WriteLine("--- screen: " + Application.loadedLevelName);
				foreach (string s in ScreenLines())
					Output.WriteLine(s);
				Output.WriteLine("---");
				break;
			default:
				Output.WriteLine("error: unknown command: " + string.Join(" ", a));
				break;
		}
	}

	/// <summary>a[from..count) is "X Y" in pixels or the NAME of a GUI element (its image's centre).</summary>
	bool Point(string[] a, int from, int count, out Vector2 p)
	{
		p = Vector2.zero;
		if (count == 2)
		{
			p = new Vector2(F(a[from]), F(a[from + 1]));
			return true;
		}
		GUITexture t = Find(a[from]);
		if (t == null)
		{
			Output.WriteLine("error: " + a[0] + ": no GUI element named " + a[from]);
			return false;
		}
		Rect r = EngineHost.ScreenRect(t);
		p = new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);
		return true;
	}

	/// <summary>The newest active object of that name with an enabled GUITexture.</summary>
	public static GUITexture Find(string name)
	{
		GUITexture found = null;
		foreach (GameObject go in EngineHost.SceneObjects())
		{
			if (go.name != name || !go.active)
				continue;
			GUITexture t = (GUITexture)go.GetComponent(typeof(GUITexture));
			if (t != null && t.enabled)
				found = t;
		}
		return found;
	}

	/// <summary>Finger 0: Began at from; then for that long Moved towards to (or Stationary); Ended at to; removed.</summary>
	void Touch(Vector2 from, Vector2 to, float seconds, TouchPhase between)
	{
		EngineHost.SetTouch(0, from, TouchPhase.Began);
		EngineHost.Step();
		int n = Frames(seconds);
		if (between == TouchPhase.Moved)
			n = System.Math.Max(1, n);
		for (int i = 1; i <= n; i++)
		{
			EngineHost.SetTouch(0, between == TouchPhase.Moved ? from + (to - from) * ((float)i / n) : from, between);
			EngineHost.Step();
		}
		EngineHost.SetTouch(0, to, TouchPhase.Ended);
		EngineHost.Step();
		EngineHost.RemoveTouch(0);
		Wait(Settings.SettleSeconds);
	}

	/// <summary>
	/// What is on screen, top to bottom: GUI elements (GUIText with text, GUITexture with a texture,
	/// not fully transparent, on an active object, on the screen) as
	/// <c>gui NAME "TEXT" (x,y) [x,y wxh]</c> (text anchor point, image pixel rect), then text meshes
	/// with their world position, left to right, then the activity indicator when it spins.
	/// </summary>
	public List<string> ScreenLines()
	{
		List<KeyValuePair<float, string>> gui = new List<KeyValuePair<float, string>>();
		List<KeyValuePair<Vector3, string>> meshes = new List<KeyValuePair<Vector3, string>>();
		int w = Screen.width, h = Screen.height;
		foreach (GameObject go in EngineHost.SceneObjects())
		{
			if (!go.active)
				continue;
			GUIText text = (GUIText)go.GetComponent(typeof(GUIText));
			GUITexture tex = (GUITexture)go.GetComponent(typeof(GUITexture));
			TextMesh mesh = (TextMesh)go.GetComponent(typeof(TextMesh));
			string s = "";
			float top = float.MinValue;
			if (text != null && text.enabled && text.color.a > 0f && !string.IsNullOrEmpty(text.text))
			{
				// Nothing is drawn, so the block's height is taken as 16 pixels a line about its anchor.
				Vector2 q = EngineHost.ScreenPoint(text);
				float height = 16f * text.text.Split('\n').Length, above = height * ((int)text.anchor / 3) * 0.5f;
				if (q.x >= 0 && q.x <= w && q.y + above > 0 && q.y + above - height < h)
				{
					s += string.Format(Inv, " \"{0}\" ({1:0},{2:0})", Escape(text.text), q.x, q.y);
					top = q.y;
				}
			}
			if (tex != null && tex.enabled && tex.texture != null && tex.color.a > 0f)
			{
				Rect r = EngineHost.ScreenRect(tex);
				if (r.x < w && r.x + r.width > 0 && r.y < h && r.y + r.height > 0)
				{
					s += string.Format(Inv, " [{0:0},{1:0} {2:0}x{3:0}]", r.x, r.y, r.width, r.height);
					top = Mathf.Max(top, r.y + r.height);
				}
			}
			if (s.Length > 0)
				gui.Add(new KeyValuePair<float, string>(top, "gui  " + go.name + s));
			if (mesh != null && !string.IsNullOrEmpty(mesh.text))
			{
				Renderer ren = (Renderer)go.GetComponent(typeof(Renderer));
				if (ren != null && !ren.enabled)
					continue;
				Vector3 v = go.transform.position;
				Transform parent = go.transform.parent;
				meshes.Add(new KeyValuePair<Vector3, string>(v, string.Format(Inv, "mesh {0}{1} \"{2}\" ({3:0.##},{4:0.##},{5:0.##})",
					parent != null ? parent.name + "/" : "", go.name, Escape(mesh.text), v.x, v.y, v.z)));
			}
		}
		// OrderBy is stable: equal places keep creation order.
		List<string> lines = gui.OrderByDescending(kv => kv.Key).Select(kv => kv.Value).ToList();
		lines.AddRange(meshes.OrderBy(kv => Mathf.Round(kv.Key.x)).ThenByDescending(kv => kv.Key.y).Select(kv => kv.Value));
		if (EngineHost.SpinnerShown)
			lines.Add("spinner");
		return lines;
	}

	static string Escape(string s)
	{
		return s.Replace("\r", "").Replace("\n", "\\n");
	}
}
