/*
 * Runs the in-game pause flow through named GuiController items. Start places the pause button and
 * subscribes to taps and PauseButtonEnable. A tap on the button disables player controls,
 * broadcasts "pause", sets Time.timeScale to 0 and builds the pause menu. Resume undoes each step,
 * while quit and restart swap the menu for a yes/no prompt. "No" returns to the menu; "yes" shows
 * a loading item and, after a 30-frame wait, restores the time scale and sets a GameController
 * flag. Items are created and exited by name, so those strings are shared across the methods.
 */
using UnityEngine;
using System.Collections;

public class Pause : MonoBehaviour {

	/// <summary>
	/// Rest position of the pause button. y -2.0 is used throughout as both the start point and the
	/// hidden spot; PauseButtonEnable(false), for example, moves the target to (0.0, -2.0).
	/// </summary>
	const float PauseX = 0.0f;
	const float PauseY = -0.45f;

	public Font NormalMenuFont;

	private GuiController GC;
	private Interface GCinterface;
	private GameController GameControl;

	/// <summary>
	/// Resolved once in Start through FontControl from NormalMenuFont and used by every menu built
	/// later, so those menus depend on Start having run.
	/// </summary>
	private Font MenuFont;

	void Start()
	{
		GameObject GCObj = GameObject.FindWithTag ("GuiController");
		GC = (GuiController)GCObj.GetComponent (typeof(GuiController));
		GCObj = GameObject.FindWithTag ("Interface");
		GCinterface = (Interface)GCObj.GetComponent (typeof(Interface));
		// GameController is looked up only for the Restart and LoadFrontEnd flags that the wait
		// coroutines set.
		GCObj = GameObject.FindWithTag ("GameController");
		GameControl = (GameController)GCObj.GetComponent (typeof(GameController));
		MenuFont = FontControl.instance.GetFont (NormalMenuFont);

		string objName = "button";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "pause");
		GC.SetPosition(objName, new Vector3(PauseX, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(PauseX, PauseY, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, false);
		GC.SetImageColour (objName, new Color(0.7f,0.7f,0.7f,0.9f));
		GC.SetScale (objName, 0.5f, 0.5f);
		// Time.timeScale is 0 while paused, and this button and every menu item are created with
		// UseRealTime set.
		GC.UseRealTime(objName, true);

		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
		// A broadcast of PauseButtonEnable shows or hides the button. Both listeners are removed
		// in OnDisable.
		Messenger<bool>.AddListener("PauseButtonEnable", PauseButtonEnable);
	}

	void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
		Messenger<bool>.RemoveListener("PauseButtonEnable", PauseButtonEnable);
	}

	/// <summary>
	/// Only the target of "button" changes: true sends it to (PauseX, PauseY), false to y -2.0. The
	/// item is never exited, so it can come back.
	/// </summary>
	void PauseButtonEnable(bool _enable)
	{
		if (_enable) {
			GC.SetTarget ("button", new Vector3 (PauseX, PauseY, 0.0f));
		} else {
			GC.SetTarget ("button", new Vector3 (PauseX, -2.0f, 0.0f));
		}
	}

	/// <summary>
	/// Every named hit test runs in turn without returning, using truncated integer coordinates.
	/// "button" opens the pause menu; "resume", "restart" and "quit" act on that menu. "yes"/"no"
	/// answer the quit prompt and "ryes"/"rno" the restart prompt. "no" and "rno" close their
	/// prompt and rebuild the pause menu, and Time.timeScale stays 0.
	/// </summary>
	void TouchTap(TouchInformation TI)
	{
		if (GC.CheckForTap("button", (int)TI.Position.x, (int)TI.Position.y))
		{
			PauseOn();
		}
		if (GC.CheckForTap("resume", (int)TI.Position.x, (int)TI.Position.y)) {
			PauseOff();
		}
		if (GC.CheckForTap("restart", (int)TI.Position.x, (int)TI.Position.y)) {
			RestartOn ();
		}
		if (GC.CheckForTap ("quit", (int)TI.Position.x, (int)TI.Position.y)) {
			QuitOn ();
		}
		if (GC.CheckForTap ("no", (int)TI.Position.x, (int)TI.Position.y)) {
			QuitOff ();
			PauseMenuOn ();
		}
		if (GC.CheckForTap ("yes", (int)TI.Position.x, (int)TI.Position.y)) {
			GCinterface.AudioControl.PlayBeep2 ();
			// The beep plays at once. The coroutine shows the loading item and sets the quit flag
			// 30 frames later.
			StartCoroutine (QuitWait ());
		}
		if (GC.CheckForTap ("rno", (int)TI.Position.x, (int)TI.Position.y)) {
			RestartOff ();
			PauseMenuOn ();
		}
		if (GC.CheckForTap ("ryes", (int)TI.Position.x, (int)TI.Position.y)) {
			GCinterface.AudioControl.PlayBeep2 ();
			StartCoroutine(RestartWait ());
		}
	}

