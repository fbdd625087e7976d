// Jobs F1-F14 of JOBS.md: the host's FrontEnd scene driven as a player would, one test each.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the FrontEnd menus through Play sessions using text commands such as tap, drag, wait,
/// tilt and open, then checks the screen dump, the log text that Do returns, saved PlayerPrefs and
/// static Interface state. Several tests start a second Play from the first session's Prefs file to
/// prove that a setting or a statistic survives a restart. Screen checks match dump lines of the
/// form gui  Name "text", so the double spaces and quotes in those strings must match the dump
/// exactly. Most tests begin with tap 240 160, which dismisses the news shown on a first launch.
/// </summary>
public class FrontEndTests
{
	/// <summary>
	/// Counts non-overlapping occurrences by splitting on part: a string holding "Locked" twice
	/// splits into three pieces, giving 2. An empty s gives 0.
	/// </summary>
	static int Count(string s, string part) { return s.Split(part).Length - 1; }

	/// <summary>
	/// Screen-space height of the named object's GUIText, which F14 uses to measure how far the
	/// credits list has scrolled.
	/// </summary>
	static float Y(string name) { return EngineHost.ScreenPoint(Play.Obj(name).guiText).y; }

	[Fact]
	public void F1_FirstLaunchShowsNewsThenMainMenu_NextStartOpensMenuAtOnce()
	{
		Play p = new Play();
		Assert.Contains("Welcome, pilot!", p.Screen);
		Assert.DoesNotContain("Quick", p.Screen);
		p.Do("tap 240 160");
		string s = p.Screen;
		Assert.DoesNotContain("Welcome", s);
		Assert.Contains("gui  Quick \"Start\"", s);
		Assert.Contains("gui  Options \"Options\"", s);
		Assert.Contains("gui  Logo [", s);
		// A new session on the same prefs file goes straight to the menu, so the dismissal of the
		// news must be saved.
		s = new Play(p.Prefs).Screen;
		Assert.Contains("gui  Quick \"Start\"", s);
		Assert.DoesNotContain("Welcome", s);
	}

	[Fact]
	public void F2_MainMenuOpensMissionSelectAndOptions_TitleUnlocksEveryMission()
	{
		Play p = new Play();
		p.Do("tap 240 160; tap Quick");
		Assert.Contains("\"Select Mission\"", p.Screen);
		Assert.Equal(5, Count(p.Screen, "\"Locked\""));
		p.Do("tap Back; tap Options");
		Assert.Contains("gui  Game \"Game Options\"", p.Screen);
		// Title is tapped on the main menu; afterwards every card shows its description and none
		// says Locked.
		p.Do("tap Back; tap Title; tap Quick");
		Assert.Equal(6, Count(p.Screen, "Level/Desc"));
		Assert.DoesNotContain("Locked", p.Screen);
	}

	[Fact]
	public void F3_OptionsOpensAudioGameAndStats_BackReturnsToMainMenu()
	{
		Play p = new Play();
		// On fresh prefs the music volume starts at 0%, and the Audio page must not carry the main
		// menu's Title control.
		p.Do("tap 240 160; tap Options; tap Audio; wait 1");
		Assert.Contains("gui  Music \"Music 0%", p.Screen);
		Assert.DoesNotContain("gui  Title", p.Screen);
		p.Do("tap Back; tap Game");
		Assert.Contains("gui  Control \"Control: ", p.Screen);
		p.Do("tap Back; tap Stats");
		Assert.Contains("Tanks Destroyed : 0", p.Screen);
		// Two Backs are needed: Stats returns to Options, and Options returns to the main menu.
		p.Do("tap Back; tap Back");
		Assert.Contains("gui  Quick \"Start\"", p.Screen);
	}

