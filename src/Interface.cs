using UnityEngine;

/// <summary>
/// Persistent hub tagged "Interface": holds the saved settings, the screen class, the player's
/// control state and the data components beside it, and turns the touches into broadcasts.
/// </summary>
public class Interface : MonoBehaviour
{
	public enum _ScreenResolution { iPhone, iPhone4, iPad }
	/// <summary>
	/// Values index PlayerButtons and PlayerButtonsActive.
	/// </summary>
	public enum _PlayerButtons { Missile, Cannon, Thrust }
	/// <summary>
	/// Values of Mode: arcade is "Flight Mode : Beginner", expert "Flight Mode : Expert".
	/// </summary>
	public enum _PlayerMode { arcade = 0, expert = 1 }

	public static Interface instance;

	public static int Stars;
	public static int MissionNumber;
	public static int AircraftNumberIndex;
	public static bool CampaignMode;
	public static int ControlMode;
	public static int Mode;
	public static Vector3 Calibration = new Vector3(0, 0, -1);
	public static bool UpgradePack;
	public static float XRatio = 1f;
	public static float BiggestRatio = 1f;
	/// <summary>
	/// Percentages, as the options screen shows and saves them.
	/// </summary>
	public static int Deadzone = 40;
	public static int ExpoVal;

	public _ScreenResolution ScreenResolution;
	public LevelData Levels;
	public AircraftData Aircraft;
	public Statistics Stats = new Statistics();
	public AudioController AudioControl;
	public Music MusicController;
	public StoreInterface StoreInterface;

	public int Difficulty;
	public float MusicVolume;
	public float MasterVolume = 1f;

	public bool[] PlayerButtons = new bool[3];
	/// <summary>
	/// A button shows while its count is above zero; each enable adds one and each disable takes
	/// one, so the count may go below zero.
	/// </summary>
	public int[] PlayerButtonsActive = new int[3];
	public float PlayerPitch;
	public float PlayerRoll;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this);

		Levels = (LevelData)GetComponent(typeof(LevelData));
		Aircraft = (AircraftData)GetComponent(typeof(AircraftData));
		AudioControl = (AudioController)GetComponent(typeof(AudioController));
		MusicController = (Music)GetComponent(typeof(Music));
		StoreInterface = (StoreInterface)GetComponent(typeof(StoreInterface));

		// Layouts are authored for 480x320; the long side picks the screen class.
		int longSide = Mathf.Max(Screen.width, Screen.height);
		if (longSide >= 1024)
			ScreenResolution = _ScreenResolution.iPad;
		else if (longSide >= 960)
			ScreenResolution = _ScreenResolution.iPhone4;
		else
			ScreenResolution = _ScreenResolution.iPhone;
		XRatio = Screen.width / 480f;
		BiggestRatio = Mathf.Max(XRatio, Screen.height / 320f);

		// Restored with the keys, types and scales the option screens save them with.
		Mode = PlayerPrefs.GetInt("Mode", (int)_PlayerMode.arcade);
		ControlMode = PlayerPrefs.GetInt("GMControl", 0);
		Calibration = new Vector3(PlayerPrefs.GetFloat("ControllerCalibrationX", 0f),
			PlayerPrefs.GetFloat("ControllerCalibrationY", 0f),
			PlayerPrefs.GetFloat("ControllerCalibrationZ", -1f));
		MusicVolume = PlayerPrefs.GetFloat("Music", 0f);
		MasterVolume = PlayerPrefs.GetFloat("Master", 1f);
		AudioListener.volume = MasterVolume;
		Difficulty = PlayerPrefs.GetInt("Difficulty", 0);
		UpgradePack = IntToBool(PlayerPrefs.GetInt("UpgradePack", 0));
		Deadzone = PlayerPrefs.GetInt("GMDead", 40);
		ExpoVal = PlayerPrefs.GetInt("GMExpo", 0);

		Stats.Init();
	}

	void OnLevelWasLoaded(int level)
	{
		// The counts and inputs belong to the level that set them; a new scene starts clear.
		for (int i = 0; i < 3; i++)
		{
			PlayerButtons[i] = false;
			PlayerButtonsActive[i] = 0;
		}
		PlayerPitch = 0f;
		PlayerRoll = 0f;
	}

	void Update()
	{
		// TouchReset goes first so listeners can clear last frame's state before this frame's
		// touches arrive.
		Messenger.Broadcast("TouchReset");
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			TouchInformation TI = new TouchInformation();
			TI.Position = t.position;
			TI.TouchNumber = t.fingerId;
			if (t.phase == TouchPhase.Began)
				Messenger<TouchInformation>.Broadcast("TouchTap", TI);
			else if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
				Messenger<TouchInformation>.Broadcast("TouchHeld", TI);
			else
				Messenger<TouchInformation>.Broadcast("TouchRelease", TI);
		}
	}

	public void EnablePlayerButtons(_PlayerButtons button, bool enable)
	{
		PlayerButtonsActive[(int)button] += enable ? 1 : -1;
	}

	public void StartSpinner()
	{
		Handheld.StartActivityIndicator();
	}

	public void StopSpinner()
	{
		Handheld.StopActivityIndicator();
	}

	public static int BoolToInt(bool b)
	{
		return b ? 1 : 0;
	}

	public static bool IntToBool(int i)
	{
		return i != 0;
	}
}
