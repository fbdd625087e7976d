/*
 * Builds the options menu from named GuiController items: a title image, rows for Audio, Game
 * Options and Statistics, and a Back row. Each row is a bar-with-label item plus a darker, offset
 * copy of its label. Start finds the tagged GuiController and Interface objects, lays out the
 * items and subscribes to taps. TouchTap hit-tests the row items by name and asks an ancestor to
 * change screen. Stop exits every item Start made and destroys the object, and OnDisable drops the
 * tap listener.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
	public Font MenuFont;
	public Font MenuFontX2;
	public Font WWWFont;

	private GuiController GC;
	private Interface GCinterface;

	void Start()
	{
		GameObject GCObj = GameObject.FindWithTag ("GuiController");
		GC = (GuiController)GCObj.GetComponent (typeof(GuiController));
		GCObj = GameObject.FindWithTag ("Interface");
		GCinterface = (Interface)GCObj.GetComponent (typeof(Interface));

		Font OneX = MenuFont;
		Font TwoX = WWWFont;
		if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad || GCinterface.ScreenResolution == Interface._ScreenResolution.iPhone4) {
			OneX = MenuFontX2;
			TwoX = MenuFont;
		}

		GC.CreateNew("Title");
		GC.Activate("Title", true);
		GC.ImageActive("Title", true);
		GC.SetImage("Title", "title");
		GC.SetPosition("Title", new Vector3(-2.0f, 0.4f, 0.0f));
		GC.SetTarget("Title", new Vector3(-0.45f, 0.45f, 0.0f));
		GC.SetScale("Title", 0.5f, 0.5f);
		GC.SetImageAnchor("Title", TextAnchor.UpperLeft);
		GC.TextActive("Title", false);

		// offset is the y of the current row and drops 0.15 per row: Audio at 0.32, Game at 0.17,
		// Stats at 0.02. offset2 is the x shared by every row, 0.0.
		float offset = 0.32f;
		float offset2 = 0.0f;

		string shadeName = "";
		string baseName = "";
	
		// Each row is a pair. The item named after the row holds the bar image and white label at
		// z 1.0, and TouchTap hit-tests it by that name. The copy suffixed B is text only,
		// near-black at alpha 0.8, at z 0.0, and targeted 0.005 right of and below the label. Both
		// start at y -2.0.
		shadeName = "Audio";
		GC.CreateNew(shadeName);
		GC.Activate(shadeName, true);
		GC.ImageActive(shadeName, true);
		GC.SetImage(shadeName, "bar");
		GC.SetPosition(shadeName, new Vector3(offset2, -2.0f, 1.0f));
		GC.SetTarget(shadeName, new Vector3(offset2, offset, 1.0f));
		GC.SetImageAnchor(shadeName, TextAnchor.MiddleCenter);
		GC.TextActive(shadeName, true);
		GC.TextAlign(shadeName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (shadeName, Color.white);
		GC.SetFont(shadeName, FontControl.instance.GetFont(MenuFont));
		GC.SetText (shadeName, "Audio");
		GC.SetImageColour (shadeName, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(shadeName, 0.2f, 0.5f);

		// The B copy repeats its row's label string, so a label change needs both SetText calls
		// changed together.
		baseName = "AudioB";
		GC.CreateNew(baseName);
		GC.Activate(baseName, true);
		GC.ImageActive(baseName, false);
		GC.SetPosition(baseName, new Vector3(offset2, -2.0f, 0.0f));
		GC.SetTarget(baseName, new Vector3(offset2+0.005f, offset-0.005f, 0.0f));
		GC.TextActive(baseName, true);
		GC.TextAlign(baseName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (baseName, new Color(0.0f,0.0f,0.0f,0.8f));
		GC.SetFont(baseName, FontControl.instance.GetFont(MenuFont));
		GC.SetText (baseName, "Audio");

		offset -= 0.15f;

		shadeName = "Game";
		GC.CreateNew(shadeName);
		GC.Activate(shadeName, true);
		GC.ImageActive(shadeName, true);
		GC.SetImage(shadeName, "bar");
		GC.SetPosition(shadeName, new Vector3(offset2, -2.0f, 1.0f));
		GC.SetTarget(shadeName, new Vector3(offset2, offset, 1.0f));
		GC.SetImageAnchor(shadeName, TextAnchor.MiddleCenter);
		GC.TextActive(shadeName, true);
		GC.TextAlign(shadeName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (shadeName, Color.white);
		GC.SetFont(shadeName, FontControl.instance.GetFont(MenuFont));
		GC.SetText (shadeName, "Game Options");
		GC.SetImageColour (shadeName, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(shadeName, 0.2f, 0.5f);

		baseName = "GameB";
		GC.CreateNew(baseName);
		GC.Activate(baseName, true);
		GC.ImageActive(baseName, false);
		GC.SetPosition(baseName, new Vector3(offset2, -2.0f, 0.0f));
		GC.SetTarget(baseName, new Vector3(offset2+0.005f, offset-0.005f, 0.0f));
		GC.TextActive(baseName, true);
		GC.TextAlign(baseName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (baseName, new Color(0.0f,0.0f,0.0f,0.8f));
		GC.SetFont(baseName, FontControl.instance.GetFont(MenuFont));
		GC.SetText (baseName, "Game Options");

		offset -= 0.15f;

		shadeName = "Stats";
		GC.CreateNew(shadeName);
		GC.Activate(shadeName, true);
		GC.ImageActive(shadeName, true);
		GC.SetImage(shadeName, "bar");
		GC.SetPosition(shadeName, new Vector3(offset2, -2.0f, 1.0f));
		GC.SetTarget(shadeName, new Vector3(offset2, offset, 1.0f));
		GC.SetImageAnchor(shadeName, TextAnchor.MiddleCenter);
		GC.TextActive(shadeName, true);
		GC.TextAlign(shadeName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (shadeName, Color.white);
		GC.SetFont(shadeName, FontControl.instance.GetFont(MenuFont));
		GC.SetText (shadeName, "Statistics");
		GC.SetImageColour (shadeName, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(shadeName, 0.2f, 0.5f);

		baseName = "StatsB";
		GC.CreateNew(baseName);
		GC.Activate(baseName, true);
		GC.ImageActive(baseName, false);
		GC.SetPosition(baseName, new Vector3(offset2, -2.0f, 0.0f));
		GC.SetTarget(baseName, new Vector3(offset2+0.005f, offset-0.005f, 0.0f));
		GC.TextActive(baseName, true);
		GC.TextAlign(baseName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (baseName, new Color(0.0f,0.0f,0.0f,0.8f));
		GC.SetFont(baseName, FontControl.instance.GetFont(MenuFont));
		GC.SetText (baseName, "Statistics");

		offset -= 0.15f;

		// Back is set apart at y -0.4 instead of one step below Statistics.
		offset = -0.4f;
		offset2 = 0.0f;

		shadeName = "Back";
		GC.CreateNew(shadeName);
		GC.Activate(shadeName, true);
		GC.ImageActive(shadeName, true);
		GC.SetImage(shadeName, "bar");
		GC.SetPosition(shadeName, new Vector3(offset2, -2.0f, 1.0f));
		GC.SetTarget(shadeName, new Vector3(offset2, offset, 1.0f));
		GC.SetImageAnchor(shadeName, TextAnchor.MiddleCenter);
		GC.TextActive(shadeName, true);
		GC.TextAlign(shadeName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (shadeName, Color.white);
		GC.SetFont(shadeName, FontControl.instance.GetFont(MenuFont));
		GC.SetText (shadeName, "Back");
		GC.SetImageColour (shadeName, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(shadeName, 0.2f, 0.5f);

		baseName = "BackB";
		GC.CreateNew(baseName);
		GC.Activate(baseName, true);
		GC.ImageActive(baseName, false);
		GC.SetPosition(baseName, new Vector3(offset2, -2.0f, 0.0f));
		GC.SetTarget(baseName, new Vector3(offset2+0.005f, offset-0.005f, 0.0f));
		GC.TextActive(baseName, true);
		GC.TextAlign(baseName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (baseName, new Color(0.0f,0.0f,0.0f,0.8f));
		GC.SetFont(baseName, FontControl.instance.GetFont(MenuFont));
		GC.SetText (baseName, "Back");


		// Registered once here and removed in OnDisable, so the handler is live only from Start
		// until the component is disabled or destroyed.
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
	}

	/// <summary>
	/// Exits all nine items Start created, by name, then destroys the object. Unity runs OnDisable
	/// on destruction, which removes the tap listener. Any item added to Start needs a matching
	/// Exit here.
	/// </summary>
	void Stop()
	{
		GC.Exit("Title");
		GC.Exit("Audio");
		GC.Exit("AudioB");
		GC.Exit("Back");
		GC.Exit("BackB");
		GC.Exit("Game");
		GC.Exit("GameB");
		GC.Exit("Stats");
		GC.Exit("StatsB");
		Destroy(this.gameObject);
	}

	void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
	}

	/// <summary>
	/// Tap coordinates are cast to int, which truncates toward zero: (120.7, 45.2) becomes (120,
	/// 45). The first two matches return at once. The four screen checks after them do not return,
	/// so each one whose item contains the point sends its own ChangeScreen.
	/// </summary>
	void TouchTap(TouchInformation TI)
	{
		if (GC.CheckForTap ("Achieve", (int)TI.Position.x, (int)TI.Position.y))
		{
			GameCenterBinding.showAchievements();
			return;
		}	
		if (GC.CheckForTap ("Leader", (int)TI.Position.x, (int)TI.Position.y))
		{	
			GameCenterBinding.showLeaderboardWithTimeScope( GameCenterLeaderboardTimeScope.Week );
			return;
		}	
		if (GC.CheckForTap ("Audio", (int)TI.Position.x, (int)TI.Position.y))
		{
			gameObject.SendMessageUpwards ("ChangeScreen", FEControl.Screens.Audio);	
		}
		if (GC.CheckForTap ("Stats", (int)TI.Position.x, (int)TI.Position.y))
		{
			gameObject.SendMessageUpwards ("ChangeScreen", FEControl.Screens.Stats);	
		}
		if (GC.CheckForTap ("Game", (int)TI.Position.x, (int)TI.Position.y))
		{
			gameObject.SendMessageUpwards ("ChangeScreen", FEControl.Screens.GameOptions);	
		}
		if (GC.CheckForTap ("Back", (int)TI.Position.x, (int)TI.Position.y))
		{
			gameObject.SendMessageUpwards ("ChangeScreen", FEControl.Screens.MainMenu);	
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Maps GCinterface.Difficulty 0, 1 and 2 to Easy, Medium and Hard on the "Diff" item, and
	/// stores the value under the PlayerPrefs key "Difficulty". Any other value leaves the text
	/// unchanged but is still stored.
	/// </summary>
	void SetDiff()
	{
		switch (GCinterface.Difficulty) {
		case 0:
			GC.SetText ("Diff", "Difficulty : Easy");
			break;
		case 1:
			GC.SetText ("Diff", "Difficulty : Medium");
			break;
		case 2:
			GC.SetText ("Diff", "Difficulty : Hard");
			break;
		}
		PlayerPrefs.SetInt ("Difficulty", GCinterface.Difficulty);
	}

	void SetLaps()
	{
	}
}
