// The front-end scene "FrontEnd", built in code as the Unity editor would have saved it: a camera, the
// GuiController, FEControl with its backgrounds, fonts, the Interface prefab and one prefab per screen
// (inspector fields filled), and the placeholder aircraft models the vehicle select shows.
using System;
using UnityEngine;

public static class FrontEnd
{
	static readonly string[] Models = {
		"AircraftModels/spitfiremodel", "AircraftModels/Harrier/FEHarrier", "AircraftModels/f-16/f16",
		"AircraftModels/red-baron/rdbarren", "AircraftModels/A-10thunderbolt-1/thdbolt1", "AircraftModels/fokker/fokker",
		"AircraftModels/junkers52/junkers52", "AircraftModels/ling-1/ling1", "AircraftModels/mig29-1/mig29-1",
		"AircraftModels/sopwith-camel-1/spcamel1", "AircraftModels/f111-1/f111-1", "AircraftModels/fighter/fighter" };

	static GameObject[] screens;

	public static void Register()
	{
		foreach (string m in Models)
			EngineHost.RegisterPrefab(m, EngineHost.CreatePrefab(m.Substring(m.LastIndexOf('/') + 1)));
		screens = null;
		EngineHost.RegisterScene("FrontEnd", Build);
	}

	static void Build()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		Prefabs.Add<Camera>(cam);

		GameObject gc = new GameObject("GuiController");
		gc.tag = "GuiController";
		Prefabs.Add<GuiController>(gc);

