// Jobs G5, G7, G8, G9 and G11 of JOBS.md: the host's mission scenes (levels 3 to 6) played as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays missions 3 to 6 from a session preset to mission n in the Spitfire, and checks stars,
/// tutorial messages, HUD text, AI states and debriefing text. Start sets the static mission and
/// aircraft before any load. Mission loads the level, clears its opening message with two taps and
/// waits before the given commands, and TakeOff is the shared prefix that gets the plane airborne.
/// Shows compares the on-screen message with the level's resource text, so text that is only partly
/// typed still passes.
/// </summary>
public class MissionTests
{
	static Aircraft Player { get { return GameController.instance.PlayerAircraft; } }
	static string Message { get { return Play.Obj("TutorialMessage").GetComponent<TextMesh>().text; } }
	static string Res(string key) { return GameController.instance.GetResourceText(key); }

	/// <summary>The tutorial message shows the start (or all) of that level text, typing cursor aside.</summary>
	static void Shows(string key)
	{
		string m = Message.TrimEnd('_');
		// The message text is passed as the assertion message, so a failure shows what was on
		// screen.
		Assert.True(m.Length > 0 && Res(key).StartsWith(m), m);
	}

	static T[] All<T>() where T : Component
	{
		return EngineHost.SceneObjects().Where(o => o.active).Select(o => (T)o.GetComponent(typeof(T))).Where(c => c != null).ToArray();
	}

	/// <summary>A fresh session set to mission n in the Spitfire.</summary>
	static Play Start(int n)
	{
		Play p = new Play();
		// MissionNumber counts from 0, so mission n is stored as n - 1.
		Interface.MissionNumber = n - 1;
		Interface.AircraftNumberIndex = (int)AircraftData.Vehicle.Spitfire;
		return p;
	}

	/// <summary>Mission n's level loaded, its opening message tapped away, then the commands.</summary>
	static Play Mission(int n, string then = "")
	{
		Play p = Start(n);
		p.Do("load 0_Level" + n + "; wait 2; tap 240 160; tap 240 160; wait 1; " + then);
		return p;
	}

	const string TakeOff = "key Space; hold thrust 3; key DownArrow 1; hold thrust 1; ";

	[Fact]
	public void G5_EnemiesPatrolTheirZone_AttackThePlayerInIt_AreShotDownWithScore()
	{
		Play p = Mission(5, TakeOff + "hold thrust 4; hold thrust 1; tilt 0 -1 -1");
		AircraftAiPilot[] enemies = All<AircraftAiPilot>();
		// For 60 frames, with a change of tilt at frame 30, every enemy stays in Patrol and inside
		// the bounds of its own zone.
		for (int i = 0; i < 60; i++)
		{
			if (i == 30)
				p.Do("tilt 0 0 -1");
			EngineHost.Step();
			foreach (AircraftAiPilot e in enemies)
			{
				Assert.Equal(AircraftAiPilot.states.Patrol, e.State);
				Assert.True(new Bounds(e.PatrolZone.transform.position, e.PatrolZone.ZoneSize).Contains(e.transform.position));
			}
		}
		string fire = "key Space; wait 2; ";
		p.Do(fire + fire + fire + fire);
		// Four fire cycles of 2 s each bring the player into range, and the first enemy switches
		// to Attack.
		Assert.Equal(AircraftAiPilot.states.Attack, enemies[0].State);
		p.Do(fire + fire + fire);
		Assert.True(Player.Health < 1f);
		// The player is hit, but no enemy is down yet, so the score is still 0.
		Assert.Equal(0, GameController.instance.ScoreInterface.MyScore);
		p.Do(fire + fire + fire + fire + fire);
		Assert.True(enemies.All(e => e == null));
		Assert.Equal(2, Interface.instance.Stats.PlanesDestroyed);
		// Two planes shot down give 400, which is 200 each.
		Assert.Equal(400, GameController.instance.ScoreInterface.MyScore);
	}

