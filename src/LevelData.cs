/*
 * Holds per-level records set in the inspector and stores each level's best score, best stars and
 * unlock state in PlayerPrefs, under keys built from the level's Number. Start loads them and
 * keeps the object alive across scene loads.
 */
using UnityEngine;

[System.Serializable]
public class _LevelData
{
    public int Number;
    public string Name;
    public int CurrentScore;
    public int BestScore;
    public int BestStars;
    public int Stars;
    public bool Unlocked;
    public string Picture;
    public AircraftData.Vehicle[] Aircraft;
    public AircraftData.Vehicle[] UnlockAircraft;
    public int[] UnlockLevels;

}

public class LevelData : MonoBehaviour
{
    public _LevelData[] MissionData;



    void Start()
    {
        LoadData();

        DontDestroyOnLoad(this);
    }




    public void SaveData()
    {
        foreach (_LevelData lev in MissionData)
        {
            // For Number 2 the keys are Level2BestScore, Level2BestStars and Level2UnLocked.
            string s = "Level" + lev.Number;
            PlayerPrefs.SetInt(s + "BestScore", lev.BestScore);
            PlayerPrefs.SetInt(s + "BestStars", lev.BestStars);
            PlayerPrefs.SetInt(s + "UnLocked", Interface.BoolToInt(lev.Unlocked));
        }
    }





    void LoadData()
    {
        foreach (_LevelData lev in MissionData)
        {
            string s = "Level" + lev.Number;
            // MissionData is indexed by Number, so each entry's Number must equal its array index.
            MissionData[lev.Number].BestScore = PlayerPrefs.GetInt(s + "BestScore", 0);
            MissionData[lev.Number].BestStars = PlayerPrefs.GetInt(s + "BestStars", 0);
            // Without a saved key, the inspector's Unlocked value is kept.
            if (PlayerPrefs.HasKey(s + "UnLocked"))
                MissionData[lev.Number].Unlocked = Interface.IntToBool(PlayerPrefs.GetInt(s + "UnLocked", 1));
        }
    }
}