	/// <summary>
	/// Undoes PauseOn. It re-enables the thrust, missile and cannon buttons and broadcasts
	/// "unpause". PauseMenuOff then beeps, brings the pause button back, restores timeScale 1 and
	/// exits the four menu items.
	/// </summary>
	private void PauseOff()
	{
		GCinterface.EnablePlayerButtons (Interface._PlayerButtons.Thrust, true);
		GCinterface.EnablePlayerButtons (Interface._PlayerButtons.Missile, true);
		GCinterface.EnablePlayerButtons (Interface._PlayerButtons.Cannon, true);
		Messenger.Broadcast ("unpause");
		PauseMenuOff ();

	}

	private void PauseMenuOff()
	{
		GCinterface.AudioControl.PlayBeep3();
		PauseButtonEnable (true);
		Time.timeScale = 1;
		GC.Exit("pause1");
		GC.Exit("resume");
		GC.Exit("quit");
		GC.Exit ("restart");
	}

	/// <summary>
	/// Player buttons are disabled and "pause" is broadcast first. Then the pause button is moved
	/// off, Time.timeScale is set to 0 and the menu is built.
	/// </summary>
	private void PauseOn()
	{
		GCinterface.EnablePlayerButtons (Interface._PlayerButtons.Thrust, false);
		GCinterface.EnablePlayerButtons (Interface._PlayerButtons.Missile, false);
		GCinterface.EnablePlayerButtons (Interface._PlayerButtons.Cannon, false);
		Messenger.Broadcast ("pause");

		PauseButtonEnable (false);

		Time.timeScale = 0;
		PauseMenuOn ();
	}

	/// <summary>
	/// Builds the title "pause1" at (0, 0.35), then lowers offset by 0.12 to 0.23 for a row:
	/// "resume" at x -0.3, "restart" at x 0.3 and "quit" at x 0.0 with z 50.0. Each starts at y
	/// -2.0. PauseMenuOff, QuitOn and RestartOn exit these items by the same names, so renaming one
	/// means changing every Exit call.
	/// </summary>
	private void PauseMenuOn()
	{
		string objName;
		float offset = 0.35f;
		float x = 0.0f;
		float y = 0.0f;
		float size = 0.2f;

		GCinterface.AudioControl.PlayBeep2();

		objName = "pause1";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "Paused");
		GC.SetImageColour (objName, new Color(1.0f,1.0f,1.0f,1.0f));
		GC.SetScale (objName, 0.5f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);

		offset -= 0.12f;
		x = -0.3f;