	[Fact]
	public void G7_FilmRunsDown_PrimaryAndSecondaryMessages_LandingGivesFiveStarsAndTheDebriefing()
	{
		Play p = Mission(3, TakeOff + "key DownArrow 1; hold thrust 3");
		// On mission 3 the HUD shows Film in place of cannon and missiles, starting at 1000.
		Assert.Equal("Health 100%\nFilm 1000", Play.Text("HudData"));
		p.Do("hold cannon 4");
		CameraPod pod = All<CameraPod>()[0];
		// Four seconds of holding use about 400 film, 100 a second. The next 2 s bring it to about
		// 400.
		Assert.InRange(pod.Film, 590f, 610f);
		Shows("M03_02");
		Assert.Equal(0, Interface.Stars);
		p.Do("tap 240 160; tap 240 160; wait 1; hold cannon 2");
		Assert.InRange(pod.Film, 380f, 410f);
		Shows("M03_03");
		Assert.Equal(2, Interface.Stars);
		// Back: a U-turn to the left, a descent and the landing on the runway.
		p.Do("tap 240 160; tap 240 160; wait 1; tilt 0 1 -1; wait 2.1; tilt 0 0 -1; wait 3; key UpArrow 0.4; wait 2; key UpArrow 0.4; wait 2; key UpArrow 0.4; wait 2; key UpArrow 0.2; wait 4; key UpArrow 0.1; wait 2");
		Assert.Equal("Landing", Play.Text("HudMessage"));
		p.Do("wait 12");
		// Landing after both objectives gives mission index 2 five stars.
		Assert.Equal(5, Interface.instance.Levels.MissionData[2].Stars);
		Assert.Equal("Well done Pilot!\n\nTotal Score 0\n\nYour Mission Rating\n", Play.Text("Debriefing"));
	}

	[Fact]
	public void G8_Mission4ByPlayEarnsTheAccuracyStar_Mission5ByKeysSAndPDoesNot_PrimaryMessageHeldAfterTheSecondary_Debriefing()
	{
		Play p = Mission(4, TakeOff + "wait 2; key Space; wait 5; key Space; wait 5; key Space; wait 4");
		Shows("M04_02");
		p.Do("tap 240 160; tap 240 160; wait 1; key Space; wait 5; key Space; wait 4");
		Assert.Equal(2, Interface.Stars);
		p.Do("tilt 0 1 -1; wait 2.1; tilt 0 0 -1; wait 9; key UpArrow 0.4; wait 6; key UpArrow 0.2; wait 9; key UpArrow 0.2; wait 3");
		Assert.Equal("Landing", Play.Text("HudMessage"));
		p.Do("wait 9");
		// All five missiles hit, which earns the accuracy star that gives 5.
		Assert.Equal(new[] { 5, 5 }, new[] { Interface.instance.Stats._MissilesFiredCurrent, Interface.instance.Stats._MissilesHitCurrent });
		Assert.Equal(5, Interface.instance.Levels.MissionData[3].Stars);
		Assert.Equal("Well done Pilot!\n\nTotal Score 600\n\nYour Mission Rating\n", Play.Text("Debriefing"));

		// The secondary first: its dismissed message does not let the primary's pass unread, and a
		// tap in play before it does not skip its typing.
		p = Start(5);
		// S completes the secondary objective, giving 2 stars and its message.
		p.Do("load 0_Level5; wait 13; key S; wait 1");
		Assert.Equal(2, Interface.Stars);
		Shows("M05_03");
		p.Do("wait 9; tap 240 160; key P; wait 1");
		// A tap during play does not skip the primary message's typing. After 1 s it holds at
		// least 10 characters and is still at least 20 short of the end.
		Assert.InRange(Message.TrimEnd('_').Length, 10, Res("M05_02").Length - 20);
		Shows("M05_02");
		p.Do("wait 6");
		Shows("M05_02");
		// The primary message is still up, so no stars are recorded yet. They arrive 9 s later as
		// 4, without the accuracy star.
		Assert.Equal(0, Interface.instance.Levels.MissionData[4].Stars);
		p.Do("wait 9");
		Assert.Equal(4, Interface.instance.Levels.MissionData[4].Stars);
		Assert.StartsWith("Well done Pilot!", Play.Text("Debriefing"));

		p = Start(4);
		p.Do("load 0_Level4; wait 13; key S; wait 10; key P; wait 7");
		Shows("M04_02");
		// After P on mission 4, the primary message is still held 7 s later and no stars are
		// recorded.
		Assert.Equal(0, Interface.instance.Levels.MissionData[3].Stars);
	}

