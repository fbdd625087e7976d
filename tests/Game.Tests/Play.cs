// Shared test helper: one game session through the host's Runner, with its own PlayerPrefs file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play
{
	static readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	public readonly Runner Runner;
	public readonly string Prefs;
	readonly StringWriter log = new StringWriter();

	static Play()
	{
		Directory.CreateDirectory(Dir);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(Dir, true);
	}

	/// <summary>Starts the host (FrontEnd loaded, 1 s run) on a fresh prefs file, or on the one given.</summary>
	public Play(string prefs = null, bool debug = false, int width = 480, int height = 320)
	{
		Prefs = prefs ?? Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".txt");
		// The game's statics outlive a session in one process; a launch starts them afresh.
		Interface.Stars = Interface.MissionNumber = Interface.AircraftNumberIndex = CubeTarget.CubesDestroyed = 0;
		Interface.CampaignMode = AchievementPopup.Latch = false;
		Runner = new Runner(new RunnerOptions { Prefs = Prefs, Debug = debug, Width = width, Height = height, Output = log });
	}

	/// <summary>Runs host commands (lines or ';'-separated); returns what they wrote. Host or engine errors fail the test.</summary>
	public string Do(string script)
	{
		int from = log.GetStringBuilder().Length;
		foreach (string line in script.Split('\n', ';'))
			Runner.Execute(line);
		string s = log.ToString().Substring(from);
		Assert.DoesNotContain("error:", s);
		Assert.DoesNotContain("Error:", s);
		return s;
	}

	/// <summary>The host's screen listing, one line each.</summary>
	public string Screen { get { return string.Join("\n", Runner.ScreenLines()); } }

	public string Log { get { return log.ToString(); } }

	/// <summary>The live object of that name (the newest when several).</summary>
	public static GameObject Obj(string name)
	{
		return EngineHost.SceneObjects().LastOrDefault(g => g.name == name);
	}

	/// <summary>The text of the named screen element.</summary>
	public static string Text(string name)
	{
		return Obj(name).guiText.text;
	}
}