	[Fact]
	public void F4_AudioVolumesStepBy10_WrapAfter100_AreRestoredOnNextStart_TheTrackLoops()
	{
		Play p = new Play();
		Music music = (Music)UnityEngine.Object.FindObjectOfType(typeof(Music));
		// The music is still playing after 7 seconds, which is how this test checks that the track
		// loops.
		p.Do("wait 7");
		Assert.True(music.MusicSource.isPlaying);
		p.Do("tap 240 160; tap Options; tap Audio; tap Music; tap Music");
		// Each tap adds 10, so two taps from 0% give 20%. The trailing space is part of the label.
		Assert.Contains("gui  Music \"Music 20% \"", p.Screen);
		p.Do("tap Effects");
		// One tap on Effects shows 0%, so it wraps after 100. The next tap gives the 10% that the
		// restarted session must restore.
		Assert.Contains("gui  Effects \"Master Volume 0% \"", p.Screen);
		p.Do("tap Effects");
		new Play(p.Prefs).Do("tap Options; tap Audio");
		Assert.Equal("Music 20% ", Play.Text("Music"));
		Assert.Equal("Master Volume 10% ", Play.Text("Effects"));
		// The restored Effects value of 10% reaches AudioListener.volume as 0.1, checked to three
		// decimals.
		Assert.Equal(0.1f, AudioListener.volume, 3);
	}

	[Fact]
	public void F5_GameOptionsCycleControlAndMode_CalibrateCountsDownAndIsSaved_CheatsWork()
	{
		Play p = new Play(debug: true);
		p.Do("tap 240 160; tap Options; tap Game");
		// Five taps walk through these schemes in order. The scheme shown before the first tap is
		// not asserted.
		foreach (string c in new[] { "Joy Pad Left", "Joy Pad Right", "Partial Accelorometer, Joy Pad Left", "Partial Accelorometer, Joy Pad Right", "Full Accelorometer" })
		{
			p.Do("tap Control");
			Assert.Equal("Control: " + c, Play.Text("Control"));
		}
		p.Do("tap Mode");
		Assert.Equal("Flight Mode : Expert", Play.Text("Mode"));
		p.Do("tilt 0 -1 0; tap Cal");
		foreach (string n in new[] { "3", "2", "1", "HOLD" })
		{
			p.Do("wait 1");
			Assert.EndsWith("\n" + n, Play.Text("Cal"));
		}
		// Cheat2 sets Tank Buster's progress to 1 and shows its popup, and Cheat1 sets it back to
		// 0.
		GameCenterInterface.Achievement tanks = GameCenterInterface.instance.Known.First(a => a.Id == "100tanks.solronia");
		p.Do("tap Cheat2");
		Assert.Equal(1f, tanks.Progress);
		Assert.Contains("AchievementPopup(Clone)/Title \"Tank Buster\"", p.Screen);
		p.Do("tap Cheat1");
		Assert.Equal(0f, tanks.Progress);
		Interface.Calibration = Vector3.zero;
		Interface.Mode = 0;
		new Play(p.Prefs).Do("tap Options; tap Game");
		Assert.Equal("Flight Mode : Expert", Play.Text("Mode"));
		Assert.True(Interface.Calibration == new Vector3(0f, -1f, 0f));
	}

	[Fact]
	public void F6_StatisticsShowWhatWasCountedInPlay_AndKeepItAcrossStarts()
	{
		Play p = new Play();
		// The second Space, pressed once the plane is in the air, fires the single counted
		// missile. Pause, quit and yes then lead back to the FrontEnd.
		p.Do("load 0_Level1; wait 1; key Space; wait 4; key Space; wait 0.5; tap button; tap quit; tap yes; wait 1; tap Options; tap Stats");
		// The dump writes a newline as a literal \n, so matching it pins the count to exactly 1
		// and excludes values such as 10.
		Assert.Contains("Missiles Fired : 1\\n", p.Screen);
		Play again = new Play(p.Prefs);
		again.Do("tap Options; tap Stats");
		Assert.Contains("Missiles Fired : 1\\n", again.Screen);
	}

	[Fact]
	public void F7_MissionSelectListsUnlockedFirst_SnapsToCards_LockedRefuses()
	{
		Play p = new Play();
		// Mission index 3 is unlocked directly. Unlocked cards are listed first, so Tank Hunt
		// becomes the second card and only four cards stay locked.
		Interface.instance.Levels.MissionData[3].Unlocked = true;
		p.Do("tap 240 160; tap Quick");
		Assert.Contains("1Level/Desc \"Tank Hunt\"", p.Screen);
		Assert.Equal(4, Count(p.Screen, "\"Locked\""));
		// After the snap, the first card rests near x = -400. Fly on the locked card then centred
		// leaves Select Mission open.
		p.Do("drag 400 160 50 160; wait 1; tap Fly");
		Assert.InRange(Play.Obj("0Level").transform.position.x, -401f, -399f);
		Assert.Contains("\"Select Mission\"", p.Screen);
		// The drag back centres Tank Hunt, and Fly opens Select Model with MissionNumber 3.
		p.Do("drag 50 160 250 160; wait 1; tap Fly");
		Assert.Contains("\"Select Model\"", p.Screen);
		Assert.Equal(3, Interface.MissionNumber);
		p.Do("tap Back; tap Back");
		Assert.Contains("gui  Quick \"Start\"", p.Screen);
	}