		GameObject fe = new GameObject("FEControl");
		fe.tag = "FEControl";
		FEControl control = Prefabs.Add<FEControl>(fe);
		control.Background_mainmenu = Background("Background_mainmenu");
		control.Background = Background("Background");
		control.MenuFont = Prefabs.MenuFont;
		control.InterfacePrefab = (Interface)Prefabs.Interface().GetComponent(typeof(Interface));
		control.ScreenPrefabs = screens ?? (screens = Screens());
	}

	static GameObject Background(string name)
	{
		GameObject go = new GameObject(name);
		GUITexture t = Prefabs.Add<GUITexture>(go);
		t.texture = (Texture)Resources.Load("white");
		// Unseen until FEControl fades it in.
		t.color = new Color(0f, 0f, 0f, 0f);
		return go;
	}

	/// <summary>A screen prefab carrying its component, the fonts set on every Font field it has.</summary>
	static T MakeScreen<T>(GameObject[] all, FEControl.Screens which) where T : MonoBehaviour
	{
		GameObject go = EngineHost.CreatePrefab(which.ToString());
		T s = Prefabs.Add<T>(go);
		foreach (var f in typeof(T).GetFields())
		{
			if (f.FieldType != typeof(Font))
				continue;
			bool x2 = f.Name.EndsWith("X2"), small = f.Name.StartsWith("Small") || f.Name.StartsWith("WWW") || f.Name.StartsWith("Brief");
			f.SetValue(s, small ? Prefabs.SmallFont : x2 ? Prefabs.MenuFontX2 : Prefabs.MenuFont);
		}
		all[(int)which] = go;
		return s;
	}

	static GameObject[] Screens()
	{
		GameObject[] all = new GameObject[Enum.GetValues(typeof(FEControl.Screens)).Length];
		MakeScreen<MainMenu>(all, FEControl.Screens.MainMenu);
		MakeScreen<Loading>(all, FEControl.Screens.Loading);
		MakeScreen<Options>(all, FEControl.Screens.Options);
		MakeScreen<Audio>(all, FEControl.Screens.Audio);
		MakeScreen<GameOptions>(all, FEControl.Screens.GameOptions);
		MakeScreen<Campaign>(all, FEControl.Screens.Campaign);
		MakeScreen<CampaignMap>(all, FEControl.Screens.CampaignMap);
		MakeScreen<Store>(all, FEControl.Screens.Store);
		MakeScreen<StoreInfo>(all, FEControl.Screens.StoreInfo).NumItems = 2;
		MakeScreen<FEStats>(all, FEControl.Screens.Stats);
		MakeScreen<GameCenter>(all, FEControl.Screens.GameCenter);
		MakeScreen<Credits>(all, FEControl.Screens.Credits);
		MakeScreen<SelectTrack>(all, FEControl.Screens.SelectTrack);

		TextAsset news = (TextAsset)Resources.Load("Text/EN/news", typeof(TextAsset));
		News n = MakeScreen<News>(all, FEControl.Screens.News);
		n.NewsText = n.NewsTextAndroid = news;

		Briefing b = MakeScreen<Briefing>(all, FEControl.Screens.Briefing);
		b.Briefings = new TextAsset[6];
		for (int i = 0; i < 6; i++)
			b.Briefings[i] = (TextAsset)Resources.Load("Text/EN/briefing" + (i + 1), typeof(TextAsset));

		// Mission select: the strip the cards hang on, and the card prefab.
		SelectMission sm = MakeScreen<SelectMission>(all, FEControl.Screens.SelectMission);
		sm.MenuSlider = Prefabs.Child("MenuSlider", sm.gameObject).transform;
		GameObject card = EngineHost.CreatePrefab("SelectMissionIcon");
		SelectMissionIcon icon = sm.MissionIconPrefab = Prefabs.Add<SelectMissionIcon>(card);
		ResolutionAdjust ra = Prefabs.Add<ResolutionAdjust>(card);
		ra.StartOff = true;
		ra.AdjustScale = true;
		GameObject pic = Prefabs.Child("Picture", card);
		icon.Ren = Prefabs.Add<MeshRenderer>(pic);
		icon.icon = icon.sprite = Prefabs.Add<Sprite>(pic);
		icon.Desc = Prefabs.Mesh("Desc", card, new Vector3(0f, 70f, 0f));
		icon.Num = Prefabs.Mesh("Num", card, new Vector3(-60f, 70f, 0f));
		icon.Score = Prefabs.Mesh("Score", card, new Vector3(0f, -70f, 0f));
		// The padlock: a sprite (Hide turns its renderer off) with a label the screen listing shows.
		TextMesh lockLabel = Prefabs.Mesh("Lock", card, new Vector3(0f, 0f, -1f), "Locked");
		icon.Lock = Prefabs.Add<PackedSprite>(lockLabel.gameObject);
		icon.Stars = new PackedSprite[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject star = Prefabs.Child("Star" + i, card);
			star.transform.localPosition = new Vector3(-40f + 40f * i, -50f, 0f);
			Prefabs.Add<MeshRenderer>(star);
			icon.Stars[i] = Prefabs.Add<PackedSprite>(star);
		}

		// Vehicle select: the box with its camera and name label, the handle the models hang on,
		// and the padlock prefab shown in front of a locked model.
		SelectVehicle sv = MakeScreen<SelectVehicle>(all, FEControl.Screens.SelectVehicle);
		GameObject box = Prefabs.Child("Box", sv.gameObject);
		sv.Box = box.transform;
		sv.Handle = Prefabs.Child("Handle", sv.gameObject).transform;
		sv.BoxText = new TextMesh[] { Prefabs.Mesh("BoxText", box, new Vector3(0f, -0.4f, 0.5f)) };
		sv.BoxCamera = Prefabs.Add<Camera>(Prefabs.Child("BoxCamera", box));
		GameObject padlock = EngineHost.CreatePrefab("SelectVehicleLock");
		Prefabs.Add<MeshRenderer>(padlock);
		Prefabs.Add<TextMesh>(padlock).text = "Locked";
		sv.SelectVehicleLock = padlock;

		// Achievements: one display per achievement, a title line and a description line.
		Achievements ach = MakeScreen<Achievements>(all, FEControl.Screens.Achievements);
		GameObject disp = EngineHost.CreatePrefab("AchievementsDisplay");
		AchievementsDisplay ad = ach.AchievementsDisplayPrefab = Prefabs.Add<AchievementsDisplay>(disp);
		ad.MainText = Prefabs.Add<GUIText>(Prefabs.Child("MainText", disp));
		GameObject sub = Prefabs.Child("SubText", disp);
		sub.transform.localPosition = new Vector3(0f, -0.05f, 0f);
		ad.SubText = Prefabs.Add<GUIText>(sub);
		ad.MainText.font = Prefabs.MenuFont;
		ad.SubText.font = Prefabs.SmallFont;
		return all;
	}
}
