/*
 * Shows the audio options screen: Music and Master Volume bars and a Back button, each built
 * through GuiController with a text-only twin whose name adds B, drawn in translucent black and
 * offset slightly as a shadow. Taps step a volume by 10 percent, wrapping to zero after 100, and
 * SetMusic or SetEffects rewrites both labels, stores the value in PlayerPrefs and applies it.
 * Back asks a parent to show the Options screen; Stop exits all six elements and destroys the
 * screen.
 */
using UnityEngine;

public class Audio : MonoBehaviour
{
	public Font MenuFont;
	public Font MenuFontX2;
	private GuiController GC;
	private Interface GCinterface;
	
	// Use this for initialization
	void Start ()
	{
		GameObject g = GameObject.FindWithTag("GuiController");
		GC = (GuiController) g.GetComponent(typeof(GuiController));
		g = GameObject.FindWithTag("Interface");
		GCinterface = (Interface) g.GetComponent(typeof(Interface));
		string n;
		
		Font FF = MenuFont;
		
		if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad ||
			GCinterface.ScreenResolution == Interface._ScreenResolution.iPhone4)
		{
			FF = MenuFontX2;
		}
		
		
		float x = 0f;
		float y = 0.1f;
		n = "Music";
	    
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "bar");   
		GC.SetPosition(n, new Vector3(x,-2,1));
		GC.SetTarget(n,  new Vector3(x,y,1));
		GC.SetImageAnchor(n, TextAnchor.MiddleCenter);
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, Color.white);
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Game Options");
		GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
		GC.SetScale(n, 0.2f, 0.5f);
		SetMusic(n);
		
		n = "MusicB";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, false);
		GC.SetPosition(n, new Vector3(x,-2,0));
		// The twin sits 0.005 right of and 0.005 below its bar at z 0 with no image, giving the
		// label a dark shadow.
		GC.SetTarget(n,  new Vector3(x + 0.005f, y - 0.005f, 0));
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, new Color(0f, 0f, 0f, 0.8f));
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Game Options");
		SetMusic(n);
		
		y -= 0.17f;
		
		n = "Effects";
	    
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "bar");   
		GC.SetPosition(n, new Vector3(x,-2,1));
		GC.SetTarget(n,  new Vector3(x,y,1));
		GC.SetImageAnchor(n, TextAnchor.MiddleCenter);
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, Color.white);
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Game Options");
		GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
		GC.SetScale(n, 0.2f, 0.5f);
		SetEffects(n);
		 
		n = "EffectsB";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, false);
		GC.SetPosition(n, new Vector3(x,-2,0));
		GC.SetTarget(n,  new Vector3(x + 0.005f, y - 0.005f, 0));
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, new Color(0f, 0f, 0f, 0.8f));
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Game Options");
		SetEffects(n);
		
		y -= 0.17f;
		
		
		// The Back row's position is set outright, so the earlier step of y has no effect on it.
		y = -0.4f;
		x = 0.0f;
		
		n = "Back";
	    
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "bar");   
		GC.SetPosition(n, new Vector3(x,-2,1));
		GC.SetTarget(n,  new Vector3(x,y,1));
		GC.SetImageAnchor(n, TextAnchor.MiddleCenter);
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, Color.white);
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Back");
		GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
		GC.SetScale(n, 0.2f, 0.5f);
			
		n = "BackB";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, false);
		GC.SetPosition(n, new Vector3(x,-2,0));
		GC.SetTarget(n,  new Vector3(x + 0.005f, y - 0.005f, 0));
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, new Color(0f, 0f, 0f, 0.8f));
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Back");
		
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
	}
	
	void Stop()
	{
		GC.Exit("Music");
		GC.Exit("Effects");
		GC.Exit("Back");
		GC.Exit("MusicB");
		GC.Exit("EffectsB");
		GC.Exit("BackB");
		Destroy(gameObject);
	}
	
	void OnDisable()
	{
		// Only TouchTap was subscribed in Start, so only it is removed.
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
	}
	
	private void TouchTap(TouchInformation TI)
	{
		if(GC.CheckForTap("Back", (int)TI.Position.x, (int)TI.Position.y))
		{
			gameObject.SendMessageUpwards("ChangeScreen", FEControl.Screens.Options);
		}
			if(GC.CheckForTap("Music", (int)TI.Position.x, (int)TI.Position.y))
			{
				// Each tap adds 0.1; the 1.05 limit leaves room for float error, so ten taps from
				// 0 land near 1.0 (100%) and the eleventh, near 1.1, wraps to 0.
				GCinterface.MusicVolume += 0.1f;
			
				if (GCinterface.MusicVolume > 1.05f) GCinterface.MusicVolume = 0f;
				SetMusic("Music");
			}
		
			if(GC.CheckForTap("Effects", (int)TI.Position.x, (int)TI.Position.y))
			{
				// The same cycle drives MasterVolume, and a beep plays on each step.
				GCinterface.MasterVolume += 0.1f;
				
				if (GCinterface.MasterVolume > 1.05f) GCinterface.MasterVolume = 0f;
				GCinterface.AudioControl.PlayBeep5();
				
				SetEffects("Effects");
			}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Maps Difficulty 0, 1 and 2 to Easy, Medium and Hard on the Diff element; other values leave
	/// the text as it was but are still saved under Difficulty.
	/// </summary>
	private void SetDiff()
	{
		switch(GCinterface.Difficulty)
		{
			case 0:
			GC.SetText("Diff", "Difficulty : Easy");
			break;
		
			case 1:
			GC.SetText("Diff", "Difficulty : Medium");
			break;
		
			case 2:
			GC.SetText("Diff", "Difficulty : Hard");
			break;
		}
		PlayerPrefs.SetInt("Difficulty", GCinterface.Difficulty);
	}
	
	private void SetMusic(string n)
	{
		// Volume 0.7 becomes Music 70%, since {0:0} rounds to a whole number; the bar and its B
		// twin get the same text.
		float vol = GCinterface.MusicVolume * 100f;
		GC.SetText(n, string.Format("Music {0:0}% ", vol));
		GC.SetText(n + "B", string.Format("Music {0:0}% ", vol));
		// The value is stored under the Music key, then the music controller's SetMusicVolume is
		// called.
		PlayerPrefs.SetFloat("Music", GCinterface.MusicVolume);
		Interface.instance.MusicController.SetMusicVolume();
	}
	
	private void SetEffects(string n)
	{
		float vol = GCinterface.MasterVolume * 100f;
		// Master Volume is shown the same way, saved under Master and applied globally through
		// AudioListener.volume, read from Interface.instance.
		GC.SetText(n, string.Format("Master Volume {0:0}% ", vol));
		GC.SetText(n + "B", string.Format("Master Volume {0:0}% ", vol));
		PlayerPrefs.SetFloat("Master", GCinterface.MasterVolume);
		AudioListener.volume = Interface.instance.MasterVolume;
	}
}
