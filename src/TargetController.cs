/*
 * Keeps a static registry of lockable targets and picks a missile lock from them. Each registered
 * transform gets a hidden marker made from TargetPrefab, which TargetVisible shows or hides as
 * target objects report in. Each frame Update finds the shown marker nearest the aim point in
 * screen space and times how long it stays nearest, then hands it to GameController as the missile
 * lock. Awake has to run before any AddTarget call, since it sets the static prefab and the list
 * that entries use.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetController : MonoBehaviour 
{
	public static int NumVisible;
	public Target TargetPrefab;
	/// <summary>
	/// GetID increments before returning, so the first target gets 32769; Awake does not reset it,
	/// so GUIDs keep rising across resets.
	/// </summary>
	public static int CurrentGUID = 32768;
	public static Vector3 PlayerTargetScreenCoords;
	private static List<_TargetData> TargetList;
	private static Target TargetPrefabStatic;
	public int LockingOnGUID;
	public float CurrentLockTime;
	private GameController GameControl;

	[System.Serializable]
	public class _TargetData
	{
		public int ID;
		public Transform TargetTransform;
		public string Name;
		public bool Visible;
		public Target Tar;

		public _TargetData(Transform _transform, string _name, int _id)
		{
			TargetTransform = _transform;
			Name = _name;
			ID = _id;
			Visible = false;
			// Needs TargetPrefabStatic, which Awake sets.
			Tar = (Target)Instantiate(TargetPrefabStatic);
			// The marker stays hidden until TargetVisible shows it.
			Tar.gameObject.active = false;
			Tar.target = _transform;
		}
	}

	public static int AddTarget(Transform _transform, string _name)
	{
		int _id = GetID();
		TargetList.Add(new _TargetData(_transform,_name,_id));
		return _id;
	}

	public static void DeleteTarget(int GUID)
	{
		int _Index = FindGUID(GUID);
		
		GameController gc = GameController.instance;
		
		// A lock held on the deleted target is cleared so GameController does not keep its
		// transform.
		if(gc != null && gc.CurrentMissileLockGUID == GUID)
		{
			gc.CurrentMissileLock = null;
		}

		// On this early return the entry is left in the list.
		if(TargetList[_Index].Tar == null)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("Cant delect coz object is destroyed");
			}
			return;
		}

		if(Debug.isDebugBuild)
		{
			Debug.Log("Deleting " + TargetList[_Index].Name);			
		}

		Destroy(TargetList[_Index].Tar.gameObject);
		if(TargetList[_Index].Visible)
			NumVisible--;
		TargetList.RemoveAt(_Index);

		if(Debug.isDebugBuild)
		{
			Debug.Log("Done");
		}
	}

	/// <summary>
	/// Linear scan that returns the list index of the GUID. If it is absent, it logs in debug
	/// builds, pauses the editor and returns 0, so callers then act on the first entry.
	/// </summary>
	public static int FindGUID(int GUID)
	{
		int _count = 0;
		foreach(_TargetData _Target in TargetList)
		{
			if(_Target.ID == GUID)
			{
				return _count;
			}
			_count++;
		}

		if(Debug.isDebugBuild)
		{
			Debug.Log("*** GUID NOT FOUND! " + GUID);
		}
		Debug.Break();
		return 0;
	}

	static int GetID()
	{
		CurrentGUID++;
		return CurrentGUID;
	}

	void Awake()
	{
		TargetPrefabStatic = TargetPrefab;
		// Awake resets the static list and count, so every target registered before this point is
		// forgotten; the updaters' check slots start again from 0 with them.
		TargetList = new List<_TargetData>(100);
		NumVisible = 0;
		TargetUpdater.FrameNumber = 0;
	}

	// Use this for initialization
	void Start() 
	{
		GameObject _GC = GameObject.FindWithTag("GameController");
		GameControl = (GameController)_GC.GetComponent(typeof(GameController));
	}

	public static void TargetVisible(int GUID, bool _visible)
	{
		int _Index = FindGUID(GUID);

		// While the system is disabled the marker is hidden whatever _visible says.
		if(GameController.instance.DisableTargetSystem)
		{
			TargetList[_Index].Tar.gameObject.active = false;
			if(TargetList[_Index].Visible)
				NumVisible--;
			TargetList[_Index].Visible = false;
			return;
		}
		
		if(_visible)
		{
			TargetList[_Index].Tar.gameObject.active = true;
			NumVisible++;
		}
		else
		{
			TargetList[_Index].Tar.gameObject.active = false;
			NumVisible--;
		}

		TargetList[_Index].Visible = _visible;
	}

	void Update()
	{
		float MinimumDistance = 10000.0f;
		int TargetIndex = -1;
		int Counter = 0;
		int ArrayCounter = 0;

		foreach(_TargetData tar in TargetList)
		{
			if(tar.Visible)
			{
				float Dist = Vector3.Distance(tar.Tar.ScreenPosition, PlayerTargetScreenCoords);

				// The marker must be within 80 screen units scaled by Interface.BiggestRatio, for
				// example 120 when the ratio is 1.5.
				if(Dist < MinimumDistance && Dist < 80.0f * Interface.BiggestRatio)
				{
					// TargetIndex holds the GUID and ArrayCounter holds the list position used to
					// reach the entry.
					TargetIndex = tar.ID;
					ArrayCounter = Counter;
					MinimumDistance = Dist;
				}
			}

			Counter++;
		}

		// GUIDs are positive, so -1 means nothing was close enough.
		if(TargetIndex >= 0)
		{
			if(TargetIndex == LockingOnGUID)
			{
				TargetList[ArrayCounter].Tar.Flash = true;
				CurrentLockTime += Time.deltaTime;

				// The lock is set only after the same GUID stays nearest for over one second.
				// Picking another GUID, or none, restarts the timer.
				if(CurrentLockTime > 1.0f)
				{
					GameControl.CurrentMissileLock = TargetList[ArrayCounter].TargetTransform;
					GameControl.CurrentMissileLockGUID = TargetIndex;
					
				}
			}
			else
			{
				LockingOnGUID = TargetIndex;
				CurrentLockTime = 0.0f;
			}
		}
		else
		{
			// With no target under the aim the timing starts again on the next one.
			CurrentLockTime = 0.0f;
		}
	}
}
