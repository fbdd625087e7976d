/*
 * Builds the campaign menu screen. Start finds the tagged GuiController and Interface, creates a
 * title plus New Campaign, Continue Campaign and Back labels by name, and subscribes TouchTap to
 * the Messenger. A tap is hit-tested against those names and answered by sending ChangeScreen
 * upwards to the parent FEControl, which calls Stop on this screen before creating the next one.
 * Stop exits every element Start created and destroys the object, and OnDisable then removes the
 * listener. Element names are the only link between creation, tap checks and teardown, so all
 * three places must agree.
 */
using UnityEngine;

public class Campaign : MonoBehaviour 
{
	public Font MenuFont;
	public Font MenuFontX2;
	public Font WWWFont;

	/// <summary>
	/// Set in Start; Stop, TouchTap and SetDiff dereference it, so they rely on Start having run.
	/// </summary>
	private GuiController GC;
	private Interface GCinterface;

	private void Start()
	{
		GameObject go = GameObject.FindWithTag("GuiController");
		GC = (GuiController)go.GetComponent(typeof(GuiController));
		go = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)go.GetComponent(typeof(Interface));

		Font F = MenuFont;
		Font FMenu = WWWFont;
		
		// On iPad or iPhone4 resolutions the buttons use the double-size font; the title uses
		// MenuFontX2 on every resolution.
		if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad || GCinterface.ScreenResolution ==Interface._ScreenResolution.iPhone4)
		{
			F = MenuFontX2;
			FMenu = MenuFont;
		}

		string name;
		float y = 0.18f;
		float x = 0.0f;

		y = 0.4f;
        x = -0.4f;
		
		name = "Title";
		GC.CreateNew( name );
		GC.Activate(name, true);
		GC.ImageActive(name, true);
		GC.SetImage(name, "bar");
		// The start point x -2 lies far left of every other coordinate used here; SetTarget gives
		// the resting spot (-0.4, 0.4).
		GC.SetPosition(name, new Vector3(-2f,y,1f));
		GC.SetTarget(name, new Vector3(x,y,1f));
		GC.SetImageAnchor(name, TextAnchor.UpperLeft);
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.UpperLeft);
		GC.SetTextColour(name, Color.white);
		GC.SetFont(name, MenuFontX2);
		GC.SetText(name, "Campaign" );
		GC.SetImageColour(name, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(name, 0.2f, 0.5f);

		x = 0.0f;
		y = 0.1f;
		
		name = "New";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, true);
		GC.SetImage(name, "bar");
		GC.SetPosition(name, new Vector3(x,-2.0f,0f));
		GC.SetTarget(name, new Vector3(x,y,0f));
		GC.SetImageAnchor(name, TextAnchor.MiddleCenter);
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, Color.white);
		GC.SetFont(name, F);
		GC.SetText(name, "New Campaign" );
		GC.SetImageColour(name, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(name, 0.2f, 0.5f);
		
		// Text-only copy of the New label, offset 0.005 right and 0.005 down with 80%-opaque black
		// text, forming a drop shadow; TouchTap never tests it.
		name = "NewB";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, false);
		GC.SetPosition(name, new Vector3(x,-2.0f,0f));
		GC.SetTarget(name, new Vector3(x + 0.005f,y - 0.005f,0f));
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, new Color(0f,0f,0f,0.8f));
		GC.SetFont(name, F);
		GC.SetText(name, "New Campaign" );

		// Next row: 0.1 - 0.17 puts Continue at y -0.07.
		y -= 0.17f;

		name = "Continue";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, true);
		GC.SetImage(name, "bar");
		GC.SetPosition(name, new Vector3(x,-2.0f,0f));
		GC.SetTarget(name, new Vector3(x,y,0f));
		GC.SetImageAnchor(name, TextAnchor.MiddleCenter);
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, Color.white);
		GC.SetFont(name, F);
		GC.SetText(name, "Continue Campaign" );
		GC.SetImageColour(name, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(name, 0.2f, 0.5f);
		
		name = "ContinueB";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, false);
		GC.SetPosition(name, new Vector3(x,-2.0f,0f));
		GC.SetTarget(name, new Vector3(x + 0.005f,y - 0.005f,0f));
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, new Color(0f,0f,0f,0.8f));
		GC.SetFont(name, F);
		GC.SetText(name, "Continue Campaign" );

		y -= 0.17f;

		y = -0.4f;
		x = 0.0f;

        name = "Back";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, true);
		GC.SetImage(name, "bar");
		GC.SetPosition(name, new Vector3(x,-2.0f,1f));
		GC.SetTarget(name, new Vector3(x,y,1f));
		GC.SetImageAnchor(name, TextAnchor.MiddleCenter);
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, Color.white);
		GC.SetFont(name, F );
		GC.SetText(name, "Back" );
		GC.SetImageColour(name, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(name, 0.2f, 0.5f);
		
		name = "BackB";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, false);
		GC.SetPosition(name, new Vector3(x,-2.0f,0f));
		GC.SetTarget(name, new Vector3(x + 0.005f,y - 0.005f,0f));
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, new Color(0f,0f,0f,0.8f));
		GC.SetFont(name, F );
		GC.SetText(name, "Back" );

		// Matched by OnDisable, which removes a fresh Callback; C# delegates compare equal when
		// target and method match, so the removal finds this subscription.
		Messenger<TouchInformation>.AddListener("TouchTap", new Callback<TouchInformation>(TouchTap));
	}

	/// <summary>
	/// Called by FEControl.ChangeScreen through SendMessage before the next screen is instantiated;
	/// the names passed to Exit must match those created in Start.
	/// </summary>
	private void Stop()
	{
		GC.Exit("Title");

		GC.Exit("New");
		GC.Exit("NewB");

		GC.Exit("Continue");
		GC.Exit("ContinueB");

        GC.Exit("Back");
        GC.Exit("BackB");

		Destroy(this.gameObject);
	}

	void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener("TouchTap", new Callback<TouchInformation>(TouchTap));
	}

	void TouchTap( TouchInformation TI )
	{
		// The three checks run independently on pixel coordinates truncated to int; New and
		// Continue both lead to CampaignMap.
		if (GC.CheckForTap("New", (int)TI.Position.x, (int)TI.Position.y ))
		{
			gameObject.SendMessageUpwards( "ChangeScreen", FEControl.Screens.CampaignMap );
		}
		
		if (GC.CheckForTap("Continue", (int)TI.Position.x, (int)TI.Position.y ))
		{
			gameObject.SendMessageUpwards( "ChangeScreen", FEControl.Screens.CampaignMap );
		}
		
        if (GC.CheckForTap("Back", (int)TI.Position.x, (int)TI.Position.y ))
        {
			gameObject.SendMessageUpwards( "ChangeScreen", FEControl.Screens.MainMenu );
        }
	}

	private void Update()
	{
	}

	/// <summary>
	/// Maps Difficulty 0, 1 and 2 to a label on the element named Diff; any other value leaves that
	/// text as it was, but the value is still saved under the Difficulty key.
	/// </summary>
	private void SetDiff()
	{
		switch(GCinterface.Difficulty)
		{
		case 0 : 
			GC.SetText("Diff", "Difficulty : Easy");
			break;
			
		case 1 : 
			GC.SetText("Diff", "Difficulty : Medium");
			break;
			
		case 2 : 
			GC.SetText("Diff", "Difficulty : Hard");
			break;
			
		}
		
		PlayerPrefs.SetInt("Difficulty", GCinterface.Difficulty);
	}

	private void SetLaps()
	{
	}
}
