// Rules the jobs rest on in the game's own missing classes (Interface, GuiController, FontControl,
// LapController, the store, GameCenterInterface, GameController, EnemyTank).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Records the broadcasts and messages the rules below send.</summary>
public class Recorder : MonoBehaviour
{
	/// <summary>
	/// Each entry is added in arrival order, so tests can compare the exact sequence.
	/// </summary>
	public List<string> Seen = new List<string>();
	void OnReset() { Seen.Add("Reset"); }
	void Over() { Seen.Add("Over"); }
	/// <summary>
	/// The entry records the touch number and position, e.g. a touch 3 at (10,20) becomes "Tap 3
	/// 10,20".
	/// </summary>
	void Tap(TouchInformation t) { Seen.Add("Tap " + t.TouchNumber + " " + t.Position.x + "," + t.Position.y); }
	void Held(TouchInformation t) { Seen.Add("Held " + t.TouchNumber); }
	void Release(TouchInformation t) { Seen.Add("Release " + t.TouchNumber); }
	/// <summary>
	/// RaceLosing and RaceWinning have no Messenger subscription; the LapController test expects
	/// them to reach this object by message to its GameObject.
	/// </summary>
	void RaceLosing() { Seen.Add("Losing"); }
	void RaceWinning() { Seen.Add("Winning"); }

	/// <summary>
	/// Each AddListener here is paired with a RemoveListener in OnDisable, so the static Messenger
	/// tables hold no handler for a disabled recorder.
	/// </summary>
	void OnEnable()
	{
		Messenger.AddListener("TouchReset", OnReset);
		Messenger.AddListener("AirRaceOver", Over);
		Messenger<TouchInformation>.AddListener("TouchTap", Tap);
		Messenger<TouchInformation>.AddListener("TouchHeld", Held);
		Messenger<TouchInformation>.AddListener("TouchRelease", Release);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("TouchReset", OnReset);
		Messenger.RemoveListener("AirRaceOver", Over);
		Messenger<TouchInformation>.RemoveListener("TouchTap", Tap);
		Messenger<TouchInformation>.RemoveListener("TouchHeld", Held);
		Messenger<TouchInformation>.RemoveListener("TouchRelease", Release);
	}
}

public class InterfaceRules
{
	[Fact]
	public void Awake_RestoresSavedSettings_AndDefaultsWhenNoneSaved()
	{
		// The first session writes settings into its own prefs file.
		Play p = new Play();
		PlayerPrefs.SetInt("GMControl", 1);
		PlayerPrefs.SetInt("Difficulty", 2);
		PlayerPrefs.SetInt("UpgradePack", 1);
		PlayerPrefs.SetInt("GMDead", 25);
		PlayerPrefs.SetInt("GMExpo", 30);
		PlayerPrefs.SetFloat("Master", 0.3f);
		// A second session on the same file must read the saved settings back at start.
		new Play(p.Prefs);
		Assert.Equal(1, Interface.ControlMode);
		Assert.Equal(2, Interface.instance.Difficulty);
		Assert.True(Interface.UpgradePack);
		Assert.Equal(25, Interface.Deadzone);
		Assert.Equal(30, Interface.ExpoVal);
		Assert.Equal(0.3f, AudioListener.volume, 3);
		// A fresh prefs file must give the defaults instead.
		new Play();
		Assert.Equal(0, Interface.ControlMode);
		Assert.False(Interface.UpgradePack);
		Assert.True(Interface.Calibration == new Vector3(0f, 0f, -1f));
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(0f, Interface.instance.MusicVolume);
	}

	[Fact]
	public void Update_BroadcastsTouchResetThenEachTouchByPhase()
	{
		new Play();
		// The recorder is created after Play so that its OnEnable subscribes within this session.
		Recorder r = (Recorder)new GameObject("rec").AddComponent(typeof(Recorder));
		EngineHost.SetTouch(3, new Vector2(10f, 20f), TouchPhase.Began);
		EngineHost.SetTouch(5, new Vector2(1f, 2f), TouchPhase.Moved);
		// Each Step is one frame, and every frame sends TouchReset before any touch; Began gives
		// Tap, Moved and Stationary give Held, and Ended and Canceled give Release.
		EngineHost.Step();
		EngineHost.SetTouch(3, new Vector2(10f, 20f), TouchPhase.Stationary);
		EngineHost.SetTouch(5, new Vector2(1f, 2f), TouchPhase.Ended);
		EngineHost.Step();
		EngineHost.RemoveTouch(5);
		EngineHost.SetTouch(3, new Vector2(10f, 20f), TouchPhase.Canceled);
		EngineHost.Step();
		EngineHost.RemoveTouch(3);
		EngineHost.Step();
		// Frame 1 gives Reset, Tap 3 and Held 5; frame 2 gives Reset, Held 3 and Release 5; frame
		// 3 gives Reset and Release 3; the frame with no touches still sends Reset.
		Assert.Equal(new[] { "Reset", "Tap 3 10,20", "Held 5", "Reset", "Held 3", "Release 5", "Reset", "Release 3", "Reset" }, r.Seen);
	}

