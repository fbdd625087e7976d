/*
 * Front-end controller that owns the active menu screen. Awake obtains the Interface, creating it
 * from a prefab when no tagged one exists. Start begins the title music, sizes the backgrounds,
 * adds logo and bottom bar elements, and instantiates the first screen as a child. Screens request
 * a switch with SendMessageUpwards("ChangeScreen"), which reaches this object because each screen
 * is parented to it; ChangeScreen fades the backgrounds, stops the old screen and instantiates the
 * new one.
 */
using UnityEngine;

public class FEControl : MonoBehaviour 
{
	public bool TestMode;

	/// <summary>
	/// Values index ScreenPrefabs, so the prefab array must follow this order: Screens.News is
	/// element 3, Screens.Credits element 19.
	/// </summary>
	public enum Screens 
	{
		MainMenu,
		SelectVehicle,
		Loading,
		News,
		Options,
		Audio,
		GameOptions,
		SelectMission,
		Briefing,
		Campaign,
		CampaignMap,
		Store,
		StoreInfo,
		Stats,
		Multiplayer,
		StartServer,
		JoinServer,
		GameCenter,
		Achievements,
		Credits,
		SelectTrack,
		EditorSelectTrack,
		SelectCar,
		MultiplayerSelectCar,
		MultiplayerSelectTrack,
		Leaderboards
	}

	public GameObject Background_mainmenu;
	public GameObject Background;

	public Interface InterfacePrefab;

	public Font MenuFont;

	public GameObject CurrentScreen;
	public GameObject[] ScreenPrefabs;

	public int StoreViewIndex;

	private GuiController GC;
	private Interface GCinterface;

	void Awake()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log( "FEMASTER AWAKE" );
		}

		GameObject go = GameObject.FindWithTag("Interface");
		
		// Unity object truthiness: false when no object carries the tag.
		if (!go)
		{
			GCinterface = (Interface)Instantiate(InterfacePrefab);
		}
		else
		{
			GCinterface = (Interface)go.GetComponent(typeof(Interface));
		}
	}

	void Start()
	{

		Interface.instance.MusicController.StartMusic( Music._MusicTracks.Title, 20f );


		GameObject go = GameObject.FindWithTag("GuiController");
		GC = (GuiController)go.GetComponent(typeof(GuiController));
		
		ScaleBackGrounds();

		iTween.ColorTo(Background_mainmenu, new Color(0.5f,0.5f,0.5f,1f), 2.0f);

		GC.CreateNew("Logo");
		GC.Activate("Logo", true);
		GC.ImageActive("Logo", true);
		GC.SetImage("Logo", "logo");
		GC.SetPosition("Logo", new Vector3(-2.0f,-0.45f,0f));
		GC.SetTarget("Logo", new Vector3(-0.45f,-0.45f,0f));
		GC.SetScale("Logo", 0.4f, 0.4f);
		GC.SetImageAnchor("Logo", TextAnchor.LowerLeft);
		GC.TextActive("Logo", false);
		
		GC.CreateNew("BottomBar");
		GC.Activate("BottomBar", true);
		GC.ImageActive("BottomBar", true);
		GC.SetImage("BottomBar", "bottombar");
		GC.SetPosition("BottomBar", new Vector3(0f,-2f,10f));
		GC.SetTarget("BottomBar", new Vector3(0f,-0.415f,10f));
		GC.SetScale("BottomBar", 0.5f, 0.52f, false);
		GC.SetImageAnchor("BottomBar", TextAnchor.MiddleCenter);
		GC.TextActive("BottomBar", false);

        if (!TestMode)
        {
			// First launch stores 1 under V1.0 and opens News; later launches find the flag and
			// open MainMenu.
			if (PlayerPrefs.GetInt("V1.0", 0) == 0)
			{
				PlayerPrefs.SetInt("V1.0", 1);
		    	CurrentScreen = (GameObject)Instantiate(ScreenPrefabs[(int)Screens.News], new Vector3(0,0,0), Quaternion.identity);

				iTween.ColorTo(Background_mainmenu, new Color(0f,0f,0f,0f), 0.3f);
				iTween.ColorTo(Background, new Color(0.2f,0.2f,0.2f,1f), 0.3f);
			}
			else
			{
		    	CurrentScreen = (GameObject)Instantiate(ScreenPrefabs[(int)Screens.MainMenu], new Vector3(0,0,0), Quaternion.identity);
			}
	    	// This parenting is what lets a screen's SendMessageUpwards reach ChangeScreen.
	    	CurrentScreen.transform.parent = transform;
        }
        else
        {
				// In TestMode no screen is instantiated; only the backgrounds are faded.
				iTween.ColorTo(Background_mainmenu, new Color(0f,0f,0f,0f), 0.3f);
				iTween.ColorTo(Background, new Color(0.2f,0.2f,0.2f,1f), 0.3f);
        }
	}

	public void ChangeScreen( Screens _newScreen )
	{
		if (_newScreen == Screens.MainMenu)
		{
			iTween.ColorTo(Background_mainmenu, new Color(0.4f,0.4f,0.4f,1f), 0.3f);
			iTween.ColorTo(Background, new Color(0.0f,0.0f,0.0f,0f), 0.3f);
		}
		else
		{
			iTween.ColorTo(Background_mainmenu, new Color(0f,0f,0f,0f), 0.3f);
			iTween.ColorTo(Background, new Color(0.2f,0.2f,0.2f,1f), 0.3f);
		}

		GCinterface.AudioControl.PlayBeep1();

		// SendMessage runs Stop immediately, so the old screen's elements get Exit before the new
		// screen's Start creates names it may reuse, such as Back.
		CurrentScreen.SendMessage("Stop");
    	CurrentScreen = (GameObject)Instantiate(ScreenPrefabs[(int)_newScreen], new Vector3(0,0,0), Quaternion.identity);
    	CurrentScreen.transform.parent = transform;
	}

	private void ScaleBackGrounds()
	{
		// Pixel rectangle covering the whole screen, applied to both background GUITextures.
		Rect Target = new Rect(0f,0f,(float)Screen.width, (float)Screen.height);
		Background_mainmenu.guiTexture.pixelInset = Target;
		Background.guiTexture.pixelInset = Target;
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
	}
}
