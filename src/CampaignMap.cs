/*
 * Builds the campaign map screen the same way as the campaign menu. Start looks up the tagged
 * GuiController and Interface, creates a title and two labelled buttons with drop shadows, and
 * subscribes TouchTap. Aircraft leads to SelectVehicle and Back returns to the Campaign screen,
 * both through ChangeScreen sent up to the parent FEControl. Stop, called by FEControl before it
 * swaps screens, exits the same element names and destroys the object, after which OnDisable
 * unsubscribes.
 */
using UnityEngine;

public class CampaignMap : MonoBehaviour 
{
	public Font MenuFont;
	public Font MenuFontX2;
	public Font WWWFont;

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
		
		// Larger screens switch the button font to MenuFontX2; the title uses MenuFontX2 on all
		// resolutions.
		if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad || GCinterface.ScreenResolution ==Interface._ScreenResolution.iPhone4)
		{
			F = MenuFontX2;
			FMenu = MenuFont;
		}

		string name;
		float y = -0.45f;
		float x = -0.49f;

		y = 0.4f;
		x = -0.4f;
		
		name = "Title";
		GC.CreateNew( name );
		GC.Activate(name, true);
		GC.ImageActive(name, true);
		GC.SetImage(name, "bar");
		GC.SetPosition(name, new Vector3(-2f,y,1f));
		GC.SetTarget(name, new Vector3(x,y,1f));
		GC.SetImageAnchor(name, TextAnchor.UpperLeft);
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.UpperLeft);
		GC.SetTextColour(name, Color.white);
		GC.SetFont(name, MenuFontX2);
		GC.SetText(name, "Campaign Map" );
		GC.SetImageColour(name, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(name, 0.2f, 0.5f);

		// Bottom row: Back sits at x -0.14, y -0.4.
		y = -0.4f;
		x = -0.14f;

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
		
		// Shadow copy of Back with no image and black text at 0.8 alpha, offset 0.005 right and
		// down; taps are tested only against Back.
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

		// Two steps of 0.26 move Aircraft to x -0.14 + 0.52 = 0.38, on the same row as Back.
		x += 0.26f;
		x += 0.26f;

		// The element is named Fly while it shows Aircraft; TouchTap and Stop use the name, not
		// the text.
		name = "Fly";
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
		GC.SetText(name, "Aircraft" );
		GC.SetImageColour(name, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(name, 0.2f, 0.5f);
		
		name = "FlyB";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, false);
		GC.SetPosition(name, new Vector3(x,-2.0f,0f));
		GC.SetTarget(name, new Vector3(x + 0.005f,y - 0.005f,0f));
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, new Color(0f,0f,0f,0.8f));
		GC.SetFont(name, F );
		GC.SetText(name, "Aircraft" );

		x += 0.26f;


		Messenger<TouchInformation>.AddListener("TouchTap", new Callback<TouchInformation>(TouchTap));
	}

	/// <summary>
	/// Runs via SendMessage from FEControl.ChangeScreen; each name created in Start is exited here.
	/// </summary>
	private void Stop()
	{
		GC.Exit("Title");

        GC.Exit("Back");
        GC.Exit("BackB");

		GC.Exit("Fly");
		GC.Exit("FlyB");

		Destroy(this.gameObject);
	}

	void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener("TouchTap", new Callback<TouchInformation>(TouchTap));
	}

	void TouchTap( TouchInformation TI )
	{

		// Both checks run on every tap, with positions truncated to int pixels.
		if (GC.CheckForTap("Fly", (int)TI.Position.x, (int)TI.Position.y ))
		{
			gameObject.SendMessageUpwards( "ChangeScreen", FEControl.Screens.SelectVehicle );
		}
		
        if (GC.CheckForTap("Back", (int)TI.Position.x, (int)TI.Position.y ))
        {
			gameObject.SendMessageUpwards( "ChangeScreen", FEControl.Screens.Campaign );
        }
	}

	private void Update()
	{
	}

	/// <summary>
	/// Same Difficulty mapping as the campaign menu: 0, 1 and 2 set the Diff label to Easy, Medium
	/// or Hard, and the value is saved to PlayerPrefs even when it matches none of them.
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
