using UnityEngine;

/// <summary>
/// One per level scene, tagged GameController. Spawns the chosen player aircraft at SpawnPoint and
/// holds what the level's scripts share: the missile and explosion pools, the missile lock, the
/// orbit camera rig, the keys held and the score. LoadFrontEnd and Restart are acted on next Update.
/// </summary>
public class GameController : MonoBehaviour
{
	public static GameController instance;

	/// <summary>
	/// Each key is its own bit, so MyKeys can hold any set of them.
	/// </summary>
	public enum _Keys { Red = 1, Green = 2, Blue = 4, Yellow = 8 }

	[System.Serializable]
	public class _Score
	{
		public int MyScore;

		public void AddScore(int score)
		{
			MyScore += score;
		}
	}

	public Transform SpawnPoint;
	public Aircraft PlayerAircraft;
	public MissileController MissileControl;
	public BangController BangControl;
	public _Score ScoreInterface = new _Score();

	public Transform CurrentMissileLock;
	public int CurrentMissileLockGUID = -1;
	public bool AirRaceMode;
	public bool DisableTargetSystem;

	public CharacterController OrbitCamCollider;
	public Transform OrbitCamera;
	public Transform OrbitCameraPivot;

	public int MyKeys;

	public bool LoadFrontEnd;
	public bool Restart;

	void Awake()
	{
		instance = this;

		Aircraft prefab = Interface.instance.Aircraft.VehicleData[Interface.AircraftNumberIndex].GamePrefab;
		PlayerAircraft = (Aircraft)Instantiate(prefab, SpawnPoint.position, SpawnPoint.rotation);
	}

	void Start()
	{
		Interface.instance.Stats.LevelReset();
	}

	void Update()
	{
		// Pause and Debriefing only set the flags; the level is left here, once.
		if (LoadFrontEnd)
		{
			LoadFrontEnd = false;
			Application.LoadLevel("FrontEnd");
		}
		else if (Restart)
		{
			Restart = false;
			Application.LoadLevel(Application.loadedLevelName);
		}
	}

	public string GetResourceText(string key)
	{
		TextAsset text = (TextAsset)Resources.Load("Text/EN/" + key, typeof(TextAsset));
		return text.text;
	}
}
