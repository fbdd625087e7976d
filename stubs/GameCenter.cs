// Plain stand-in for the Game Center plug-in: a sign-in service that keeps reported achievements in memory; shown views are log lines.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}

/// <summary>One achievement's progress as the service holds it.</summary>
public class GameCenterAchievement
{
	public string identifier;
	public float percentComplete;
	public bool completed;

	public override string ToString()
	{
		return string.Format("[GameCenterAchievement] identifier: {0}, percentComplete: {1}, completed: {2}", identifier, percentComplete, completed);
	}
}

/// <summary>The service's answers.</summary>
public static class GameCenterManager
{
#pragma warning disable 0067 // the in-memory service never fails to load
	public static event Action<string> loadAchievementsFailed;
#pragma warning restore 0067
	public static event Action<List<GameCenterAchievement>> achievementsLoaded;

	internal static void OnAchievementsLoaded(List<GameCenterAchievement> list)
	{
		if (achievementsLoaded != null) achievementsLoaded(list);
	}
}

/// <summary>Calls to the service. Progress is kept per identifier for the life of the process.</summary>
public static class GameCenterBinding
{
	static readonly Dictionary<string, float> progress = new Dictionary<string, float>();

	public static void showAchievements()
	{
		Debug.Log("GameCenter: show achievements");
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Debug.Log("GameCenter: show leaderboard (" + timeScope + ")");
	}

	/// <summary>Keeps the highest percent (0..100) reported for the achievement.</summary>
	public static void reportAchievement(string identifier, float percentComplete)
	{
		float old;
		if (!progress.TryGetValue(identifier, out old) || percentComplete > old) progress[identifier] = percentComplete;
	}

	public static void resetAchievements()
	{
		progress.Clear();
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Debug.Log("GameCenter: score " + score + " reported to " + leaderboardId);
	}

	/// <summary>Raises GameCenterManager.achievementsLoaded a second later, as a service answers, with every
	/// achievement reported so far.</summary>
	public static void getAchievements()
	{
		GameObject go = new GameObject("GameCenterAnswer");
		((MonoBehaviour)go.AddComponent(typeof(GameCenterAnswer))).Invoke("Answer", 1f);
	}

	internal static void Answer()
	{
		List<GameCenterAchievement> list = new List<GameCenterAchievement>();
		foreach (KeyValuePair<string, float> p in progress)
			list.Add(new GameCenterAchievement { identifier = p.Key, percentComplete = p.Value, completed = p.Value >= 100f });
		GameCenterManager.OnAchievementsLoaded(list);
	}
}

/// <summary>Carries a pending answer of the service to a later frame.</summary>
public class GameCenterAnswer : MonoBehaviour
{
	void Answer()
	{
		Destroy(gameObject);
		GameCenterBinding.Answer();
	}
}
