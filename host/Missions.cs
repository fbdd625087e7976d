// The per-mission content of levels 3 to 6, built inside the level's scene build after the common content of
// Levels.Build: the level script, its objectives and what they need. The runway starts at the spawn point at the
// origin and runs along +z; everything here sits a short flight ahead of it. Placeholder models are empty objects.
using UnityEngine;

public static class Missions
{
	static T Add<T>(GameObject go) where T : Component { return Levels.Add<T>(go); }
	static GameObject Obj(string name, Vector3 pos, Transform parent = null) { return Levels.Obj(name, pos, parent); }

	public static void Build(int level)
	{
		GameController gc = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
		switch (level)
		{
			case 3: Level3(); break;
			case 4: Level4(); break;
			case 5: Level5(gc); break;
			case 6: Level6(gc); break;
		}
	}

	/// <summary>Photo recon: the camera pod and a grid of flat ground targets, rows of primary and secondary
	/// targets taking turns, 45 to 54 units ahead; each row is filmed from 5 to 15 units above it.</summary>
	static void Level3()
	{
		int priLayer = LayerMask.NameToLayer("PhotoPrimary"), secLayer = LayerMask.NameToLayer("PhotoSecondary");
		GameObject pri = Obj("PrimaryTargets", Vector3.zero), sec = Obj("SecondaryTargets", Vector3.zero);
		for (int row = 0; row < 4; row++)
			for (int col = -2; col <= 2; col++)
			{
				bool primary = row % 2 == 0;
				Vector3 pos = new Vector3(col * 2f, 0, 45f + row * 3f);
				GameObject t = Obj(primary ? "PhotoTarget" : "PhotoTarget2", pos, (primary ? pri : sec).transform);
				t.layer = primary ? priLayer : secLayer;
				Levels.Box(t, new Vector3(2f, 0.2f, 2f));
			}
		GameObject podGo = Obj("CameraPod", Vector3.zero);
		Add<AudioSource>(podGo).loop = true;
		CameraPod pod = Add<CameraPod>(podGo);
		pod.raymask1 = 1 << priLayer;
		pod.raymask2 = 1 << secLayer;
		Level3 l = Add<Level3>(Obj("Level3", Vector3.zero));
		l.PriMissionParents = new GameObject[] { pri };
		l.SecMissionParents = new GameObject[] { sec };
	}

	/// <summary>Ground attack: three tanks as the primary objective, two practice cubes as the secondary.</summary>
	static void Level4()
	{
		GameObject tanks = Obj("Tanks", Vector3.zero);
		Tank(new Vector3(0, 0.5f, 60f), tanks.transform);
		Tank(new Vector3(-3f, 0.5f, 66f), tanks.transform);
		Tank(new Vector3(3f, 0.5f, 72f), tanks.transform);
		Level4 l = Add<Level4>(Obj("Level4", Vector3.zero));
		l.PriMissionParents = new GameObject[] { tanks };
		l.SecMissionParents = new GameObject[] { Cubes(new Vector3(-4f, 3f, 78f), new Vector3(4f, 2.5f, 84f)) };
	}

	static void Tank(Vector3 pos, Transform parent)
	{
		GameObject t = Obj("Tank", pos, parent);
		Levels.Box(t, new Vector3(2f, 1f, 3f));
		Levels.Lockable(t);
		Add<EnemyTank>(t);
	}

	static GameObject Cubes(Vector3 a, Vector3 b)
	{
		GameObject cubes = Obj("Cubes", Vector3.zero);
		Levels.Cube(a, 2f, cubes.transform);
		Levels.Cube(b, 2f, cubes.transform);
		return cubes;
	}

	/// <summary>Dogfight: two fighters, each patrolling its own zone right of the flight line 30 to 70 ahead (15 to 35
	/// and 40 to 60 across), attacking once the player enters it until the player leaves the wide attack zone. Cubes
	/// left of the line are the secondary objective. Two doors stand across the line further on: the near one opens
	/// with the red key the level holds, the far one needs green.</summary>
	static void Level5(GameController gc)
	{
		// The fighters' guns hit only the player's layer (see Levels.MakeAircraft).
		int player = LayerMask.NameToLayer("Player");
		Zone attack = MakeZone("AttackZone", new Vector3(35f, 10f, 50f), new Vector3(120f, 60f, 120f));
		GameObject enemies = Obj("Enemies", Vector3.zero);
		Enemy(new Vector3(25f, 3.5f, 50f), enemies.transform, attack, player);
		Enemy(new Vector3(50f, 5.5f, 50f), enemies.transform, attack, player);
		Level5 l = Add<Level5>(Obj("Level5", Vector3.zero));
		l.PriMissionParents = new GameObject[] { enemies };
		l.SecMissionParents = new GameObject[] { Cubes(new Vector3(-6f, 3f, 45f), new Vector3(-6f, 3f, 85f)) };
		gc.MyKeys = (int)GameController._Keys.Red;
		Door("RedDoor", new Vector3(-2f, 2f, 100f), GameController._Keys.Red);
		Door("GreenDoor", new Vector3(-2f, 2f, 130f), GameController._Keys.Green);
	}

