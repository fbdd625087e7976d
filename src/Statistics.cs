/*
 * Holds lifetime gameplay counters saved in PlayerPrefs, alongside per-level counts. Each property
 * setter adds the change in value to the matching Current field and writes the new total to
 * PlayerPrefs. At some thresholds, it also reports achievement progress through
 * GameCenterInterface. Init loads the totals into the backing fields directly, so loading neither
 * touches the level counts nor saves. LevelReset zeroes only the level counts. Writing a public
 * backing field skips all of this.
 */
using UnityEngine;

[System.Serializable]
public class Statistics
{
    /// <summary>
    /// This is the saved lifetime total; write it through TanksDestroyed so the level count and the
    /// saved value stay in step.
    /// </summary>
    public int _TanksDestroyed;
    public int TanksDestroyed
    {
        get { return _TanksDestroyed; } 
        // Working from the difference handles any new value: raising 40 to 41 adds 1 to the level
        // count, and setting a lower value subtracts.
        set 
        {
            //get previous current and add the difference to set
            _TanksDestroyedCurrent += value - _TanksDestroyed;
            
            _TanksDestroyed = value;
            PlayerPrefs.SetInt("TanksDestroyed", _TanksDestroyed);
            // Progress is sent on every multiple of 10 as the total divided by 100, so 30 tanks
            // sends 0.3. A jump of more than one can pass a multiple without reporting.
            if (_TanksDestroyed % 10 == 0)
            {
                GameCenterInterface.instance.GainAchievement("100tanks.solronia", _TanksDestroyed / 100.0f);
            }
        }
    }
    /// <summary>
    /// Counts tanks destroyed since the last LevelReset.
    /// </summary>
    public int _TanksDestroyedCurrent;

    public int _PlanesDestroyed;
    public int PlanesDestroyed
    {
        get { return _PlanesDestroyed; }
        set
        {
            //get previous current and add the difference to set
            _PlanesDestroyedCurrent += value - _PlanesDestroyed;

            _PlanesDestroyed = value;
            PlayerPrefs.SetInt("PlanesDestroyed", _PlanesDestroyed);
            if (_PlanesDestroyed % 10 == 0)
            {
                GameCenterInterface.instance.GainAchievement("100planes.solronia", _PlanesDestroyed / 100.0f);
            }
        }
    }
    public int _PlanesDestroyedCurrent;

    public int _BuildingsDestroyed;
    public int BuildingsDestroyed
    {
        get { return _BuildingsDestroyed; }
        set
        {
            //get previous current and add the difference to set
            _BuildingsDestroyedCurrent += value - _BuildingsDestroyed;

            _BuildingsDestroyed = value;
            PlayerPrefs.SetInt("BuildingsDestroyed", _BuildingsDestroyed);
            // This counter reports only when the total is exactly 20, and it passes 100 as the
            // progress value.
            if (_BuildingsDestroyed == 20)
            {
                GameCenterInterface.instance.GainAchievement("20buildings.solronia", 100.0f);
            }
        }
    }
    public int _BuildingsDestroyedCurrent;


    public int _MissilesFired;
    public int MissilesFired
    {
        get { return _MissilesFired; }
        set
        {
            //get previous current and add the difference to set
            _MissilesFiredCurrent += value - _MissilesFired;

            _MissilesFired = value;
            PlayerPrefs.SetInt("MissilesFired", _MissilesFired);
            // Two achievements share this counter. Every 10th missile reports the total divided by
            // 100, and every 100th also reports it divided by 10000, so 200 missiles sends 2.0 and
            // 0.02.
            if (_MissilesFired % 10 == 0)
            {
                GameCenterInterface.instance.GainAchievement("100missiles.solronia", _MissilesFired / 100.0f);
            }
            if (_MissilesFired % 100 == 0)
            {
                GameCenterInterface.instance.GainAchievement("10000missiles.solronia", _MissilesFired / 10000.0f);
            }
        }
    }
    public int _MissilesFiredCurrent;

    public int _MissilesHit;
    /// <summary>
    /// This and the counters below save their totals and track level changes but report no
    /// achievement.
    /// </summary>
    public int MissilesHit
    {
        get { return _MissilesHit; }
        set
        {
            //get previous current and add the difference to set
            _MissilesHitCurrent += value - _MissilesHit;

            _MissilesHit = value;
            PlayerPrefs.SetInt("MissilesHit", _MissilesHit);
        }
    }
    public int _MissilesHitCurrent;

    public int _CannonFired;
    public int CannonFired
    {
        get { return _CannonFired; }
        set
        {
            //get previous current and add the difference to set
            _CannonFiredCurrent += value - _CannonFired;

            _CannonFired = value;
            PlayerPrefs.SetInt("CannonFired", _CannonFired);
        }
    }
    public int _CannonFiredCurrent;

    public int _CannonHit;
    public int CannonHit
    {
        get { return _CannonHit; }
        set
        {
            //get previous current and add the difference to set
            _CannonHitCurrent += value - _CannonHit;

            _CannonHit = value;
            PlayerPrefs.SetInt("CannonHit", _CannonHit);
        }
    }
    public int _CannonHitCurrent;


    public int _FuelCollected;
    public int FuelCollected
    {
        get { return _FuelCollected; }
        set
        {
            //get previous current and add the difference to set
            _FuelCollectedCurrent += value - _FuelCollected;

            _FuelCollected = value;
            PlayerPrefs.SetInt("FuelCollected", _FuelCollected);
        }
    }
    public int _FuelCollectedCurrent;

    /// <summary>
    /// A key that has never been saved reads as 0.
    /// </summary>
    public void Init()
    {

        if(Debug.isDebugBuild)
            Debug.Log("Init Stats");

        _TanksDestroyed = PlayerPrefs.GetInt("TanksDestroyed", 0);
        _PlanesDestroyed = PlayerPrefs.GetInt("PlanesDestroyed", 0);
        _BuildingsDestroyed = PlayerPrefs.GetInt("BuildingsDestroyed", 0);
        _MissilesFired = PlayerPrefs.GetInt("MissilesFired", 0);
        _MissilesHit = PlayerPrefs.GetInt("MissilesHit", 0);
        _CannonFired = PlayerPrefs.GetInt("CannonFired", 0);
        _CannonHit = PlayerPrefs.GetInt("CannonHit", 0);
        _FuelCollected = PlayerPrefs.GetInt("FuelCollected", 0);
    }

    /// <summary>
    /// Saved lifetime totals are left untouched, so only per-level figures start over.
    /// </summary>
    public void LevelReset()
    {
        if (Debug.isDebugBuild)
            Debug.Log("Reset Level Stats");

        _TanksDestroyedCurrent = 0;
        _PlanesDestroyedCurrent = 0;
        _BuildingsDestroyedCurrent = 0;
        _MissilesFiredCurrent = 0;
        _MissilesHitCurrent = 0;
        _CannonFiredCurrent = 0;
        _CannonHitCurrent = 0;
        _FuelCollectedCurrent = 0;
    }


}
