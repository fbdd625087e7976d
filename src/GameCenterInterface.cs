using UnityEngine;

/// <summary>
/// The game's side of Game Center, on the Interface object: knows the achievements, keeps their
/// progress (a fraction, 1 is complete), reports it as a percent and shows a banner the first time
/// one completes; reports mission scores to a leaderboard per mission.
/// </summary>
public class GameCenterInterface : MonoBehaviour
{
	/// <summary>
	/// One achievement the game can award.
	/// </summary>
	public class Achievement
	{
		public string Id;
		public string Title;
		public string Description;
		public float Progress;

		public Achievement(string id, string title, string description)
		{
			Id = id;
			Title = title;
			Description = description;
		}
	}

	public static GameCenterInterface instance;
	public AchievementPopup AchievementPopupPrefab;
	public Achievement[] Known;

	void Awake()
	{
		instance = this;
		Known = new Achievement[] {
			new Achievement("100tanks.solronia", "Tank Buster", "Destroy 100 tanks"),
			new Achievement("100planes.solronia", "Air Ace", "Shoot down 100 planes"),
			new Achievement("20buildings.solronia", "Demolition", "Destroy 20 buildings"),
			new Achievement("100missiles.solronia", "Launcher", "Fire 100 missiles"),
			new Achievement("10000missiles.solronia", "Arsenal", "Fire 10000 missiles")
		};
	}

	Achievement Find(string id)
	{
		foreach (Achievement a in Known)
		{
			if (a.Id == id)
				return a;
		}
		return null;
	}

	/// <summary>
	/// Progress is a fraction; 1 or more completes the achievement. Kept progress never goes
	/// down.
	/// </summary>
	public void GainAchievement(string id, float progress)
	{
		Achievement a = Find(id);
		if (a == null)
		{
			Debug.LogWarning("Unknown achievement " + id);
			return;
		}
		bool wasDone = a.Progress >= 1f;
		a.Progress = Mathf.Max(a.Progress, Mathf.Min(progress, 1f));
		GameCenterBinding.reportAchievement(id, a.Progress * 100f);
		if (!wasDone && a.Progress >= 1f && AchievementPopupPrefab != null)
		{
			AchievementPopup popup = (AchievementPopup)Instantiate(AchievementPopupPrefab);
			popup.SetMessage(a.Title, a.Description);
		}
	}

	public void ResetAchievements()
	{
		foreach (Achievement a in Known)
			a.Progress = 0f;
		GameCenterBinding.resetAchievements();
	}

	/// <summary>
	/// Each mission has its own leaderboard, "mission1.solronia" for mission 0.
	/// </summary>
	public void ReportScore(int mission, float score)
	{
		GameCenterBinding.reportScore((long)score, "mission" + (mission + 1) + ".solronia");
	}
}