	[Fact]
	public void EnablePlayerButtons_CountsUpAndDown_ButtonShowsWhileAboveZero_NewLevelStartsClear()
	{
		Play p = new Play();
		p.Do("load 0_Level1; wait 0.5");
		Interface i = Interface.instance;
		Interface._PlayerButtons t = Interface._PlayerButtons.Thrust;
		// A freshly loaded level starts the Thrust counter at 1.
		Assert.Equal(1, i.PlayerButtonsActive[(int)t]);
		// Each pair is the argument and whether thrust shows afterwards. From 1 the counter runs
		// 2, 1, 0, -1, 0, 1, so after going below zero it takes two enables to show the button
		// again.
		foreach (bool[] step in new[] { new[] { true, true }, new[] { false, true }, new[] { false, false }, new[] { false, false }, new[] { true, false }, new[] { true, true } })
		{
			i.EnablePlayerButtons(t, step[0]);
			p.Do("wait 0.1");
			Assert.Equal(step[1], p.Screen.Contains("gui  thrust"));
		}
		// Reloading the level puts the counter back to 1.
		p.Do("load 0_Level1; wait 0.5");
		Assert.Equal(1, i.PlayerButtonsActive[(int)t]);
	}
}

public class GuiControllerRules
{
	/// <summary>
	/// The controller is found by tag in the running scene.
	/// </summary>
	static GuiController Gui() { return (GuiController)GameObject.FindWithTag("GuiController").GetComponent(typeof(GuiController)); }

	/// <summary>
	/// The element is made active and given an image and a position, because the test shows that
	/// CheckForTap fails without activation or an image.
	/// </summary>
	static void Make(GuiController g, string n, Vector3 at)
	{
		g.CreateNew(n);
		g.Activate(n, true);
		g.ImageActive(n, true);
		g.SetImage(n, "bar");
		g.SetPosition(n, at);
	}

	[Fact]
	public void Exit_FreesTheNameAtOnce_WhileTheOldElementGlidesBackUntappable_ThenIsDestroyed()
	{
		Play p = new Play();
		GuiController g = Gui();
		Make(g, "E", new Vector3(-2f, 0f, 0f));
		// The element glides from x -2 to 0, and after a second it sits at the centre of the
		// 480x320 screen, pixel (240,160).
		g.SetTarget("E", Vector3.zero);
		p.Do("wait 1");
		Assert.True(g.CheckForTap("E", 240, 160));
		GameObject old = Play.Obj("E");
		// Exit frees the name at once, so CheckForTap on "E" fails immediately even though the old
		// object still exists.
		g.Exit("E");
		Assert.False(g.CheckForTap("E", 240, 160));
		// The name is reused at once; x 0.3 maps to 240 + 0.3 × 480 = 384 pixels.
		Make(g, "E", new Vector3(0.3f, 0f, 0f));
		p.Do("wait 0.1");
		Assert.True(old != null);
		// The old element is heading back toward its start at x -2 while the new one already
		// answers taps.
		Assert.InRange(old.transform.position.x, -1.5f, 0.45f);
		Assert.True(g.CheckForTap("E", 384, 160));
		p.Do("wait 2");
		// The old element is destroyed within 2.1 s, and the new element of the same name is
		// unaffected.
		Assert.True(old == null);
		Assert.True(g.CheckForTap("E", 384, 160));
	}

