/*
 * Shows the mission briefing: a title, the briefing text chosen by Interface.MissionNumber from
 * Briefings, and Back and Continue buttons, with the text and both buttons each paired with a
 * shadow twin whose name ends in B. Two coroutines share TempMessage: MessageDisplay reveals the
 * text one character at a time and Cursor copies it to both text elements with a blinking
 * underscore. Continue stores the level to load and asks a parent for the Loading screen; Back
 * returns to SelectVehicle.
 */
using UnityEngine;
using System.Collections;

public class Briefing : MonoBehaviour
{
	public Font BriefFont;
	public Font MenuFont;
	public Font MenuFontX2;
	
	
	public TextAsset[] Briefings;
	public int Level = 0;
	
	private GuiController GC;
	private Interface GCinterface;
	private string TempMessage;
	private string Message;
	private int Position = 0;
	
	// Use this for initialization
	void Start ()
	{
		GameObject g = GameObject.FindWithTag("GuiController");
		GC = (GuiController) g.GetComponent(typeof(GuiController));
		g = GameObject.FindWithTag("Interface");
		GCinterface = (Interface) g.GetComponent(typeof(Interface));
		Level = Interface.MissionNumber;
		TempMessage = string.Empty;
		// MissionNumber must index Briefings; a number at or past its length throws here.
		Message = Briefings[Level].text;
		string n;
		
		float x = -0.45f;
		float y = -0.49f;
		
		// In this method x holds the vertical coordinate and y the horizontal one, as the Vector3
		// arguments show.
		x = 0.4f;
		y = -0.4f;
		
		n = "Title";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "bar");   
		GC.SetPosition(n, new Vector3(-2,x,1));
		GC.SetTarget(n,  new Vector3(y,x,1));
		GC.SetImageAnchor(n, TextAnchor.UpperLeft);
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.UpperLeft);
		GC.SetTextColour(n, Color.white);
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Briefing");
		GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
		GC.SetScale(n, 0.2f, 0.5f);
		
		x = 0.05f;
		y = -0.4f;
		
		n = "Text";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "bar");   
		GC.SetPosition(n, new Vector3(-2,x,1));
		GC.SetTarget(n,  new Vector3(y,x,1));
		GC.SetImageAnchor(n, TextAnchor.MiddleCenter);
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Left, TextAnchor.MiddleLeft);
		GC.SetTextColour(n, Color.white);
		GC.SetFont(n, FontControl.instance.GetFont(BriefFont));
		// The text starts empty and is filled in by Cursor.
		GC.SetText(n, TempMessage);
		GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
		GC.SetScale(n, 0.2f, 0.5f);
		
		n = "TextB";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, false);
		GC.SetPosition(n, new Vector3(-2,x,0));
		GC.SetTarget(n,  new Vector3(y + 0.005f, x - 0.005f, 0));
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Left, TextAnchor.MiddleLeft);
		GC.SetTextColour(n, new Color(0f, 0f, 0f, 0.8f));
		GC.SetFont(n, FontControl.instance.GetFont(BriefFont));
		GC.SetText(n, TempMessage);
		
		
		x = -0.4f;
		
		n = "Back";
		y = -0.14f;
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "bar");   
		GC.SetPosition(n, new Vector3(y,-2,1));
		GC.SetTarget(n,  new Vector3(y,x,1));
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
		GC.SetPosition(n, new Vector3(y,-2,0));
		GC.SetTarget(n,  new Vector3(y + 0.005f,  x- 0.005f, 0));
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, new Color(0f, 0f, 0f, 0.8f));
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Back");
		
		
		// Continue sits 0.52 to the right of Back, at -0.14 + 0.52 = 0.38.
		y += 0.26f;
		y += 0.26f;
		n = "Fly";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "bar");   
		GC.SetPosition(n, new Vector3(y,-2,1));
		GC.SetTarget(n,  new Vector3(y,x,1));
		GC.SetImageAnchor(n, TextAnchor.MiddleCenter);
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, Color.white);
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Continue");
		GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
		GC.SetScale(n, 0.2f, 0.5f);
		
		n = "FlyB";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, false);
		GC.SetPosition(n, new Vector3(y,-2,0));
		GC.SetTarget(n,  new Vector3(y + 0.005f, x -0.005f, 0));
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, new Color(0f, 0f, 0f, 0.8f));
		GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
		GC.SetText(n, "Continue");
		y += 0.26f;
		
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
		// Both coroutines are started by name, which lets Stop end them with StopCoroutine using
		// the same names.
		StartCoroutine("MessageDisplay");
		StartCoroutine("Cursor");
	}
	
	void Stop()
	{
		StopCoroutine("MessageDisplay");
		StopCoroutine("Cursor");
		GC.Exit("Title");
		GC.Exit("Fly");
		GC.Exit("FlyB");
		GC.Exit("Back");
		GC.Exit("BackB");
		GC.Exit("Text");
		GC.Exit("TextB");
		Destroy(gameObject);
	}
	
	void OnDisable()
	{
		// Removes the one touch subscription made in Start.
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
	}
	
	private void TouchTap(TouchInformation TI)
	{
		if (GC.CheckForTap("Fly", (int)TI.Position.x, (int)TI.Position.y))
		{	
			// Mission 0 stores 0_Level1; the key is written before the screen change is requested.
			PlayerPrefs.SetString("Load", "0_Level" + (Interface.MissionNumber + 1).ToString());
			gameObject.SendMessageUpwards("ChangeScreen", FEControl.Screens.Loading);
		}
		
		if(GC.CheckForTap("Back", (int)TI.Position.x, (int)TI.Position.y))
		{
			gameObject.SendMessageUpwards("ChangeScreen", FEControl.Screens.SelectVehicle);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	IEnumerator MessageDisplay()
	{
		// Message.Remove(Position) keeps the first Position characters, so every 0.0625 s (16
		// characters a second) one more appears; for GO the steps are empty, then G.
		while(Position < Message.Length)
		{
			TempMessage = Message.Remove(Position);
			Position ++;
			yield return new WaitForSeconds(0.0625f);
		}
		
		// The last character is added only here after the loop; an empty message skips the loop
		// and leaves TempMessage empty.
		TempMessage = Message;
	}
	
	IEnumerator Cursor()
	{
		// Runs until Stop; each 0.2 s cycle shows the text without, then with, a trailing
		// underscore on both Text and TextB, so revealed characters reach the screen at most 0.1 s
		// late.
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			GC.SetText("Text", TempMessage);
			GC.SetText("TextB", TempMessage);
			yield return new WaitForSeconds(0.1f);
			GC.SetText("Text", TempMessage + "_");
			GC.SetText("TextB", TempMessage + "_");
		}
	}
}
