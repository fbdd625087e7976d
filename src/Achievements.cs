/*
 * Builds the Game Center achievements screen: a loading label and a Back button through
 * GuiController, then, once achievements load (or at once in the editor), a scrollable column of
 * AchievementsDisplay items under one parent object. Start subscribes to GameCenterManager's
 * loaded and failed events before requesting achievements, and to touch messages that OnDisable
 * removes again. Dragging changes WantX, Update eases CurrentX toward it and moves the list, and
 * Stop slides the list down and destroys the screen.
 */
using UnityEngine;

using System.Collections.Generic;

public class Achievements : MonoBehaviour
{
	public Font MenuFont;
	public Font MenuFontX2;
	public AchievementsDisplay AchievementsDisplayPrefab;
	public AchievementsDisplay[] AList;
	public float CurrentX;
	public float WantX;
	
	private GuiController GC;
	private FEControl FE;
	private GameObject ParentObject;
	
	private float Min;
	private float Max;
	
	private bool IconsActive;
	
    private Vector2 FirstTouch;
	private Interface GCinterface;
	
	// Use this for initialization
	void Start ()
	{
		GameObject g = GameObject.FindWithTag("GuiController");
		GC = (GuiController) g.GetComponent(typeof(GuiController));
	
		g = GameObject.FindWithTag("FEControl");
		FE = (FEControl) g.GetComponent(typeof(FEControl));
		g = GameObject.FindWithTag("Interface");
		GCinterface = (Interface) g.GetComponent(typeof(Interface));
		string n;
		
		Font FF = MenuFont;
		
		if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad ||
			GCinterface.ScreenResolution == Interface._ScreenResolution.iPhone4)
		{
			FF = MenuFontX2;
		}
		
