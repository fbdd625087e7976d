// The shared prefabs the Unity editor would have saved: the fonts and the persistent Interface prefab
// (tagged Interface) with its data, audio, music, fonts, Game Center and store components.
using UnityEngine;

/// <summary>
/// Builds and caches the shared assets: four named fonts and the Interface prefab root, tagged
/// Interface, which carries mission data, aircraft data, audio, music, font, Game Center and store
/// components. Clear makes fresh fonts and drops the cached root. Interface calls Clear itself if
/// no fonts exist yet, builds the root once, and returns that same object on later calls until the
/// next Clear. Add, Child and Mesh are the small helpers FrontEnd also uses to hang components and
/// text labels on prefab children.
/// </summary>
public static class Prefabs
{
	public static Font MenuFont, MenuFontX2, SmallFont, SmallFontX2;
	/// <summary>
	/// The cached Interface root; null means the next Interface call builds it afresh.
	/// </summary>
	static GameObject iface;

	/// <summary>Forgets what was built, so the next calls build afresh (after EngineHost.Reset).</summary>
	public static void Clear()
	{
		// Dropping the cached root here means a rebuilt Interface hands its components these new
		// fonts, not the old ones.
		iface = null;
		MenuFont = NewFont("MenuFont");
		MenuFontX2 = NewFont("MenuFontX2");
		SmallFont = NewFont("SmallFont");
		SmallFontX2 = NewFont("SmallFontX2");
	}

	static Font NewFont(string name)
	{
		Font f = new Font();
		f.name = name;
		return f;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	/// <summary>A prefab child object of a prefab.</summary>
	public static GameObject Child(string name, GameObject parent)
	{
		return EngineHost.CreatePrefab(name, parent.transform);
	}

	/// <summary>
	/// A text label child at a local offset. The text defaults to empty, and FrontEnd's Lock label
	/// overrides it with Locked.
	/// </summary>
	public static TextMesh Mesh(string name, GameObject parent, Vector3 pos, string text = "")
	{
		GameObject go = Child(name, parent);
		go.transform.localPosition = pos;
		Add<MeshRenderer>(go);
		TextMesh t = Add<TextMesh>(go);
		t.text = text;
		return t;
	}

	static _LevelData Mission(int n, string name, AircraftData.Vehicle[] aircraft, AircraftData.Vehicle[] unlockAircraft, int[] unlockLevels)
	{
		_LevelData l = new _LevelData();
		l.Number = n;
		l.Name = name;
		// Picture names count from one, so mission 0 gets mission1 and mission 5 gets mission6.
		l.Picture = "mission" + (n + 1);
		// Only mission 0 starts unlocked here.
		l.Unlocked = n == 0;
		l.Aircraft = aircraft;
		l.UnlockAircraft = unlockAircraft;
		l.UnlockLevels = unlockLevels;
		return l;
	}

	static StoreItem Item(string name, string desc, string cost, string id)
	{
		StoreItem s = new StoreItem();
		s.Name = name;
		s.Description = desc;
		s.Cost = cost;
		s.ProductId = id;
		return s;
	}

	/// <summary>The Interface prefab (root GameObject), built once.</summary>
	public static GameObject Interface()
	{
		if (iface != null)
			return iface;
		// Lets Interface run before any Clear; otherwise FontControl would be handed null fonts.
		if (MenuFont == null)
			Clear();
		GameObject go = iface = EngineHost.CreatePrefab("Interface");
		go.tag = "Interface";
		Add<Interface>(go);

		AircraftData.Vehicle Spitfire = AircraftData.Vehicle.Spitfire, Harrier = AircraftData.Vehicle.Harrier,
			F16 = AircraftData.Vehicle.F16, RedBarron = AircraftData.Vehicle.RedBarron, A10 = AircraftData.Vehicle.A10,
			Fokker = AircraftData.Vehicle.Fokker, J52 = AircraftData.Vehicle.Junkers52, Ling = AircraftData.Vehicle.Ling,
			MIG29 = AircraftData.Vehicle.MIG29, Camel = AircraftData.Vehicle.Camel, F111 = AircraftData.Vehicle.F111;
		LevelData levels = Add<LevelData>(go);
		// The last array of each entry lists the mission numbers it unlocks, chaining 0 through 5.
		// Air Race unlocks none.
		levels.MissionData = new _LevelData[] {
			Mission(0, "Flight School", new[] { Spitfire, Harrier, F16 }, new[] { F16 }, new[] { 1 }),
			Mission(1, "Target Practice", new[] { Spitfire, Harrier, F16, RedBarron }, new[] { RedBarron }, new[] { 2 }),
			Mission(2, "Photo Recon", new[] { J52, Ling }, new[] { Ling, A10 }, new[] { 3 }),
			Mission(3, "Tank Hunt", new[] { A10, F16, Spitfire, Harrier }, new[] { Fokker, Camel }, new[] { 4 }),
			Mission(4, "Dogfight", new[] { F16, MIG29, Spitfire, Harrier }, new[] { MIG29 }, new[] { 5 }),
			Mission(5, "Air Race", new[] { RedBarron, Fokker, Camel, Spitfire }, new[] { F111 }, new int[0]),
		};
		// AircraftData fills its roster in Awake.
		Add<AircraftData>(go);

		AudioController audio = Add<AudioController>(go);
		AudioSource[] beeps = new AudioSource[5];
		// Each beep gets its own child object, which keeps the music source below as the root's
		// only AudioSource.
		for (int i = 0; i < 5; i++)
			beeps[i] = Add<AudioSource>(Child("Beep" + (i + 1), go));
		audio.Beep1 = beeps[0]; audio.Beep2 = beeps[1]; audio.Beep3 = beeps[2]; audio.Beep4 = beeps[3]; audio.Beep5 = beeps[4];

		// The music source is the root's only AudioSource, the one iTween.AudioTo fades.
		Music music = Add<Music>(go);
		music.MusicSource = Add<AudioSource>(go);
		GameObject tracks = Child("Tracks", go);
		// Sized by the value of NONE, so each track member before NONE gets a child named after
		// it. For example, if NONE is 3, members 0 to 2 get children.
		music.Tracks = new GameObject[(int)global::Music._MusicTracks.NONE];
		for (int i = 0; i < music.Tracks.Length; i++)
			music.Tracks[i] = Child(((global::Music._MusicTracks)i).ToString(), tracks);

		FontControl fonts = Add<FontControl>(go);
		// Index order pairs each font with its X2 variant: 0 is menu and 1 is small.
		fonts.Fonts = new Font[] { MenuFont, SmallFont };
		fonts.FontsX2 = new Font[] { MenuFontX2, SmallFontX2 };

		// The popup is a separate prefab root, not a child of the Interface. Only the
		// GameCenterInterface field refers to it.
		GameObject popup = EngineHost.CreatePrefab("AchievementPopup");
		AchievementPopup ap = Add<AchievementPopup>(popup);
		ap.tmesh = Mesh("Title", popup, Vector3.zero);
		ap.tmesh2 = Mesh("Description", popup, new Vector3(0f, -0.05f, 0f));
		Add<GameCenterInterface>(go).AchievementPopupPrefab = ap;

		Add<StoreInterface>(go).StoreList = new StoreItem[] {
			Item("Upgrade Pack", "Unlocks the Jet Fighter 2 for every mission.", "$0.99", "upgradepack"),
			Item("Future Fighter", "The fighter of tomorrow, today.", "$1.99", "futurefighter"),
		};
		return go;
	}
}