		objName = "resume";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "Resume");
		GC.SetImageColour (objName, new Color(1.0f,1.0f,1.0f,0.8f));
		GC.SetScale (objName, 0.3f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);

		x = 0.3f;

		objName = "restart";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "Restart");
		GC.SetImageColour (objName, new Color(1.0f,1.0f,1.0f,0.8f));
		GC.SetScale (objName, 0.3f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);

		x = 0.0f;

		objName = "quit";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 50.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 50.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "Quit");
		GC.SetImageColour (objName, new Color(1.0f,1.0f,1.0f,0.8f));
		GC.SetScale (objName, 0.3f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);

		offset -= size;
	}

	/// <summary>
	/// Exits the three items QuitOn creates. Callers that return to the pause menu call PauseMenuOn
	/// afterward to rebuild it.
	/// </summary>
	private void QuitOff()
	{
		GCinterface.AudioControl.PlayBeep3();
		GC.Exit("quit1");
		GC.Exit("yes");
		GC.Exit("no");								
	}

	/// <summary>
	/// The pause items are exited and the confirmation title takes its own name, "quit1", so a tap
	/// on the title does not open the confirmation again.
	/// </summary>
	private void QuitOn()
	{
		GCinterface.AudioControl.PlayBeep2();
		GC.Exit("pause1");
		GC.Exit("resume");
		GC.Exit("restart");
		GC.Exit("quit");

		string objName;
		// Title at (0, 0.2). offset then drops by 0.19 to 0.01, with "yes" at x -0.15 and "no" at
		// x 0.15.
		float offset = 0.2f;
		float x = 0.0f;
		objName = "quit1";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "Quit Game?");
		GC.SetImageColour (objName, Color.white);
		GC.SetScale (objName, 0.7f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);

		offset -= 0.19f;
		x -= 0.15f;
		objName = "yes";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "Yes");
		GC.SetImageColour (objName, Color.white);
		GC.SetScale (objName, 0.4f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);
		GC.DoubleCollision(objName, true);

		x = 0.15f;
		objName = "no";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "No");
		GC.SetImageColour (objName, Color.white);
		GC.SetScale (objName, 0.4f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);
		GC.DoubleCollision(objName, true);

		offset -= 0.12f;
	}

	/// <summary>
	/// Restart counterpart of QuitOff; it exits "restart1", "ryes" and "rno".
	/// </summary>
	private void RestartOff()
	{
		GCinterface.AudioControl.PlayBeep3();
		GC.Exit("restart1");
		GC.Exit("ryes");
		GC.Exit("rno");								
	}

	/// <summary>
	/// Mirrors QuitOn, naming the confirmation title "restart1".
	/// </summary>
	private void RestartOn()
	{
		GCinterface.AudioControl.PlayBeep2();
		GC.Exit("pause1");
		GC.Exit("resume");
		GC.Exit("restart");
		GC.Exit("quit");

		string objName;
		float offset = 0.2f;
		float x = 0.0f;
		objName = "restart1";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "Restart?");
		GC.SetImageColour (objName, Color.white);
		GC.SetScale (objName, 0.7f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);

		offset -= 0.19f;
		x -= 0.15f;
		// The answer items carry r-prefixed names so that TouchTap sends them to the restart path,
		// not to the quit handlers.
		objName = "ryes";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "Yes");
		GC.SetImageColour (objName, Color.white);
		GC.SetScale (objName, 0.4f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);
		GC.DoubleCollision(objName, true);

		x = 0.15f;
		objName = "rno";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, Color.white);
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "No");
		GC.SetImageColour (objName, Color.white);
		GC.SetScale (objName, 0.4f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);
		GC.DoubleCollision(objName, true);

		offset -= 0.12f;
	}

	/// <summary>
	/// Closes both confirmation prompts, because it runs from both the quit and the restart
	/// coroutine. Then it shows a single "Loading." item at (0, 0.2), the spot the prompt title
	/// used.
	/// </summary>
	private void LoadOn()
	{
		RestartOff ();
		QuitOff ();
		GCinterface.AudioControl.PlayBeep3();
		string objName;
		float offset = 0.2f;
		float x = 0.0f;
		objName = "load";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, true);
		GC.SetImage(objName, "BarLeft");
		GC.SetPosition(objName, new Vector3(x, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(x, offset, 0.0f));
		GC.SetImageAnchor(objName, TextAnchor.MiddleCenter);
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, new Color (0.95f, 0.81f, 0.18f, 1.0f));
		GC.SetFont(objName, MenuFont);
		GC.SetText (objName, "Loading.");
		GC.SetImageColour (objName, Color.white);
		GC.SetScale (objName, 0.5f, 0.5f);
		GC.SetTextOffset (objName, new Vector2(0.0f, 0.005f));
		GC.UseRealTime(objName, true);
	}

	/// <summary>
	/// Each yield return 0 waits one frame, and frames keep running while Time.timeScale is 0, so
	/// the loading item stays visible for 30 rendered frames. Time.timeScale is restored to 1
	/// before GameControl.Restart is set.
	/// </summary>
	IEnumerator RestartWait()
	{
		LoadOn ();
		for (int i = 0; i < 30; i++) {
			yield return 0;
		}
		Time.timeScale = 1;
		GameControl.Restart = true;
	}

	/// <summary>
	/// Same 30-frame wait as RestartWait, then sets GameControl.LoadFrontEnd in place of Restart.
	/// </summary>
	IEnumerator QuitWait()
	{
		LoadOn ();
		for (int i = 0; i < 30; i++) {
			yield return 0;
		}
		Time.timeScale = 1;
		GameControl.LoadFrontEnd = true;
	}
}
