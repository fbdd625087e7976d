// The in-level jobs of JOBS.md (G1..G14) played through the host's level scenes as a player would, then the rules
// of the first commit's level scripts that those jobs rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the level scenes through Play sessions and checks Aircraft, GameController, Statistics,
/// Interface and PlayerPrefs after each command chain. The later tests call single methods such as
/// CannonHit or StartMissile directly to pin down the rules that the play tests rely on. Level1 and
/// Finish are the shared setups: Level1 loads level 1 and waits a second, while Finish injects a
/// score and a star count and then presses Q. Messenger listeners added by a test are removed in
/// finally blocks so their counts cannot leak into other tests. Loops that step the engine until
/// something appears are bounded at 300 steps.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// These read the current instances on every access, so after a restart they refer to the new
	/// level's objects.
	/// </summary>
	static Aircraft Player { get { return GameController.instance.PlayerAircraft; } }
	static Statistics Stats { get { return Interface.instance.Stats; } }

	/// <summary>A fresh session with level 1 loaded for a second (the aircraft waits on the runway), then the commands.</summary>
	static Play Level1(string then = "")
	{
		Play p = new Play();
		p.Do("load 0_Level1; wait 1; " + then);
		return p;
	}

	static T[] All<T>() where T : Component
	{
		// Returns component T from every active scene object, skipping objects that lack it.
		// Objects that are switched off are never returned.
		return EngineHost.SceneObjects().Where(o => o.active).Select(o => (T)o.GetComponent(typeof(T))).Where(c => c != null).ToArray();
	}

	[Fact]
	public void G1_TakeOffClimbAndTurn_LandOnTheRunway_RestockedAndRepaired()
	{
		// Space starts the take-off. The weapon buttons appear only once the state reaches Flying,
		// 2 s later.
		Play p = Level1("key Space");
		Aircraft a = Player;
		Assert.Equal("TakeOff", Play.Text("HudMessage"));
		Assert.DoesNotContain("gui  missile", p.Screen);
		p.Do("wait 2");
		Assert.Equal(Aircraft._AirplaneStaes.Flying, a.State);
		Assert.Contains("gui  missile", p.Screen);
		Assert.Contains("gui  cannon", p.Screen);
		float y = a.transform.position.y;
		// The DownArrow climb must gain more than 2 units of height. One missile leaves 9 of 10.
		// The LeftArrow turn ends with a heading between 300 and 355 degrees, which is left of
		// north.
		p.Do("key DownArrow 1.5; wait 2; key LeftShift 1; tap missile; key LeftArrow 0.5");
		Assert.True(a.transform.position.y > y + 2f);
		Assert.InRange(a.transform.eulerAngles.y, 300f, 355f);
		Assert.Equal(9, a.Missiles);
		// The turn back and the tilted descent line up on the runway. By the time of the assert
		// the aircraft has lost some health, which the runway must later repair.
		p.Do("key LeftArrow 2.8; wait 1; tilt 0.2 0 -1; wait 4.5; tilt 0.13 0 -1; wait 1");
		Assert.True(a.Health < 1f);
		p.Do("wait 3");
		Assert.Equal("Landing", Play.Text("HudMessage"));
		p.Do("tilt 0 0 -1; wait 3");
		Assert.Equal("Ready For TakeOff", Play.Text("HudMessage"));
		Assert.Equal(Aircraft._AirplaneStaes.Landeded, a.State);
		// Landing restocks to the full 500 rounds and 10 missiles and repairs health to 1, as the
		// Runway test checks step by step.
		Assert.Equal(new[] { 500, 10 }, new[] { a.Cannon, a.Missiles });
		Assert.Equal(1f, a.Health);
		Assert.DoesNotContain("gui  missile", p.Screen);
	}

	[Fact]
	public void G2_GroundContactCostsHealth_DeathGivesTheFailureDebriefing_TapReturnsToFrontEnd()
	{
		Play p = Level1("key Space; wait 1; key LeftArrow 0.8; wait 4; key UpArrow 0.6; wait 1");
		Aircraft a = Player;
		Assert.False(a.OnRunWay);
		// The first ground contact costs 20%, too little to start the smoke.
		Assert.StartsWith("Health 80%", Play.Text("HudData"));
		Assert.False(a.Smoke.emit);
		p.Do("key UpArrow 5");
		Assert.True(a.Smoke.emit);
		Assert.StartsWith("Health 0%", Play.Text("HudData"));
		// Once health is 0, the thrust control is taken off the screen. The failure debriefing
		// follows within 8 s.
		Assert.DoesNotContain("gui  thrust", p.Screen);
		p.Do("wait 8");
		Assert.Equal("Mission Over!\n\nStatus : Failure!\n\n\nPilot : Deceased!\n", Play.Text("Debriefing"));
		p.Do("tap 240 160; wait 2");
		Assert.Equal("FrontEnd", Application.loadedLevelName);
		Assert.Contains("gui  Quick \"Start\"", p.Screen);
	}

	[Fact]
	public void G3_MarkerFlashesAndLocksAfterASecond_MissileDestroysTheLockedTarget_Counted()
	{
		Play p = new Play();
		p.Do("load 0_Level1");
		GameController gc = GameController.instance;
		// A marker counts as flashing while its sprite's alpha is exactly 1.
		Func<Target, bool> flashing = m => ((PackedSprite)m.GetComponent(typeof(PackedSprite))).color.a == 1f;
		for (int i = 0; i < 300 && !All<Target>().Any(flashing); i++)
			EngineHost.Step();
		// Only one marker may flash at a time.
		Assert.Equal(1, All<Target>().Count(flashing));
		p.Do("wait 0.9");
		Assert.True(gc.CurrentMissileLock == null);
		// The lock lands between 0.9 and 1.2 s after flashing begins.
		p.Do("wait 0.3");
		GameObject locked = gc.CurrentMissileLock.gameObject;
		Assert.Contains("gui  MissileLock", p.Screen);
		int fired = Stats.MissilesFired, hit = Stats.MissilesHit, cubes = CubeTarget.CubesDestroyed;
		p.Do("key Space; wait 1; tap missile");
		Assert.Equal(fired + 1, Stats.MissilesFired);
		Assert.Equal(9, Player.Missiles);
		p.Do("wait 6");
		// Unity's overloaded == makes a destroyed object compare equal to null.
		Assert.True(locked == null);
		Assert.Equal(cubes + 1, CubeTarget.CubesDestroyed);
		Assert.Equal(hit + 1, Stats.MissilesHit);
		// The hit count is written to prefs at once, not only when the level ends.
		Assert.Equal(hit + 1, PlayerPrefs.GetInt("MissilesHit"));
	}

	[Fact]
	public void G4_CannonRoundsDrop_TheCubeAheadChangesColourAndBursts_HitsCounted()
	{
		Play p = Level1("hold thrust 9");
		// The cube at x 0, z 55 lies straight ahead of the runway.
		CubeTarget cube = All<CubeTarget>().First(c => c.transform.position.x == 0f && c.transform.position.z == 55f);
		int fired = Stats.CannonFired, hits = Stats.CannonHit;
		p.Do("key LeftShift 2");
		Assert.InRange(cube.Energy, 0.1f, 0.9f);
		// The cube's red channel tracks 1 minus its Energy, checked to one decimal.
		Assert.Equal(1f - cube.Energy, cube.renderer.material.color.r, 1);
		// Two seconds of fire count 60 rounds, which is 30 a second.
		Assert.Equal(fired + 60, Stats.CannonFired);
		Assert.Equal(Stats.CannonHit, PlayerPrefs.GetInt("CannonHit"));
		p.Do("key LeftShift 5");
		Assert.True(cube == null);
		// Across the 7 s of fire, between 100 and 150 rounds hit before the cube bursts.
		Assert.InRange(Stats.CannonHit - hits, 100, 150);
		Assert.True(Player.Cannon < 400);
	}

	[Fact]
	public void G6_PauseStopsTimeAndShowsTheMenu_ResumeRestartAndQuit()
	{
		Play p = Level1("key Space; wait 2; tap button");
		Vector3 at = Player.transform.position;
		// The pause button sets timeScale to 0, so waits leave the aircraft where it was.
		Assert.Equal(0f, Time.timeScale);
		p.Do("wait 2");
		Assert.True(at == Player.transform.position);
		foreach (string item in new[] { "pause1 \"Paused\"", "resume \"Resume\"", "restart \"Restart\"", "quit \"Quit\"" })
			Assert.Contains(item, p.Screen);
		p.Do("tap resume; wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Player.transform.position.z > at.z);
		Assert.DoesNotContain("Paused", p.Screen);
		GameController old = GameController.instance;
		// Declining the restart with rno returns to the paused menu.
		p.Do("tap button; tap restart; tap rno");
		Assert.Contains("resume \"Resume\"", p.Screen);
		p.Do("tap restart; wait 1");
		Assert.Contains("restart1 \"Restart?\"", p.Screen);
		// Collects the dump lines of the restart prompt and its yes button. Tapping the prompt
		// label must leave both lines unchanged.
		Func<string[]> confirm = () => p.Screen.Split('\n').Where(l => l.Contains(" restart1 ") || l.Contains(" ryes ")).ToArray();
		string[] shown = confirm();
		p.Do("tap restart1");
		Assert.Equal(shown, confirm());
		p.Do("tap ryes; wait 2");
		// Confirming reloads the scene: the old GameController is destroyed, timeScale is back at
		// 1 and the aircraft waits on the runway again.
		Assert.True(old == null);
		Assert.Equal("0_Level1", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Aircraft._AirplaneStaes.Landeded, Player.State);
		p.Do("tap button; tap quit");
		Assert.Contains("quit1 \"Quit Game?\"", p.Screen);
		p.Do("tap yes; wait 2");
		Assert.Equal("FrontEnd", Application.loadedLevelName);
	}

	[Fact]
	public void G10_DebriefingCountsScoreAndStars_UnlocksAndSaves_TapBackToTheCardsNewBest()
	{
		Play p = new Play();
		// The full menu path leads through mission select, model, briefing and loading, and wait 4
		// covers the loading.
		p.Do("tap 240 160; tap Quick; tap Fly; tap Fly; wait 3; tap Fly; wait 4");
		Assert.Equal("0_Level1", Application.loadedLevelName);
		// Level 1's own script is not in the first commit: its result is given here; Q is Debriefing's finish key.
		GameController.instance.ScoreInterface.AddScore(1200);
		Interface.Stars = 2;
		p.Do("key Q; wait 5");
		Assert.Equal("Well done Pilot!\n\nTotal Score 1200\n\nYour Mission Rating\n", Play.Text("Debriefing"));
		// With 2 stars the first two star textures are gray and the third is not.
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Play.Obj("Star" + i).guiTexture.color == Color.gray));
		Assert.Contains("GameCenter: score 1200 reported to mission1.solronia", p.Log);
		p.Do("wait 4");
		Assert.Equal("Rewards!\n\nJet Fighter", Play.Text("Debriefing"));
		p.Do("wait 6");
		Assert.Equal("Rewards!\n\nUnlocking Target Practice", Play.Text("Debriefing"));
		p.Do("wait 3");
		string saved = File.ReadAllText(p.Prefs);
		// The prefs file stores tab-separated key-value lines. Mission keys count from 0, so the
		// first mission saves as Level0 and Level1UnLocked opens the second.
		foreach (string s in new[] { "Level0BestScore\t1200", "Level0BestStars\t2", "Level1UnLocked\t1", "AircraftJet FighterLocked\t0" })
			Assert.Contains(s, saved);
		p.Do("tap 240 160; wait 2; tap Quick");
		Assert.Contains("0Level/Score \"Score 1200\"", p.Screen);
		Assert.Contains("1Level/Desc \"Target Practice\"", p.Screen);
		SelectMissionIcon card = (SelectMissionIcon)Play.Obj("0Level").GetComponent(typeof(SelectMissionIcon));
		// The card's star animations read on, on, off for 2 stars out of 3.
		Assert.Equal(new[] { "on", "on", "off" }, card.Stars.Select(s => s.animName));
	}

	[Fact]
	public void G12_CameraButtonCyclesFollowAndCockpit_ChoiceSaved_PauseOrbits_ResumeFollows()
	{
		Play p = Level1("key Space; wait 2");
		CameraController cam = (CameraController)Camera.main.GetComponent(typeof(CameraController));
		Assert.True((cam.transform.position - Player.FollowCamera.position).magnitude < 1f);
		p.Do("tap camera");
		Assert.Contains("camera \"Cockpit\"", p.Screen);
		// Cockpit mode places the camera exactly at CockpitCam and saves 1 under UserCamera. The
		// next tap goes back to Follow and saves 0.
		Assert.True(cam.transform.position == Player.CockpitCam.position);
		Assert.Equal(1, PlayerPrefs.GetInt("UserCamera"));
		p.Do("tap camera");
		Assert.Equal(CameraController.CameraModes.Follow, cam.Mode);
		Assert.Equal(0, PlayerPrefs.GetInt("UserCamera"));
		p.Do("tap button");
		Vector3 at = cam.transform.position, plane = Player.transform.position;
		p.Do("wait 1");
		Assert.True((cam.transform.position - at).magnitude > 0.1f);
		Assert.True(plane == Player.transform.position);
		// While paused the camera moves more than 0.1 units and keeps the frozen plane centred. A
		// dot product above 0.99 means within about 8 degrees.
		Assert.True(Vector3.Dot(cam.transform.forward, (plane - cam.transform.position).normalized) > 0.99f);
		p.Do("tap resume; wait 1");
		Assert.Equal(CameraController.CameraModes.Follow, cam.Mode);
		Assert.True((cam.transform.position - Player.FollowCamera.position).magnitude < 1f);
	}

	[Fact]
	public void G13_HudCountsFollowFiringAndHits_HiddenAtTheDebriefing()
	{
		Play p = Level1();
		Assert.Equal("Health 100%\nCannon 500\nMissiles 10", Play.Text("HudData"));
		p.Do("hold thrust 11; hold cannon 1; wait 0.5; tap missile");
		Aircraft a = Player;
		Assert.True(a.Cannon < 500 && a.Missiles == 9 && a.Health < 1f);
		// Health is shown rounded up: 0.985 appears as 99%.
		Assert.Equal("Health " + Mathf.CeilToInt(a.Health * 100f) + "%\nCannon " + a.Cannon + "\nMissiles 9", Play.Text("HudData"));
		p.Do("key Q; wait 0.1");
		// Q finishes the level, and the HUD is gone within 0.1 s.
		Assert.DoesNotContain("HudData", p.Screen);
	}

	[Fact]
	public void G14_TheHundredthMissileCompletesTheAchievement_ProgressReported_PopupOnce()
	{
		Play first = new Play();
		// Written into the first session's prefs, so the second session starts with 99 missiles
		// fired.
		PlayerPrefs.SetInt("MissilesFired", 99);
		Play p = new Play(first.Prefs);
		int popups = 0;
		Callback shown = () => popups++;
		Messenger.AddListener("AchievementPopupOn", shown);
		try
		{
			p.Do("load 0_Level1; wait 1; key Space; wait 2; tap missile");
			GameCenterInterface gc = GameCenterInterface.instance;
			// The 100th missile completes 100missiles and sets 10000missiles to 100 / 10000 =
			// 0.01.
			Assert.Equal(1f, gc.Known.First(k => k.Id == "100missiles.solronia").Progress);
			Assert.Equal(0.01f, gc.Known.First(k => k.Id == "10000missiles.solronia").Progress, 4);
			Assert.Equal(1, popups);
			Assert.Contains("\"Fire 100 missiles\"", p.Screen);
			// Ten more missiles bring the total to 110 without a second popup.
			p.Do("wait 6" + string.Concat(Enumerable.Repeat("; tap missile", 10)));
			Assert.Equal(110, PlayerPrefs.GetInt("MissilesFired"));
			Assert.Equal(1, popups);
		}
		finally
		{
			Messenger.RemoveListener("AchievementPopupOn", shown);
		}
	}

	// Rules the jobs rest on.

	static void Finish(Play p, int score, int stars)
	{
		// The short wait lets the level start before the score and stars are injected.
		p.Do("load 0_Level1; wait 0.2");
		GameController.instance.ScoreInterface.AddScore(score);
		Interface.Stars = stars;
		p.Do("key Q");
	}

	[Fact]
	public void Debriefing_RecordsEveryRun_BestScoreAndBestStarsOnlyRise()
	{
		Play p = new Play();
		Interface.MissionNumber = 0;
		_LevelData m = Interface.instance.Levels.MissionData[0];
		Finish(p, 900, 3);
		// Every run sets the current values, while the best values only rise. After 900/3, a run
		// of 2000/1 raises the best score to 2000 but keeps 3 stars, and 100/2 changes neither.
		Assert.Equal(new[] { 900, 3, 900, 3 }, new[] { m.CurrentScore, m.Stars, m.BestScore, m.BestStars });
		Finish(p, 2000, 1);
		Assert.Equal(new[] { 2000, 1, 2000, 3 }, new[] { m.CurrentScore, m.Stars, m.BestScore, m.BestStars });
		Finish(p, 100, 2);
		Assert.Equal(new[] { 100, 2, 2000, 3 }, new[] { m.CurrentScore, m.Stars, m.BestScore, m.BestStars });
	}

	[Fact]
	public void Aircraft_ShellsScaleByArmour_SmokeOnlyBelow15Percent_DeathOnceAtZero()
	{
		Play p = Level1("hold thrust 11");
		Aircraft a = Player;
		int deaths = 0;
		Callback dead = () => deaths++;
		Messenger.AddListener("PlayerDead", dead);
		try
		{
			a.CannonHit(0.3f);
			// On this aircraft a 0.3 hit costs 0.15, taking health from 1 to 0.85.
			Assert.Equal(0.85f, a.Health, 4);
			for (int i = 0; i < 4; i++)
				a.CannonHit(0.3f);
			// Five hits leave 0.25, which is not below 15%, so there is no smoke yet.
			Assert.False(a.Smoke.emit);
			a.CannonHit(0.3f);
			// The sixth hit leaves 0.10, below 15%, and the smoke starts.
			Assert.True(a.Smoke.emit);
			Assert.Equal(0, deaths);
			a.CannonHit(0.3f);
			// The seventh hit would go below zero and stops at 0. The eighth must not raise
			// PlayerDead a second time.
			Assert.Equal(0f, a.Health);
			a.CannonHit(0.3f);
			Assert.Equal(1, deaths);
			p.Do("wait 0.2");
			// After death every player button count is at or below zero.
			Assert.True(Interface.instance.PlayerButtonsActive.All(n => n <= 0));
			Assert.StartsWith("Health 0%", Play.Text("HudData"));
		}
		finally
		{
			Messenger.RemoveListener("PlayerDead", dead);
		}
	}

	[Fact]
	public void Runway_Restocks50RoundsAndAMissileASecond_RepairsATenth_UpToFull_OnlyWhileOnIt()
	{
		Play p = Level1();
		Aircraft a = Player;
		a.Cannon = 0;
		a.Missiles = 0;
		a.Health = 0.5f;
		p.Do("wait 1.5");
		// Each second on the runway adds 50 rounds, one missile and 0.1 health. After 1.5 s that
		// gives 75 rounds, 1 missile and 0.65.
		Assert.InRange(a.Cannon, 74, 75);
		Assert.Equal(1, a.Missiles);
		Assert.Equal(0.65f, a.Health, 2);
		// A second CharacterController enters the runway and then leaves it. The player must stay
		// OnRunWay and keep restocking, reaching about 105 rounds at 2.1 s.
		GameObject other = new GameObject("OtherPlane");
		other.transform.position = a.transform.position;
		other.AddComponent(typeof(CharacterController));
		p.Do("wait 0.1");
		other.transform.position = new Vector3(0, 50f, 0);
		p.Do("wait 0.5");
		Assert.True(a.OnRunWay);
		Assert.InRange(a.Cannon, 104, 105);
		p.Do("wait 10");
		// Restocking caps at 500 rounds, 10 missiles and full health.
		Assert.Equal(new[] { 500, 10 }, new[] { a.Cannon, a.Missiles });
		Assert.Equal(1f, a.Health);
		p.Do("key Space; wait 2; key DownArrow 1.5; wait 2");
		a.Cannon = 0;
		p.Do("wait 1");
		Assert.False(a.OnRunWay);
		// In the air there is no restock, so the emptied cannon stays at 0.
		Assert.Equal(0, a.Cannon);
	}

	[Fact]
	public void Pause_DecliningQuitReturnsToThePausedMenu_ResumeGivesBackTheButtons()
	{
		Play p = Level1("key Space; wait 2");
		// The array is cloned because the later comparison needs the counts as they were, not the
		// live array that pausing changes.
		int[] before = (int[])Interface.instance.PlayerButtonsActive.Clone();
		p.Do("tap button; tap quit; tap no");
		Assert.Contains("resume \"Resume\"", p.Screen);
		Assert.DoesNotContain("Quit Game?", p.Screen);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Interface.instance.PlayerButtonsActive.All(n => n <= 0));
		p.Do("tap resume");
		// Resuming restores every button count exactly.
		Assert.Equal(before, Interface.instance.PlayerButtonsActive);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Cannon_TheButtonStopsAtZeroRounds_OnTheMultiBarrelGunToo()
	{
		Play p = Level1("hold thrust 11");
		Player.Cannon = 3;
		p.Do("hold cannon 1");
		// Three rounds and a one-second hold empty the cannon to exactly 0, never below.
		Assert.Equal(0, Player.Cannon);
		((MachineGun)Player.gameObject.GetComponentInChildren(typeof(MachineGun))).enabled = false;
		GameObject go = new GameObject("MultiGun");
		go.AddComponent(typeof(AudioSource));
		MultiMachineGun multi = (MultiMachineGun)go.AddComponent(typeof(MultiMachineGun));
		multi.Guns = new MachineGunFirePoint[0];
		multi.StartPosition = go.transform;
		multi.TargetSprite = (PackedSprite)go.AddComponent(typeof(PackedSprite));
		multi.PlayerAircraft = Player;
		Player.Cannon = 3;
		p.Do("hold cannon 1");
		Assert.Equal(0, Player.Cannon);
	}

	[Fact]
	public void Targets_AReEnabledTargetIsMarkedAgain_AReloadStartsTheCheckSlotsAfresh()
	{
		Play p = new Play();
		p.Do("load 0_Level1; wait 0.1; load 0_Level1; wait 0.1");
		// After a second load, FrameNumber equals the number of active TargetUpdaters, so the
		// count starts again from the new scene.
		Assert.Equal(All<TargetUpdater>().Length, TargetUpdater.FrameNumber);
		for (int i = 0; i < 300 && All<Target>().Length == 0; i++)
			EngineHost.Step();
		GameObject cube = All<Target>()[0].target.gameObject;
		cube.active = false;
		p.Do("wait 0.2");
		// Switching the cube off removes its marker within 0.2 s, and switching it back on marks
		// it again within 0.5 s.
		Assert.DoesNotContain(All<Target>(), t => t.target == cube.transform);
		cube.active = true;
		p.Do("wait 0.5");
		Assert.Contains(All<Target>(), t => t.target == cube.transform);
	}

	[Fact]
	public void Missile_ThatTimesOutIsHiddenAndSilenced()
	{
		Play p = Level1();
		GameObject pod = new GameObject("HighPod");
		pod.transform.position = new Vector3(0, 300f, 0);
		// A missile launched 300 units up with no target times out within 9 s. It then becomes
		// Disabled, its sound stops and its glow is hidden.
		GameController.instance.MissileControl.StartMissile(pod.transform, null, Vector3.zero);
		Missile m = All<Missile>().First(x => x.State == Missile.MissileStates.Active);
		Assert.True(m.MissileSFX.enabled && !m.Glow.hidden);
		p.Do("wait 9");
		Assert.Equal(Missile.MissileStates.Disabled, m.State);
		Assert.True(!m.MissileSFX.enabled && m.Glow.hidden);
	}
}