	[Fact]
	public void CheckForTap_FalseForUnknownInactiveOrImageless_DoubleCollisionDoublesTheArea()
	{
		new Play();
		GuiController g = Gui();
		Make(g, "A", Vector3.zero);
		// Calling SetText on an unknown name returns without effect.
		g.SetText("nothing", "unknown names are ignored");
		Assert.False(g.CheckForTap("nothing", 240, 160));
		Assert.True(g.CheckForTap("A", 240, 160));
		g.Activate("A", false);
		Assert.False(g.CheckForTap("A", 240, 160));
		g.Activate("A", true);
		g.ImageActive("A", false);
		Assert.False(g.CheckForTap("A", 240, 160));
		g.ImageActive("A", true);
		g.CreateNew("B");
		g.Activate("B", true);
		g.SetPosition("B", Vector3.zero);
		// B is active but has no image, so it cannot be tapped.
		Assert.False(g.CheckForTap("B", 240, 160));
		Rect r = Play.Obj("A").guiTexture.pixelInset;
		// A point 0.75 of the size off centre misses the normal area but falls inside the doubled
		// one; a point 1.1 widths off misses both.
		int x = (int)(240 + r.width * 0.75f), y = (int)(160 + r.height * 0.75f), far = (int)(240 + r.width * 1.1f);
		Assert.False(g.CheckForTap("A", x, y));
		g.DoubleCollision("A", true);
		Assert.True(g.CheckForTap("A", x, y));
		Assert.False(g.CheckForTap("A", far, 160));
	}

	[Fact]
	public void BigScreens_SetScaleUsesTheScreenRatioUnlessFalse_FontControlGivesTheTwin()
	{
		// The test uses a 1024x768 screen against the 480x320 layout.
		Play p = new Play(width: 1024, height: 768);
		GuiController g = Gui();
		Make(g, "S", Vector3.zero);
		Texture tex = Play.Obj("S").guiTexture.texture;
		g.SetScale("S", 0.5f, 0.5f);
		Rect r = Play.Obj("S").guiTexture.pixelInset;
		// Scale is multiplied by 1024/480 across and 768/320 down, e.g. a 64 px texture at 0.5
		// becomes 68.27 px wide.
		Assert.Equal(tex.width * 0.5f * 1024f / 480f, r.width, 2);
		Assert.Equal(tex.height * 0.5f * 768f / 320f, r.height, 2);
		// Passing false leaves the screen ratio out, so only the 0.5 applies.
		g.SetScale("S", 0.5f, 0.5f, false);
		Assert.Equal(tex.width * 0.5f, Play.Obj("S").guiTexture.pixelInset.width, 2);
		// On this screen, GetFont returns the X2 twin in place of MenuFont.
		Assert.Same(Prefabs.MenuFontX2, FontControl.instance.GetFont(Prefabs.MenuFont));
		// A 960x640 screen also gets the X2 font on the element named Quick, while the default
		// 480x320 keeps MenuFont.
		new Play(width: 960, height: 640).Do("tap 240 160");
		Assert.Same(Prefabs.MenuFontX2, Play.Obj("Quick").guiText.font);
		new Play().Do("tap 240 160");
		Assert.Same(Prefabs.MenuFont, Play.Obj("Quick").guiText.font);
	}
}

public class LevelRules
{
	[Fact]
	public void LapController_CountsCheckpointsOnlyInOrder_PlayerEndsRaceOnce_RacersGetTheirPlace()
	{
		new Play();
		GameObject player = new GameObject("player");
		LapController lap = (LapController)player.AddComponent(typeof(LapController));
		Recorder seen = (Recorder)player.AddComponent(typeof(Recorder));
		lap.NumLaps = 1;
		lap.NumCheckPoints = 2;
		lap.IsPlayer = true;
		// With two checkpoints, out-of-order and repeated hits are skipped: 1 is ignored, 0
		// counts, 0 is ignored, then 1, 0, 1 count, giving Distance 4 and a single AirRaceOver.
		foreach (int c in new[] { 1, 0, 0, 1, 0, 1 })
			player.SendMessage("CheckPoint", c);
		Assert.Equal(4f, lap.Distance);
		Assert.Equal(new[] { "Over" }, seen.Seen);
		GameObject racer = new GameObject("racer");
		lap = (LapController)racer.AddComponent(typeof(LapController));
		seen = (Recorder)racer.AddComponent(typeof(Recorder));
		lap.NumLaps = 1;
		lap.NumCheckPoints = 2;
		// A racer that is not the player is told RaceLosing for a checkpoint passed while behind
		// and RaceWinning while ahead; the repeated 1 sends nothing.
		lap.BehindPlayer = true;
		racer.SendMessage("CheckPoint", 0);
		lap.BehindPlayer = false;
		racer.SendMessage("CheckPoint", 1);
		racer.SendMessage("CheckPoint", 1);
		Assert.Equal(new[] { "Losing", "Winning" }, seen.Seen);
	}

