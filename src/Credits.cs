/*
 * Shows scrolling credits. Start loads the credits text asset, puts it into a white text element
 * plus a black copy, then adds a Back button and subscribes to tap and hold touches. TouchHeld
 * turns vertical finger movement into CurrentY, clamped between Min and Max, and Update moves both
 * text elements to CurrentY every frame. Back asks the parent FEControl for the Options screen,
 * which triggers Stop.
 */
using UnityEngine;

public class Credits : MonoBehaviour 
{
	private GuiController GC;
	private FEControl FE;

	public Font MenuFont;
	public Font MenuFontX2;

	/// <summary>
	/// Vertical position of the credits text, kept within [Min, Max] by TouchHeld and applied in
	/// Update.
	/// </summary>
	public float CurrentY;

	private TextAsset CreditsText;

	private Interface GCinterface;

	/// <summary>
	/// Last seen touch position; TouchTap and TouchHeld both overwrite it, so each drag step is
	/// measured from the previous event.
	/// </summary>
	private Vector2 FirstTouch;

	public float Min;
	public float Max;

	void Start() 
	{
		GameObject go = GameObject.FindWithTag("GuiController");
		GC = (GuiController)go.GetComponent(typeof(GuiController));
		go = GameObject.FindWithTag("FEControl");
		FE = (FEControl)go.GetComponent(typeof(FEControl));
		go = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)go.GetComponent(typeof(Interface));
	
		string name;
		float y = 0.1f;

    	CurrentY = -0.5f;

		CreditsText = Resources.Load("Text/EN/credits") as TextAsset;

		Font F = MenuFont;
		Font FT = MenuFont;

        Max = 2.5f;
        Min = 0.30f;

		// Only the font changes on iPad; the bounds get the same values on both paths.
		if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad)
		{
			F = MenuFontX2;

            Max = 2.5f;
            Min = 0.30f;
		}
		
        // Scrolling starts at the lower bound, 0.30.
        CurrentY = Min;

		name = "CreditsList";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, false);
		GC.SetPosition(name, new Vector3(0.1f,-2.0f,0f));
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Left, TextAnchor.UpperCenter);
		GC.SetTextColour(name, Color.white);
		GC.SetFont(name, F);
		GC.SetText(name, CreditsText.text);

		name = "CreditsListB";
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, false);
		GC.SetPosition(name, new Vector3(0.1f,-2.0f,0.1f));
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Left, TextAnchor.UpperCenter);
		GC.SetTextColour(name, Color.black);
		GC.SetFont(name, F);
		GC.SetText(name, CreditsText.text);

		
// Back Button
		y -= 0.18f;
		
		name = "crback";
		y = -0.4f;
		GC.CreateNew(name);
		GC.Activate(name, true);
		GC.ImageActive(name, true);
		GC.SetImage(name, "bar");
		GC.SetPosition(name, new Vector3(-2.0f,y,0f));
		GC.SetTarget(name, new Vector3(-0.54f,y,0f));
		GC.SetImageAnchor(name, TextAnchor.MiddleCenter);
		GC.TextActive(name, true);
		GC.TextAlign(name, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(name, new Color(0.95f,0.81f,0.18f,1f));
		GC.SetFont(name, FT);
		GC.SetText(name, "Back");
		GC.SetImageColour(name, new Color(0.7f,0.7f,0.7f,0.9f));
		GC.SetScale(name, 0.5f, 0.5f);
		GC.SetTextOffset(name, new Vector2(0.11f, 0.0f) );
		GC.DoubleCollision(name, true );

		Messenger<TouchInformation>.AddListener("TouchTap", new Callback<TouchInformation>(TouchTap));
		Messenger<TouchInformation>.AddListener("TouchHeld", new Callback<TouchInformation>(TouchHeld));
	}
	
	private void Stop()
	{
		GC.Remove("CreditsList");
		GC.Remove("CreditsListB");
		GC.Exit("crback");

		Destroy(this.gameObject);
	}

	void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener("TouchTap", new Callback<TouchInformation>(TouchTap));
		Messenger<TouchInformation>.RemoveListener("TouchHeld", new Callback<TouchInformation>(TouchHeld));
	}

	void TouchTap( TouchInformation TI )
	{
        if (GC.CheckForTap("crback", (int)TI.Position.x, (int)TI.Position.y ))
        {
			gameObject.SendMessageUpwards( "ChangeScreen", FEControl.Screens.Options );
        }

		// Recorded even when the tap misses Back, so the first held event after a tap measures
		// from the tap point.
		FirstTouch = TI.Position;
	}

	void TouchHeld( TouchInformation TI )
	{
		// The pixel delta is scaled by 1/Screen.height: a vertical move of +96 pixels on a
		// 960-pixel-high screen adds 0.1 to CurrentY, and the clamp then keeps it between 0.30 and
		// 2.5.
		Vector2 Temp = TI.Position - FirstTouch;
		CurrentY += Temp.y * (1f / Screen.height * 1f );

		CurrentY = Mathf.Clamp(CurrentY, Min, Max );
		
		FirstTouch = TI.Position;
	}

	void Update()
	{
        GC.SetPosition("CreditsList",  new Vector3(0f,CurrentY,1f) );
        // The black copy follows 0.005 right and down from the main text, at z 0 rather than 1.
        GC.SetPosition("CreditsListB", new Vector3(0.005f,CurrentY - 0.005f,0f) );
	}
}
