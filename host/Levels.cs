// The level scenes 0_Level1..0_Level6 and the player aircraft prefabs, built in code as the Unity editor would have
// saved them. Ground top is y = 0; the runway runs along +z from the spawn point at the origin.
using UnityEngine;

public static class Levels
{
	/// <summary>Layer of everything the cannon, missiles and camera pod hit (Levels.Mask).</summary>
	public static int TargetLayer;
	public static LayerMask Mask { get { return 1 << TargetLayer; } }
	/// <summary>The lock-on marker prefab TargetController shows over each target in range.</summary>
	public static Target MarkerPrefab;
	static Missile MissilePrefab, SuperMissilePrefab;
	static Boom BoomPrefab;
	static Shard ShardPrefab;

	public static readonly string[] Aircraft = { "Spitfire", "Harrier", "F16", "RedBarron", "A10B", "Fokker", "J52", "LingB", "Mig29B", "CamelB", "F111B", "Fighter" };

	public static void Register()
	{
		TargetLayer = LayerMask.NameToLayer("Targets");
		MissilePrefab = MakeMissile("Missile", 70f, 3f);
		SuperMissilePrefab = MakeMissile("SuperMissile", 100f, 4f);
		MarkerPrefab = Add<Target>(EngineHost.CreatePrefab("TargetMarker"));
		Sprite(MarkerPrefab.gameObject, 32f, 32f);
		GameObject b = EngineHost.CreatePrefab("Boom");
		BoomPrefab = Add<Boom>(b);
		BoomPrefab.sfx = Add<AudioSource>(b);
		BoomPrefab.Emitter = Add<ParticleEmitter>(b);
		GameObject glow = EngineHost.CreatePrefab("Glow", b.transform);
		BoomPrefab.Glow = Add<GlowBoom>(glow);
		Add<MeshRenderer>(glow).enabled = false;
		ShardPrefab = Add<Shard>(EngineHost.CreatePrefab("Shard"));
		ShardPrefab.Emitter = Add<ParticleEmitter>(ShardPrefab.gameObject);
		foreach (string a in Aircraft)
			EngineHost.RegisterPrefab("PlayerAircraft/" + a, MakeAircraft(a));
		for (int i = 1; i <= 6; i++)
		{
			int level = i;
			EngineHost.RegisterScene("0_Level" + level, () => Build(level));
		}
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	/// <summary>A live scene object at a world position (parent null) or a local one.</summary>
	public static GameObject Obj(string name, Vector3 pos, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = pos;
		return go;
	}

	/// <summary>A box collider of the given size centred on the object (a trigger when asked).</summary>
	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider c = Add<BoxCollider>(go);
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>Puts an object on the target layer and makes it lockable: seen by the camera, marked by TargetController.</summary>
	public static TargetUpdater Lockable(GameObject go, float range = 70f)
	{
		go.layer = TargetLayer;
		if (go.GetComponent(typeof(Renderer)) == null)
			Add<MeshRenderer>(go);
		TargetUpdater t = Add<TargetUpdater>(go);
		t.TargetRange = range;
		return t;
	}

	/// <summary>A spinning practice cube (CubeTarget) of the given size that the cannon, missiles and lock-on find.</summary>
	public static CubeTarget Cube(Vector3 pos, float size = 2f, Transform parent = null)
	{
		GameObject go = Obj("Cube", pos, parent);
		go.transform.localScale = new Vector3(size, size, size);
		Box(go, Vector3.one);
		Lockable(go);
		return Add<CubeTarget>(go);
	}

	static Missile MakeMissile(string name, float turn, float thrust)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		Missile m = Add<Missile>(go);
		CharacterController cc = Add<CharacterController>(go);
		cc.radius = 0.1f;
		cc.height = 0.2f;
		Add<MeshRenderer>(go);
		m.TrailRender = Add<TrailRenderer>(go);
		m.MissileSFX = Add<AudioSource>(go);
		m.SmokeEmitter = Add<ParticleEmitter>(EngineHost.CreatePrefab("Smoke", go.transform));
		m.Glow = Add<PackedSprite>(EngineHost.CreatePrefab("Glow", go.transform));
		m.MissileTurnSpeed = turn;
		m.MaxThrust = thrust;
		m.ExplosionLayers = Mask;
		return m;
	}