	[Fact]
	public void F8_VehicleSelectLockedModelRefuses_UnlockedOpensBriefingWithIt_BackToMissions()
	{
		Play p = new Play();
		p.Do("tap 240 160; tap Quick; tap Fly");
		Assert.Contains("BoxText \"Mk24 Spitfire\"", p.Screen);
		// Two left drags from the default Spitfire reach the locked Jet Fighter, where Fly is
		// refused. One right drag then lands on the Harrier.
		p.Do("drag 440 160 40 160; drag 440 160 40 160; wait 1; tap Fly");
		Assert.Contains("BoxText \"Jet Fighter\"", p.Screen);
		Assert.Contains("\"Select Model\"", p.Screen);
		p.Do("drag 40 160 440 160; wait 1; tap Fly");
		Assert.Contains("\"Briefing\"", p.Screen);
		Assert.Equal((int)AircraftData.Vehicle.Harrier, Interface.AircraftNumberIndex);
		p.Do("tap Back; tap Back");
		Assert.Contains("\"Select Mission\"", p.Screen);
	}

	[Fact]
	public void F9_BriefingIsTypedWithCursor_ContinueSavesLevelAndOpensLoading()
	{
		Play p = new Play();
		// The second Fly accepts the default model and opens the Briefing, and wait 3 lets part of
		// it type out.
		p.Do("tap 240 160; tap Quick; tap Fly; tap Fly; wait 3");
		string brief = ((TextAsset)Resources.Load("Text/EN/briefing1", typeof(TextAsset))).text;
		string a = Play.Text("Text");
		p.Do("wait 0.1");
		// The cursor blinks: within 0.1 s the trailing underscore has appeared or vanished.
		Assert.NotEqual(a.EndsWith("_"), Play.Text("Text").EndsWith("_"));
		Assert.StartsWith(a.TrimEnd('_'), brief);
		// The typed text is a prefix of the briefing1 resource. After 3 s it holds at least 40
		// characters and is still at least 20 short of the end.
		Assert.InRange(a.TrimEnd('_').Length, 40, brief.Length - 20);
		p.Do("tap Fly");
		// Fly on the Briefing stores the level's scene name under the Load key before Loading
		// opens.
		Assert.Equal("0_Level1", PlayerPrefs.GetString("Load"));
		Assert.Contains("gui  Loading \"Loading\"", p.Screen);
	}

	[Fact]
	public void F10_LoadingLoadsTheLevelWithTheChosenAircraft()
	{
		Play p = new Play();
		// One left drag selects the Harrier, which Loading must spawn in level 1 within 2 s.
		p.Do("tap 240 160; tap Quick; tap Fly; drag 440 160 40 160; wait 1; tap Fly; tap Fly");
		Assert.Contains("\"Loading\"", p.Screen);
		p.Do("wait 2");
		Assert.Equal("0_Level1", Application.loadedLevelName);
		Assert.Equal("Harrier(Clone)", GameController.instance.PlayerAircraft.name);
	}

	[Fact]
	public void F11_CampaignNewAndContinueOpenMap_MapAircraftOpensVehicleSelect_BacksReturn()
	{
		Play p = new Play();
		// MissionNumber is preset to 2. With it, Fly on the campaign map opens vehicle select on
		// the J52 Recon.
		Interface.MissionNumber = 2;
		p.Do("tap 240 160; open Campaign; tap New");
		Assert.Contains("\"Campaign Map\"", p.Screen);
		p.Do("tap Back");
		Assert.Contains("gui  New \"New Campaign\"", p.Screen);
		p.Do("tap Continue");
		Assert.Contains("\"Campaign Map\"", p.Screen);
		p.Do("tap Fly");
		Assert.Contains("BoxText \"J52 Recon\"", p.Screen);
		p.Do("open Campaign; tap Back");
		Assert.Contains("gui  Quick \"Start\"", p.Screen);
	}