		float y = 0.2f;
	    // The loading label's target height works out to 0.2 - 0.18 = 0.02.
	    y -= 0.18f;
		n = "ALoading";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "BarLeft");   
		GC.SetPosition(n, new Vector3(0,-2,0));
		GC.SetTarget(n,  new Vector3(0,y,0));
		GC.SetImageAnchor(n, TextAnchor.MiddleCenter);
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, Color.white);
		GC.SetFont(n, FF);
		GC.SetText(n, "Contacting Game Center");
		GC.SetImageColour(n, new Color(1.0f, 1.0f, 1.0f, 0.6f));
	    
		GC.SetScale(n, 1.0f, 0.75f);
		y -= 0.18f;
		n = "acback";
		// y is reassigned here, so the Back button targets height -0.4 whatever the earlier
		// subtraction gave.
		y = -0.4f;
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "BarLeft");   
		GC.SetPosition(n, new Vector3(-2,y,0));
		GC.SetTarget(n,  new Vector3(-0.45f,y,0));
		GC.SetImageAnchor(n, TextAnchor.MiddleCenter);
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, new Color(0.95f,0.81f,0.18f,1f));
		GC.SetFont(n, FF);
		GC.SetText(n, "Back");
		GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0.9f));
		GC.SetScale(n, 0.5f, 0.5f);
		GC.SetTextOffset(n, new Vector2(0.06f, 0.0f));
		GC.DoubleCollision(n, true);
		
		
		IconsActive = false;

		

    	// subscribe to the events we want to know about
    	GameCenterManager.loadAchievementsFailed += loadAchievementsFailed;
    	GameCenterManager.achievementsLoaded += achievementsLoaded;


    	// fetch the achievements from the server
    	GameCenterBinding.getAchievements();
		
		// In the editor the list is built straight from GameCenterInterface and the loading label
		// is sent off screen without waiting for achievementsLoaded.
		if (Application.isEditor)
		{
			InitAchievements();
			GC.SetTarget("ALoading",  new Vector3(0,-2,0));
		}
		
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
		Messenger<TouchInformation>.AddListener("TouchHeld", TouchHeld);
		Messenger<TouchInformation>.AddListener("TouchRelease", TouchRelease);
		
	}
	
	void Stop()
	{
		
		GC.Exit("acback");
		GC.Exit("ALoading");

		
		// The list parent exists only after InitAchievements has run.
		if (ParentObject)
		{
			iTween.MoveTo(ParentObject, new Vector3(0,-1f,0), 1);
		}
		Destroy(gameObject);
	}
	
	void OnDisable()
	{
		if (Debug.isDebugBuild) Debug.Log("OnDisable Achieve");
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
		Messenger<TouchInformation>.RemoveListener("TouchHeld", TouchHeld);
		Messenger<TouchInformation>.RemoveListener("TouchRelease", TouchRelease);
		GameCenterManager.loadAchievementsFailed -= loadAchievementsFailed;
    	GameCenterManager.achievementsLoaded -= achievementsLoaded;
	}
	
	private void TouchTap(TouchInformation TI)
	{
		// A tap on the GuiController element named Logo opens Game Center's own achievements view;
		// a tap on acback asks a parent to switch to the GameCenter screen.
		if (GC.CheckForTap("Logo", (int)TI.Position.x, (int)TI.Position.y))
		{
			if (Debug.isDebugBuild) Debug.Log("Achievements");
			GameCenterBinding.showAchievements();
		}
		
		if(GC.CheckForTap("acback", (int)TI.Position.x, (int)TI.Position.y))
		{
			gameObject.SendMessageUpwards("ChangeScreen", FEControl.Screens.GameCenter);
		}
		
		// Recording the tap point gives TouchHeld a base for its first drag delta.
		FirstTouch = TI.Position;
	}
	
	private void TouchHeld(TouchInformation TI)
	{
		Vector2 touchdelta = TI.Position - FirstTouch;
		// Drag is measured in screen widths: on a 480-pixel-wide screen a 48-pixel move adds 0.1
		// to WantX, and the result is then held within Min..Max.
		WantX +=  touchdelta.x * (1.0f / Screen.width);
		

		WantX = Mathf.Clamp(WantX, Min, Max);
		

		// The base moves to the current point so each held event adds only the movement since the
		// previous one.
		FirstTouch = TI.Position;
	}
	
	private void TouchRelease(TouchInformation TI)
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (IconsActive)
		{
			// Closes a share of deltaTime x 5 of the remaining gap each frame; at 60 fps that is
			// about 8 percent.
			CurrentX = Mathf.Lerp(CurrentX, WantX, Time.deltaTime * 5.0f);
			// The list is moved only while it rests at y = 0, so horizontal scrolling does not
			// override a vertical tween in progress.
			if (ParentObject.transform.position.y == 0.0f)
			{
				ParentObject.transform.position = new Vector3(CurrentX, 0, 0);
			}
		}
	}
	
	/// <summary>
	/// One display per achievement GameCenterInterface knows, in a column under ParentObject: the
	/// title with its progress in percent, then the description. ParentObject is a child of this
	/// screen, so it goes when the screen does; a second call rebuilds the list.
	/// </summary>
	private void InitAchievements()
	{
		if (ParentObject)
		{
			Destroy(ParentObject);
		}
		ParentObject = new GameObject("AchievementsList");
		ParentObject.transform.parent = transform;
		ParentObject.transform.position = Vector3.zero;
		
		GameCenterInterface.Achievement[] known = GameCenterInterface.instance.Known;
		AList = new AchievementsDisplay[known.Length];
		float y = 0.8f;
		// Rows start at local height 0.8 and step down 0.13 each; progress 0.456 shows as 46%.
		for (int i = 0; i < known.Length; i++)
		{
			AList[i] = (AchievementsDisplay)Instantiate(AchievementsDisplayPrefab);
			AList[i].transform.parent = ParentObject.transform;
			AList[i].transform.localPosition = new Vector3(0.5f, y, 0);
			AList[i].SetInfo(string.Format("{0} {1:0}%", known[i].Title, known[i].Progress * 100f), known[i].Description);
			y -= 0.13f;
		}
		IconsActive = true;
	}
	
	void achievementsLoaded( List<GameCenterAchievement> achievements )
	{
		if (Debug.isDebugBuild) Debug.Log("achievementsLoaded");
		Console.Out("achievementsLoaded");
		
		foreach(GameCenterAchievement achievement in achievements)
		{
			Console.Out("Update " + achievement.ToString());
		}
		
		// The list is rebuilt from GameCenterInterface.instance.Known; the achievements received
		// here are only logged.
		InitAchievements();
		GC.SetTarget("ALoading",  new Vector3(0,-2,0));
		GC.SetText("ALoading", "OK..");
	}
	
	void loadAchievementsFailed( string error )
	{
		if (Debug.isDebugBuild) Debug.Log("loadAchievementsFailed" + error);
		Console.Out("loadAchievementsFailed: " + error);
		// The loading label stays in place on failure, now reading Failed.., and no list is built.
		GC.SetText("ALoading", "Failed..");
	}
}