	static GameObject Part(string name, GameObject root, Vector3 pos)
	{
		GameObject go = EngineHost.CreatePrefab(name, root.transform);
		go.transform.localPosition = pos;
		return go;
	}

	/// <summary>The player aircraft as it sits on the runway waiting for thrust.</summary>
	static Aircraft MakeAircraft(string name)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		go.layer = LayerMask.NameToLayer("Player");
		Aircraft a = Add<Aircraft>(go);
		a.State = global::Aircraft._AirplaneStaes.Landeded;
		CharacterController cc = Add<CharacterController>(go);
		cc.radius = 0.5f;
		cc.height = 1f;
		AudioSource engine = Add<AudioSource>(go);
		engine.loop = true;
		Accel acc = Add<Accel>(go);
		acc.Pitch = acc.Roll = true;
		a.MissilePods = new Transform[] { Part("PodL", go, new Vector3(-0.8f, -0.2f, 0.6f)).transform, Part("PodR", go, new Vector3(0.8f, -0.2f, 0.6f)).transform };
		GameObject smoke = Part("Smoke", go, new Vector3(0, 0, -0.5f));
		a.Smoke = Add<ParticleEmitter>(smoke);
		a.Smoke.emit = false;
		a.CockpitCam = Part("CockpitCam", go, new Vector3(0, 0.4f, 0.2f)).transform;
		a.CockpitLookAt = Part("CockpitLookAt", go, new Vector3(0, 0.4f, 5f)).transform;
		a.FollowCamera = Part("FollowCamera", go, new Vector3(0, 1.2f, -5f)).transform;
		MachineGun gun = Add<MachineGun>(Part("MachineGun", go, new Vector3(0, 0, 0.8f)));
		gun.StartPosition = Part("GunStart", go, new Vector3(0, 0, 0.8f)).transform;
		gun.EndPosition = Part("GunEnd", go, new Vector3(0, 0, 10f)).transform;
		Add<TrailRenderer>(gun.gameObject);
		Add<AudioSource>(gun.gameObject);
		gun.raymask = Mask;
		gun.PlayerAircraft = a;
		gun.TargetSprite = Add<PackedSprite>(Part("Crosshair", go, new Vector3(0, 0, 10f)));
		gun.HitColor = Color.red;
		gun.FireColor = Color.yellow;
		gun.NormalColor = new Color(1, 1, 1, 0.5f);
		return a;
	}

	static GameObject InterfaceObject()
	{
		GameObject iface = GameObject.FindWithTag("Interface");
		if (iface == null)
			iface = (GameObject)Object.Instantiate(Prefabs.Interface());
		return iface;
	}

	static void Build(int level)
	{
		InterfaceObject();
		Font font = Prefabs.MenuFont;

		// The game controller at the origin: missile, explosion and target pools share its space.
		GameObject gcgo = Obj("GameController", Vector3.zero);
		gcgo.tag = "GameController";
		GameController gc = Add<GameController>(gcgo);
		gc.SpawnPoint = Obj("SpawnPoint", new Vector3(0, 0.5f, 0), gcgo.transform).transform;
		Camera missileCam = Add<Camera>(Obj("MissileCamera", Vector3.zero, gcgo.transform));
		missileCam.enabled = false;
		MissileController mc = Add<MissileController>(gcgo);
		mc.NumberOfMissile = 10;
		mc.MissilePrefab = MissilePrefab;
		mc.SuperMissilePrefab = SuperMissilePrefab;
		mc.MissileCamera = missileCam;
		BangController bc = Add<BangController>(gcgo);
		bc.NumberOfBoom = 10;
		bc.BoomPrefab = BoomPrefab;
		bc.NumberOfShard = 30;
		bc.ShardPrefab = ShardPrefab;
		bc.MissilePrefab = MissilePrefab;
		bc.SuperMissilePrefab = SuperMissilePrefab;
		bc.MissileCamera = missileCam;
		Add<TargetController>(gcgo).TargetPrefab = MarkerPrefab;
		gc.MissileControl = mc;
		gc.BangControl = bc;
		gc.OrbitCameraPivot = Obj("OrbitCameraPivot", gc.SpawnPoint.position, gcgo.transform).transform;
		gc.OrbitCamera = Obj("OrbitCamera", new Vector3(0, 2f, -8f), gc.OrbitCameraPivot).transform;
		gc.OrbitCamCollider = Add<CharacterController>(Obj("OrbitCamCollider", gc.OrbitCamera.position, gcgo.transform));
		gc.OrbitCamCollider.radius = 0.3f;
		gc.OrbitCamCollider.height = 0.6f;

		GameObject cam = Obj("Main Camera", new Vector3(0, 1.7f, -5f));
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		Add<AudioListener>(cam);
		CameraController cc = Add<CameraController>(cam);
		cc.damping = cc.headdamping = 5f;

		// The screen: menus, HUD, messages, debriefing and the player's buttons.
		GameObject gui = Obj("GuiController", Vector3.zero);
		gui.tag = "GuiController";
		Add<GuiController>(gui);
		Add<Pause>(Obj("Pause", Vector3.zero)).NormalMenuFont = font;
		Add<HUDData>(Obj("HUD", Vector3.zero));
		GameObject tm = Obj("TutorialMessage", Vector3.zero);
		Add<TextMesh>(tm).font = font;
		Add<MeshRenderer>(tm).enabled = false;
		TutorialMessage tut = Add<TutorialMessage>(tm);
		tut.BackColor = new Color(0, 0, 0, 0.7f);
		MakeDebriefing(font);
		GameObject blackout = Obj("BlackOut", Vector3.zero);
		Sprite(blackout, Screen.width, Screen.height).Hide(true);
		Add<BlackOut>(blackout).BackColor = new Color(0, 0, 0, 0.7f);
		GameObject lockGo = Obj("MissileLock", Vector3.zero);
		Sprite(lockGo, 40f, 40f);
		Add<MissileLock>(lockGo);
		Button("missile", Interface._PlayerButtons.Missile, false, 0.4f, -0.3f);
		Button("cannon", Interface._PlayerButtons.Cannon, true, 0.4f, 0.0f);
		Button("thrust", Interface._PlayerButtons.Thrust, true, -0.4f, -0.3f);
		GUITexture camButton = Picture("camera", new Vector3(0.9f, 0.9f, 0), null, "white");
		camButton.pixelInset = new Rect(-32, -16, 64, 32);
		camButton.gameObject.active = true;
		Add<GUIText>(camButton.gameObject).anchor = TextAnchor.MiddleCenter;
		Add<CameraButton>(camButton.gameObject);

		// The ground and the runway trigger that rearms and repairs the landed aircraft.
		Box(Obj("Ground", new Vector3(0, -5f, 0)), new Vector3(4000f, 10f, 4000f));
		GameObject runway = Obj("Runway", new Vector3(0, 0.75f, 20f));
		Box(runway, new Vector3(12f, 1.5f, 50f), true);
		Add<AudioSource>(runway);
		Add<Runway>(runway);

		if (level <= 2)
		{
			Cube(new Vector3(0, 1f, 55f));
			Cube(new Vector3(6f, 4f, 65f));
			Cube(new Vector3(-6f, 5f, 75f));
			Cube(new Vector3(0, 8f, 95f));
		}
		else
			Missions.Build(level);
	}

	/// <summary>An on-screen player button at a screen fraction from the centre; its mesh bounds are in pixels from the centre.</summary>
	static void Button(string name, Interface._PlayerButtons which, bool hold, float x, float y)
	{
		float size = 64f * Mathf.Max(Screen.width / 480f, Screen.height / 320f);
		GameObject go = Obj(name, new Vector3(x * Screen.width, y * Screen.height, 0));
		go.transform.localScale = new Vector3(size, size, 1f);
		Sprite(go, size, size);
		ButtonCheck b = Add<ButtonCheck>(go);
		b.Button = which;
		b.CanHold = hold;
	}

	static void MakeDebriefing(Font font)
	{
		GameObject go = Obj("Debriefing", new Vector3(0.5f, 0.5f, 0));
		GUIText text = Add<GUIText>(go);
		text.anchor = TextAnchor.MiddleCenter;
		text.alignment = TextAlignment.Center;
		text.font = font;
		Debriefing d = Add<Debriefing>(go);
		d.Stars = new GUITexture[3];
		for (int i = 0; i < 3; i++)
			d.Stars[i] = Picture("Star" + (i + 1), new Vector3(-0.12f + i * 0.12f, -0.25f, 1f), go.transform, "star");
		d.Aircraft = Picture("RewardAircraft", new Vector3(1.5f, -0.3f, 1f), go.transform, null).gameObject;
		d.Level = Picture("RewardLevel", new Vector3(1.5f, -0.4f, 1f), go.transform, null).gameObject;
	}

	static GUITexture Picture(string name, Vector3 pos, Transform parent, string texture)
	{
		GameObject go = Obj(name, pos, parent);
		GUITexture t = Add<GUITexture>(go);
		if (texture != null)
		{
			t.texture = (Texture)Resources.Load(texture);
			t.pixelInset = new Rect(-t.texture.width / 2, -t.texture.height / 2, t.texture.width, t.texture.height);
		}
		else
			t.pixelInset = new Rect(-64, -32, 128, 64);
		go.active = false;
		return t;
	}

	/// <summary>A sprite (PackedSprite with its renderer) that the host's screen listing shows as a GUI element of that pixel size.</summary>
	public static PackedSprite Sprite(GameObject go, float width, float height)
	{
		Add<MeshRenderer>(go);
		PackedSprite s = Add<PackedSprite>(go);
		SpriteView v = Add<SpriteView>(go);
		v.Size = new Vector2(width, height);
		return s;
	}
}

