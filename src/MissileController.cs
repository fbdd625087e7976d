/*
 * Keeps a fixed pool of missiles that is built once in Start, hands the first idle one to each
 * launch request, and each frame points a dedicated camera at the airborne missile with the most
 * Life left. Interface.UpgradePack decides which prefab fills the pool, and only that one array is
 * ever created. Every later method branches on the same flag, so they expect it to keep the value
 * it had at Start. A missile whose State is 0 counts as free, and each missile holds a reference
 * back to this controller through MController.
 */
using UnityEngine;

public class MissileController : MonoBehaviour {
    public int NumberOfMissile;
    public Missile MissilePrefab;
    public Missile SuperMissilePrefab;
    public Camera MissileCamera;
    public GameObject ExplosionPrefab;
    Interface GCinterface;
	
    Missile[] MissileList;
    Missile[] SuperMissileList;

	void Start () {
        if (!Interface.UpgradePack)
        {
            MissileList = new Missile[NumberOfMissile];
            for (int i = 0; i < NumberOfMissile; i++)
            {
                // Each pooled missile is spawned at 10000 on every axis and parented under this
                // object, so the whole pool sits together in the hierarchy until it is launched.
                MissileList[i] = (Missile)Instantiate(MissilePrefab, new Vector3(10000, 10000, 10000), Quaternion.identity);
                MissileList[i].gameObject.transform.parent = gameObject.transform;
                MissileList[i].MController = this;
            }
        }
        else
        {
            SuperMissileList = new Missile[NumberOfMissile];
            for (int i = 0; i < NumberOfMissile; i++)
            {
                SuperMissileList[i] = (Missile)Instantiate(SuperMissilePrefab, new Vector3(10000, 10000, 10000), Quaternion.identity);
                SuperMissileList[i].gameObject.transform.parent = gameObject.transform;
                SuperMissileList[i].MController = this;
            }
        }
	}

    /// <summary>
    /// Scans in array order and returns the index of the first missile with State 0, or -1 when all
    /// NumberOfMissile are busy; for example, states {1,0,0} give 1.
    /// </summary>
    int FindFreeMissile()
    {
        //return first inactive missile
        int stepper = 0;
        foreach(Missile TestMissile in MissileList)
        {
            if (TestMissile.State == 0)
                return stepper;
            stepper++;
        }
        return -1;
    }

    /// <summary>
    /// Does the same scan over the super pool, which exists only when UpgradePack was on at Start.
    /// </summary>
    int FindFreeSuperMissile()
    {
        //return first inactive missile
        int stepper = 0;
        foreach (Missile TestMissile in SuperMissileList)
        {
            if (TestMissile.State == 0)
                return stepper;
            stepper++;
        }
        return -1;
    }

    /// <summary>
    /// Passes Pos, Target and startvel unchanged to a free missile from the active pool, and
    /// returns false without firing when that pool is exhausted.
    /// </summary>
    public bool StartMissile(Transform Pos,Transform Target,Vector3 startvel)
    {
        if (!Interface.UpgradePack)
        {
            //Find free missile
            int freeMissile = FindFreeMissile();
            if (freeMissile < 0)
                return false;

            MissileList[freeMissile].StartMissile(Pos, Target, startvel);
        }
        else
        {
            //Find free missile
            int freeMissile = FindFreeSuperMissile();
            if (freeMissile < 0)
                return false;

            SuperMissileList[freeMissile].StartMissile(Pos, Target, startvel);
        }


        return true;
    }
    /// <summary>
    /// Chooses the missile with the largest positive Life, and the strict comparison keeps the
    /// earlier index on a tie. With Life values {0, 2.5, 1.0}, index 1 is tracked. When no missile
    /// is above zero, the camera is switched off.
    /// </summary>
    void LateUpdate()
    {
        int stepper = 0;
        int missileToTrackIndex = -1;

        float BestTime = 0.0f;
        bool Super = false;

        if (!Interface.UpgradePack)
        {
            foreach (Missile CurrentMissile in MissileList)
            {
                if (CurrentMissile.Life > BestTime && CurrentMissile.Life > 0.0f)
                {
                    BestTime = CurrentMissile.Life;
                    missileToTrackIndex = stepper;
                }
                stepper++;
            }
        }
        else
        {
            stepper = 0;
            foreach (Missile CurrentMissile in SuperMissileList)
            {
                if (CurrentMissile.Life > BestTime && CurrentMissile.Life > 0.0f)
                {
                    // Super is set only when a super missile wins, and this tells the code below
                    // which array the index belongs to.
                    Super = true;
                    BestTime = CurrentMissile.Life;
                    missileToTrackIndex = stepper;
                }
                stepper++;
            }
        }

        //any missile to track
        if (missileToTrackIndex >= 0)
        {
            if (Super)
            {
                MissileCamera.transform.position = SuperMissileList[missileToTrackIndex].MyTransform.position;
                MissileCamera.transform.rotation = SuperMissileList[missileToTrackIndex].MyTransform.rotation;
                MissileCamera.enabled = true;
            }
            else
            {
                MissileCamera.transform.position = MissileList[missileToTrackIndex].MyTransform.position;
                MissileCamera.transform.rotation = MissileList[missileToTrackIndex].MyTransform.rotation;
                MissileCamera.enabled = true;
            }
        }
        else
            MissileCamera.enabled = false;
    }
}