	[Fact]
	public void G9_PlayerAndRacersHeldUntilGo_PositionsReRankedAtCheckpoints_WinGivesFiveStarsAndTheDebriefing()
	{
		Play p = Mission(6, "wait 3.5; key Space; wait 0.5");
		LapController[] laps = ((Level6)Object.FindObjectOfType(typeof(Level6))).RacersLapController;
		AircraftAiPilot[] racers = All<AircraftAiPilot>();
		Assert.Equal("1", Play.Text("HudMessage"));
		Assert.Equal(Aircraft._AirplaneStaes.Landeded, Player.State);
		// At 4 s the countdown shows 1. The player is still on the runway despite Space, and every
		// racer is held at z 28.
		Assert.True(racers.All(r => r.Hold && r.transform.position.z == 28f));
		p.Do("wait 0.6");
		Assert.Equal("Go", Play.Text("HudMessage"));
		Assert.True(racers.All(r => !r.Hold && r.transform.position.z > 28f));
		p.Do("wait 1.4; " + TakeOff + "hold thrust 4.7");
		// Positions count from 0, so straight after take-off the player is last in third place.
		Assert.Equal(new[] { 2, 0, 1 }, laps.Select(l => l.Position));
		p.Do("tilt 0 0.2 -1; hold thrust 56");
		Assert.Equal(0, laps[0].Position);
		// After the long run the player leads, and the two racers share second and third in either
		// order.
		Assert.Equal(new[] { 1, 2 }, laps.Skip(1).Select(l => l.Position).OrderBy(n => n));
		Assert.Equal(5, Interface.Stars);
		Shows("M06_WIN");
		p.Do("tap 240 160; tap 240 160; wait 2");
		Assert.Equal(5, Interface.instance.Levels.MissionData[5].Stars);
		Assert.StartsWith("Well done Pilot!", Play.Text("Debriefing"));
	}

	[Fact]
	public void G11_AMissileOpensTheDoorWhoseKeyIsHeldOver4s_CannonOnTheOtherAsksForItsKey()
	{
		Play p = Mission(5, TakeOff + "hold thrust 11; key Space; wait 3");
		DoorLock red = (DoorLock)Play.Obj("RedDoor").GetComponent(typeof(DoorLock)), green = (DoorLock)Play.Obj("GreenDoor").GetComponent(typeof(DoorLock));
		// The missile opens the red door. It turns from under 10 degrees to about 45 after 2 s and
		// reaches 90 after 2 s more.
		Assert.Equal(DoorLock._DoorStates.Open, red.DoorState);
		Assert.InRange(red.transform.eulerAngles.y, 0.1f, 10f);
		p.Do("wait 2");
		Assert.InRange(red.transform.eulerAngles.y, 40f, 50f);
		p.Do("wait 2");
		Assert.Equal(90f, red.transform.eulerAngles.y, 3);
		p.Do("hold thrust 7.5; key LeftShift 0.167");
		// A short cannon burst on the green door asks for its key. The prompt stays for at least
		// 1.7 s, is cleared by 2.0 s, and the door stays closed at 0 degrees.
		Assert.Equal("Collect keys\n0/1", Play.Text("HudMessage"));
		p.Do("wait 1.7");
		Assert.Equal("Collect keys\n0/1", Play.Text("HudMessage"));
		p.Do("wait 0.3");
		Assert.Equal("", Play.Text("HudMessage"));
		Assert.Equal(DoorLock._DoorStates.Closed, green.DoorState);
		Assert.Equal(0f, green.transform.eulerAngles.y);
	}
}