/// <summary>
/// Stands in for the sprite camera's drawing: a sprite sits at its transform's position in pixels from the screen
/// centre; this keeps a GUITexture over it (shown while its renderer is, in the sprite's colour) so the host can list it.
/// </summary>
public class SpriteView : MonoBehaviour
{
	public Vector2 Size;
	GUITexture tex;

	void LateUpdate()
	{
		if (tex == null)
		{
			tex = Levels.Add<GUITexture>(gameObject);
			tex.texture = (Texture)Resources.Load("white");
		}
		SpriteRoot s = (SpriteRoot)GetComponent(typeof(SpriteRoot));
		tex.enabled = renderer.enabled;
		tex.color = s.color;
		Vector3 p = transform.position;
		tex.pixelInset = new Rect(p.x + (Screen.width - Size.x) / 2f - p.x * Screen.width, p.y + (Screen.height - Size.y) / 2f - p.y * Screen.height, Size.x, Size.y);
	}
}

/// <summary>The level's camera button: a tap on it asks the main camera's CameraController to switch mode.</summary>
public class CameraButton : MonoBehaviour
{
	void OnEnable() { Messenger<TouchInformation>.AddListener("TouchTap", TouchTap); }
	void OnDisable() { Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap); }

	void TouchTap(TouchInformation TI)
	{
		if (guiTexture.HitTest(TI.Position) && Camera.main != null)
			Camera.main.SendMessage("SwitchCamera");
	}

	void Update()
	{
		CameraController cc = Camera.main != null ? (CameraController)Camera.main.GetComponent(typeof(CameraController)) : null;
		guiText.text = cc != null ? cc.Mode.ToString() : "";
	}
}