	[Fact]
	public void F12_StoreItemShowsItem0_BuyIsAnsweredUnpaid_UpgradeStaysLocked_TapsWorkAgain_StoreListOpensItAndBackReturns()
	{
		Play p = new Play(debug: true);
		p.Do("tap 240 160; open StoreInfo");
		string s = p.Screen;
		Assert.Contains("gui  Name \"Upgrade Pack\"", s);
		Assert.Contains("gui  Desc \"Unlocks the Jet Fighter 2", s);
		Assert.Contains("gui  Cost \"$0.99\"", s);
		// Do returns the log of these two taps. Each Buy is logged and then answered with
		// purchaseCancelled, which also proves that Buy still responds after a cancel.
		string log = p.Do("tap Buy; tap Buy");
		Assert.Equal(2, Count(log, "BUY BUY"));
		Assert.Equal(2, Count(log, "purchaseCancelled"));
		Assert.False(Interface.UpgradePack);
		// No unpaid purchase may set the flag, write the prefs key or unlock vehicle 10.
		Assert.False(PlayerPrefs.HasKey("UpgradePack"));
		Assert.True(Interface.instance.Aircraft.VehicleData[10].Locked);
		Assert.DoesNotContain("purchased", p.Screen);
		p.Do("tap Back");
		Assert.Equal("Upgrade Pack", Play.Text("StoreItem0"));
		p.Do("tap StoreItem0");
		Assert.Equal("Upgrade Pack", Play.Text("Name"));
		// Back from the item page returns to the list, and stback leaves the store for the main
		// menu.
		p.Do("tap Back; tap stback");
		Assert.Contains("gui  Quick \"Start\"", p.Screen);
	}

	[Fact]
	public void F13_GameCenterViewsOpen_AchievementsListedWithProgress_BackReturns()
	{
		Play p = new Play();
		p.Do("tap 240 160; open GameCenter");
		string log = p.Do("tap Achievements; tap Leaderboards");
		Assert.Contains("GameCenter: show achievements", log);
		Assert.Contains("GameCenter: show leaderboard", log);
		// Setting 100planes to half progress should make the list show Air Ace at 50%.
		GameCenterInterface.instance.GainAchievement("100planes.solronia", 0.5f);
		p.Do("open Achievements; wait 0.5");
		// The loading label stays up for at least 0.5 s. The achievementsLoaded answer arrives
		// within the next 0.2 s and turns the label into OK..
		Assert.Contains("ALoading \"Contacting Game Center\"", p.Screen);
		Assert.Contains("achievementsLoaded", p.Do("wait 0.2"));
		Assert.Equal("OK..", Play.Text("ALoading"));
		string s = p.Screen;
		// Five MainText rows are expected, one for each listed achievement.
		Assert.Equal(5, Count(s, "gui  MainText"));
		Assert.Contains("MainText \"Air Ace 50%\"", s);
		Assert.Contains("MainText \"Tank Buster 0%\"", s);
		p.Do("tap acback");
		Assert.Contains("gui  Leaderboards", p.Screen);
	}

	[Fact]
	public void F14_CreditsScrollBetweenLimits_BackReturnsToOptions()
	{
		Play p = new Play();
		p.Do("tap 240 160; tap Options; open Credits");
		// The starting height is the lower scroll limit.
		float low = Y("CreditsList");
		// Dragging up 100 pixels raises the list by the same 100.
		p.Do("drag 240 100 240 200");
		Assert.Equal(low + 100f, Y("CreditsList"), 1);
		p.Do("drag 240 0 240 3000");
		// An oversized drag is clamped at the upper limit: (2.5 + 0.5) x 320 = 960.
		Assert.Equal((2.5f + 0.5f) * 320f, Y("CreditsList"), 1);
		p.Do("drag 240 3000 240 -3000");
		// A 6000-pixel drag downward stops back at the lower limit.
		Assert.Equal(low, Y("CreditsList"), 1);
		p.Do("tap crback");
		Assert.Contains("gui  Audio \"Audio\"", p.Screen);
	}
}
