/*
 * Holds the table of selectable aircraft: display name, resource paths for the menu model and game
 * prefab, menu scale, picture name and lock flags. AircraftData fills the table in Awake, indexed
 * by the Vehicle enum. It then overlays saved lock states from PlayerPrefs and keeps the object
 * across scene loads, and SaveData writes the lock states back.
 */
using UnityEngine;

[System.Serializable]
public class _VehicleData
{
	public _VehicleData(string _name, string _model, float _scale, bool _locked, bool _hidden, string _picture, string prefab)
	{
		Name 			= _name;
		ModelString 	= _model;
		FrontendScale 	= _scale;
		Locked 			= _locked;
		HiddenIfLocked 	= _hidden;
		picturename 	= _picture;
		GamePrefabString = prefab;
	}
	
	public GameObject Model
	{
		get 
		{
			// Each read loads the resource again by path; the setter ignores the assigned object
			// and only replaces the path.
			return (GameObject)Resources.Load(ModelString, typeof(GameObject));
		}
		set
		{
			ModelString  = "Error";
		}
	}
	
	public Aircraft GamePrefab
	{
		get
		{
			return (Aircraft)Resources.Load(GamePrefabString, typeof(Aircraft));
		}
		set
		{
			GamePrefabString = "Error";
		}
	}	
	
	public string		Name;
	public string		ModelString;
	public float 		FrontendScale = 1.0f;
	public bool			Locked;
	public bool			HiddenIfLocked;
	public string		picturename  = "a10";
	public string		GamePrefabString;
}
//----------------------------------------------------------------

public class AircraftData : MonoBehaviour
{
	public enum Vehicle {
		Spitfire,
		Harrier,
		F16,
		RedBarron,
		A10,
		Fokker,
		Junkers52,
		Ling,
		MIG29,
		Camel,
		F111,
		Spaceship,
		Num
	};

	
	public _VehicleData[] VehicleData;
	
	void Awake()
	{
		// Num sizes the array, and the entries below must stay in enum order because InitModel
		// indexes by the enum value.
		VehicleData = new _VehicleData[(int)Vehicle.Num];
	
		int i=0;
		VehicleData[i++] = new _VehicleData("Mk24 Spitfire", "AircraftModels/spitfiremodel", 1.0f, false, false, "f16","PlayerAircraft/Spitfire");
		VehicleData[i++] = new _VehicleData("Jump Jet", "AircraftModels/Harrier/FEHarrier", 1.0f, false, false, "harrier","PlayerAircraft/Harrier");
		VehicleData[i++] = new _VehicleData("Jet Fighter", "AircraftModels/f-16/f16", 1.0f, true, false, "f16", "PlayerAircraft/F16");
		VehicleData[i++] = new _VehicleData("Red Barron", "AircraftModels/red-baron/rdbarren", 0.7f, true, false, "redbarron","PlayerAircraft/RedBarron");
		VehicleData[i++] = new _VehicleData("Tank Killer", "AircraftModels/A-10thunderbolt-1/thdbolt1", 1.0f, true, false, "a10b","PlayerAircraft/A10B");
		VehicleData[i++] = new _VehicleData("Fokker", "AircraftModels/fokker/fokker", 0.7f, true, false, "fokker","PlayerAircraft/Fokker");
		VehicleData[i++] = new _VehicleData("J52 Recon", "AircraftModels/junkers52/junkers52", 1.0f, false, false, "j52","PlayerAircraft/J52");
		VehicleData[i++] = new _VehicleData("Ling", "AircraftModels/ling-1/ling1", 1.0f, true, false, "lingb","PlayerAircraft/LingB");
		VehicleData[i++] = new _VehicleData("Red Dawn", "AircraftModels/mig29-1/mig29-1", 0.9f, true, false, "mig29b","PlayerAircraft/Mig29B");
		VehicleData[i++] = new _VehicleData("Camel", "AircraftModels/sopwith-camel-1/spcamel1", 0.7f, true, false, "camel2","PlayerAircraft/CamelB");
		VehicleData[i++] = new _VehicleData("Jet Fighter 2", "AircraftModels/f111-1/f111-1", 1.0f, true, false, "f111b","PlayerAircraft/F111B");
		VehicleData[i++] = new _VehicleData("Future FIghter", "AircraftModels/fighter/fighter", 0.8f, true, false, "fighter","PlayerAircraft/Fighter");
		
		// Loading runs after the defaults, so a saved lock state overrides the hard-coded Locked
		// flag.
		LoadData();
		
		DontDestroyOnLoad(this);
	}
	//----------------------------------------------------------------

	void	Update()
	{
	}
	
	public GameObject InitModel(Vehicle _vehicle)
	{
		return (GameObject)Instantiate(VehicleData[(int)_vehicle].Model);
	}
	
	public void SaveData()
	{
		int i = 0;
		
		foreach(_VehicleData obj in VehicleData)
		{
			// Keys are built from the display Name, so renaming an aircraft orphans its saved lock
			// state.
			string plane 		= "Aircraft"+obj.Name;
			PlayerPrefs.SetInt(plane+"Locked", Interface.BoolToInt(obj.Locked));
			i++;
		}
	}
	
	void LoadData()
	{
		int i = 0;
		
		foreach(_VehicleData obj in VehicleData)
		{
			string plane 		= "Aircraft"+obj.Name;
			if (PlayerPrefs.HasKey(plane+"Locked"))
				VehicleData[i].Locked = Interface.IntToBool(PlayerPrefs.GetInt(plane+"Locked", 1));
			i++;
		}
	}
}
