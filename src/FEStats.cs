/*
 * Shows the player's combat statistics. Start reads counters from Interface.instance.Stats into
 * one multi-line string, shows it in a centred panel with a shadow copy, adds a Back button and
 * subscribes TouchTap. Back sends ChangeScreen for Options up to FEControl, which calls Stop; Stop
 * exits the four elements and destroys the object, and OnDisable then removes the listener.
 */
using UnityEngine;

public class FEStats : MonoBehaviour 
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
		
		if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad || GCinterface.ScreenResolution ==Interface._ScreenResolution.iPhone4)
		{
			F = MenuFontX2;
			FMenu = MenuFont;
		}

		string name; 
		float y = 0.0f;
		float x = 0.0f;
		
		string Text = string.Empty;

		// Eight "label : value" lines, each ending with a newline, including the last.
		Text = string.Format("Tanks Destroyed : {0}\n", Interface.instance.Stats.TanksDestroyed );
		Text += string.Format("Planes Destroyed : {0}\n", Interface.instance.Stats._PlanesDestroyed );
		Text += string.Format("Buildings Destroyed : {0}\n", Interface.instance.Stats._BuildingsDestroyed );
		Text += string.Format("Missiles Fired : {0}\n", Interface.instance.Stats._MissilesFired );
		Text += string.Format("Missiles Hit : {0}\n", Interface.instance.Stats._MissilesHit );
		Text += string.Format("Cannons Fired : {0}\n", Interface.instance.Stats._CannonFired );
		Text += string.Format("Cannons Hit : {0}\n", Interface.instance.Stats._CannonHit );
		Text += string.Format("Fuel Collected : {0}\n", Interface.instance.Stats._FuelCollected );

		name = "Stats";
		GC.CreateNew( name );
		GC.Activate(name, true);
		GC.ImageActive(name, true);
		GC.SetImage(name, "bar");
		// The panel starts at y -2 and is targeted at (0, 0) with MiddleCenter anchoring.
		GC.SetPosition(name, new Vector3(x,-2.0f,1f));
		GC.SetTarget(name, new Vector3(x,y,1f));
		GC.SetImageAnchor(name, TextAnchor.MiddleCenter);
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, Color.white);
		GC.SetFont(name, FontControl.instance.GetFont(MenuFont));
		GC.SetText(name, Text);
		GC.SetImageColour(name, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(name, 0.2f, 0.5f);

		// Shadow copy of the stats text in 80%-opaque black, offset 0.005 right and down, with no
		// image so only the text shows.
		name = "StatsB";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, false);
		GC.SetPosition(name, new Vector3(x,-2.0f,0f));
		GC.SetTarget(name, new Vector3(x + 0.005f,y - 0.005f,0f));
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, new Color(0f,0f,0f,0.8f));
		GC.SetFont(name, FontControl.instance.GetFont(MenuFont));
		GC.SetText(name, Text);

		y -= 0.15f;

		// Back row at y -0.4, centred on x 0.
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
		GC.SetFont(name, FontControl.instance.GetFont(MenuFont));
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
		GC.SetFont(name, FontControl.instance.GetFont(MenuFont));
		GC.SetText(name, "Back" );

		// Removed in OnDisable with an equal delegate, since C# delegates compare by target and
		// method.
		Messenger<TouchInformation>.AddListener("TouchTap", new Callback<TouchInformation>(TouchTap));
	}

	private void Stop()
	{
        GC.Exit("Back");
        GC.Exit("BackB");
		GC.Exit("Stats");
		GC.Exit("StatsB");
		
		Destroy(this.gameObject);
	}

	void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener("TouchTap", new Callback<TouchInformation>(TouchTap));
	}

	/// <summary>
	/// Only Back responds; taps on the stats panel are ignored. Back leads to Options, not
	/// MainMenu.
	/// </summary>
	void TouchTap( TouchInformation TI )
	{
        if (GC.CheckForTap("Back", (int)TI.Position.x, (int)TI.Position.y ))
        {
			gameObject.SendMessageUpwards( "ChangeScreen", FEControl.Screens.Options );
        }
	}

	private void Update()
	{
	}
}