	static Zone MakeZone(string name, Vector3 pos, Vector3 size)
	{
		Zone z = Add<Zone>(Obj(name, pos));
		z.ZoneSize = size;
		return z;
	}

	/// <summary>A door 4 wide and 4 high hinged at its left edge, swinging 90 degrees about the hinge; marked for a
	/// missile lock within 40 units.</summary>
	static void Door(string name, Vector3 hinge, GameController._Keys key)
	{
		GameObject go = Obj(name, hinge);
		Levels.Box(go, new Vector3(4f, 4f, 1f)).center = new Vector3(2f, 0, 0);
		Levels.Lockable(go, 40f);
		DoorLock d = Add<DoorLock>(go);
		d.DoorState = DoorLock._DoorStates.Closed;
		d.DoorClosedY = 0;
		d.DoorOpenY = 90f;
		d.UnlockKeys = new GameController._Keys[] { key };
		Add<SwitchTarget>(go);
	}

	/// <summary>A computer-flown plane: character controller, flight model and pilot, lockable by the player.</summary>
	static AircraftAiPilot Plane(string name, Vector3 pos, Transform parent)
	{
		GameObject go = Obj(name, pos, parent);
		CharacterController cc = Add<CharacterController>(go);
		cc.radius = 0.5f;
		cc.height = 1f;
		Levels.Lockable(go);
		AircraftAI ai = Add<AircraftAI>(go);
		ai.Smoke = Add<ParticleEmitter>(Obj("Smoke", new Vector3(0, 0, -0.5f), go.transform));
		ai.Smoke.emit = false;
		return Add<AircraftAiPilot>(go);
	}

	/// <summary>A fighter starting at the east edge of its own patrol zone (20 by 40, centred there), with its gun (a
	/// tracer swept between two points ahead) and its health bar.</summary>
	static void Enemy(Vector3 zone, Transform parent, Zone attack, int playerLayer)
	{
		AircraftAiPilot p = Plane("Enemy", zone + new Vector3(10f, 0, 0), parent);
		p.PatrolZone = MakeZone("PatrolZone", zone, new Vector3(20f, 30f, 40f));
		p.AttackZone = attack;
		p.Mission = AircraftAiPilot.aimission.Intercept;
		p.State = AircraftAiPilot.states.Patrol;
		((AircraftAI)p.GetComponent(typeof(AircraftAI))).Thrust = 0.7f;
		Transform t = p.transform;
		GameObject g = Obj("Gun", new Vector3(0, 0, 0.8f), t);
		Add<TrailRenderer>(g);
		Add<AudioSource>(g);
		EnemyAircraftMachineGun gun = Add<EnemyAircraftMachineGun>(g);
		gun.StartPosition = Obj("GunStart", new Vector3(0, 0, 0.8f), t).transform;
		gun.EndPosition = Obj("GunEnd", new Vector3(0, 0, 10f), t).transform;
		gun.Aircraft = p;
		gun.raymask = 1 << playerLayer;
		gun.ShellPower = 0.01f;
		GameObject bar = Obj("HealthBar", new Vector3(0, 1f, 0), t);
		PlaneHealthBar hb = Add<PlaneHealthBar>(bar);
		hb.plane = (AircraftAI)p.GetComponent(typeof(AircraftAI));
		hb.BarBack = Add<PackedSprite>(Obj("BarBack", Vector3.zero, bar.transform));
		hb.BarCentre = Add<PackedSprite>(Obj("BarCentre", Vector3.zero, bar.transform));
	}

	/// <summary>Air race: four checkpoint pylons (8 wide, 20 high) round a circle of radius 11.5 left of the flight line,
	/// entered at its east point 43 units ahead and flown anticlockwise, as a steady left turn at full thrust does; two
	/// racers held above the runway until "Go" fly through the pylons' centres, 6 up, above the player's height.</summary>
	static void Level6(GameController gc)
	{
		gc.AirRaceMode = true;
		Vector3 centre = new Vector3(-11.5f, 6f, 43f);
		const float r = 11.5f;
		Vector3[] at = { new Vector3(r, 0, 0), new Vector3(0, 0, r), new Vector3(-r, 0, 0), new Vector3(0, 0, -r) };
		Transform[] cps = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject cp = Obj("Checkpoint" + i, centre + at[i]);
			Levels.Box(cp, new Vector3(8f, 20f, 8f), true);
			Add<Checkpoint>(cp).CheckpointNumber = i;
			cps[i] = cp.transform;
		}
		GameObject[] racers = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			AircraftAiPilot p = Plane("Racer" + (i + 1), new Vector3(i == 0 ? -3f : 3f, 6f, 28f), null);
			p.Hold = true;
			p.State = AircraftAiPilot.states.Race;
			p.UseDefinedWaypoints = true;
			p.UserWaypoints = cps;
			((AircraftAI)p.GetComponent(typeof(AircraftAI))).FlightMode = AircraftAI._aiFlightModes.Hold;
			racers[i] = p.gameObject;
		}
		Level6 l = Add<Level6>(Obj("Level6", Vector3.zero));
		l.Racers = racers;
		l.PriMissionParents = new GameObject[0];
		l.SecMissionParents = new GameObject[0];
	}
}