	[Fact]
	public void EnemyTank_IsCountedScoredAndDestroyedOnce()
	{
		Play p = new Play();
		p.Do("load 0_Level1; wait 0.5");
		Statistics st = Interface.instance.Stats;
		int tanks = st.TanksDestroyed, score = GameController.instance.ScoreInterface.MyScore;
		EnemyTank t = (EnemyTank)new GameObject("tank").AddComponent(typeof(EnemyTank));
		int worth = t.DestroyScore;
		// Damage of 0.6 alone leaves the tank standing.
		t.CannonHit(0.6f);
		Assert.Equal(tanks, st.TanksDestroyed);
		// Three more hits follow, yet the tank counts once and scores its DestroyScore once.
		t.CannonHit(0.6f);
		t.MissileHit();
		t.CannonHit(1f);
		p.Do("wait 0.1");
		Assert.Equal(tanks + 1, st.TanksDestroyed);
		Assert.Equal(score + worth, GameController.instance.ScoreInterface.MyScore);
		Assert.True(t == null);
	}

	[Fact]
	public void GameController_GetResourceTextReadsTheLevelText()
	{
		new Play().Do("load 0_Level1; wait 0.1");
		// The expected text is the English file found under the test's base directory.
		Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Text/EN/M06_WIN.txt")), GameController.instance.GetResourceText("M06_WIN"));
	}
}

public class ServiceRules
{
	[Fact]
	public void Store_PurchaseStaysUnpaid_OnlyThePaidAnswerForTheAskedProductBuys_AndIsRemembered()
	{
		Play p = new Play();
		StoreInterface s = Interface.instance.StoreInterface;
		// TestBuy shows a buy in progress that ends after 0.2 s with nothing bought.
		s.TestBuy(0);
		Assert.True(s.BuyActive());
		p.Do("wait 0.2");
		Assert.False(s.BuyActive() || s.DidBuy());
		s.Buy(0);
		// A paid answer naming a different product leaves item 0 unbought.
		StoreKitManager.PayForTest("futurefighter");
		p.Do("wait 0.2");
		Assert.False(s.BuyActive() || s.DidBuy());
		Assert.Equal(0, s.StoreList[0].Purchased);
		s.Buy(0);
		StoreKitManager.PayForTest("upgradepack");
		p.Do("wait 0.2");
		Assert.True(s.DidBuy());
		// A new session on the same prefs remembers item 0 as purchased and leaves item 1
		// unpurchased.
		new Play(p.Prefs);
		Assert.Equal(1, Interface.instance.StoreInterface.StoreList[0].Purchased);
		Assert.Equal(0, Interface.instance.StoreInterface.StoreList[1].Purchased);
	}

	/// <summary>
	/// Requests the achievement list, waits 1.1 s for the loaded event and returns that
	/// achievement's percentComplete, or -1 if no list arrived.
	/// </summary>
	static float Reported(Play p, string id)
	{
		float percent = -1f;
		Action<List<GameCenterAchievement>> got = list => percent = list.First(a => a.identifier == id).percentComplete;
		GameCenterManager.achievementsLoaded += got;
		GameCenterBinding.getAchievements();
		p.Do("wait 1.1");
		// The handler is detached so later events cannot write to this call's local value.
		GameCenterManager.achievementsLoaded -= got;
		return percent;
	}

	[Fact]
	public void GameCenter_ReportsPercent_NeverLowers_PopupOnlyOnFirstCompletion()
	{
		Play p = new Play();
		GameCenterInterface gc = GameCenterInterface.instance;
		const string id = "100planes.solronia";
		Func<int> popups = () => EngineHost.SceneObjects().Count(o => o.name == "AchievementPopup(Clone)");
		gc.ResetAchievements();
		gc.GainAchievement(id, 0.5f);
		// Progress 0.5 is reported as 50 percent.
		Assert.Equal(50f, Reported(p, id), 3);
		gc.GainAchievement(id, 0.2f);
		// A lower value is ignored, so progress stays at 0.5, and no popup shows before
		// completion.
		Assert.Equal(0.5f, gc.Known.First(a => a.Id == id).Progress);
		Assert.Equal(0, popups());
		gc.GainAchievement(id, 1f);
		// Going past 1 still reports 100, and completing twice shows only one popup.
		gc.GainAchievement(id, 1.5f);
		Assert.Equal(100f, Reported(p, id), 3);
		Assert.Equal(1, popups());
	}
}
