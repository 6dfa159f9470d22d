/*
 * Tracks achievements on the named statistics in stats. Awake makes this object the static
 * Instance and points the stats' change callback at OnStatChanged, so increments on stats reach
 * the registered listeners. Each change rechecks the achievements counted on that statistic and
 * marks each one complete at most once, since nothing here clears isCompleted.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the statistics and the achievements counted on them, and tells its listeners when they change.
/// </summary>
public class AchievementSystem : MonoBehaviour
{
	public interface IAchievementListener
	{
		void OnStatChanged(string statName);
		void OnAchievementChanged(string achievementName, Achievement achi);
		void OnAchievementCompleted(string achievementName, Achievement achi);
		bool HasGameObject();
	}
	
	public static AchievementSystem Instance = null;
	
	public AchievementStats stats = new AchievementStats();
	public Achievement[] achievements = new Achievement[0];
	
	List<IAchievementListener> listeners = new List<IAchievementListener>();
	
	void Awake()
	{
		Instance = this;
		// Increments made before Awake reach no listener, because the callback stays unset until
		// this line.
		stats.onStatChanged = OnStatChanged;
	}
	
	public void RegisterForNotifications(IAchievementListener listener)
	{
		listeners.Add(listener);
	}
	
	public bool HasAchievement(string achievementName)
	{
		return FindAchievement(achievementName) != null;
	}
	
	public bool EvaluateAchievement(string achievementName)
	{
		Achievement achi = FindAchievement(achievementName);
		// The test is >=, so a target of 10 holds from a value of 10 on; an achievement name not
		// in achievements leaves achi null, and this line throws.
		return stats.GetStatInteger(achi.statName) >= achi.target;
	}
	
	public bool HasCategory(string category)
	{
		return GetAchievementIndexesInCategory(category).Length > 0;
	}
	
	public int[] GetAchievementIndexesInCategory(string category)
	{
		List<int> indexes = new List<int>();
		for(int i = 0; i < achievements.Length; i++)
		{
			if(achievements[i].category == category)
			{
				indexes.Add(i);
			}
		}
		return indexes.ToArray();
	}
	
	Achievement FindAchievement(string achievementName)
	{
		return System.Array.Find(achievements, a => a.achievementName == achievementName);
	}
	
	/// <summary>
	/// Drops the listeners whose object is gone, then tells the rest about the statistic and each
	/// achievement counted on it; completion is told once.
	/// </summary>
	void OnStatChanged(string statName)
	{
		listeners.RemoveAll(l => !l.HasGameObject());
		foreach(IAchievementListener listener in listeners)
		{
			listener.OnStatChanged(statName);
		}
		foreach(Achievement achi in achievements)
		{
			if(achi.statName != statName)
			{
				continue;
			}
			// For a target of 10, the tenth increment sets completes; later increments find
			// isCompleted already set, so listeners then get OnAchievementChanged alone.
			bool completes = !achi.isCompleted && EvaluateAchievement(achi.achievementName);
			achi.isCompleted |= completes;
			foreach(IAchievementListener listener in listeners)
			{
				listener.OnAchievementChanged(achi.achievementName, achi);
				if(completes)
				{
					listener.OnAchievementCompleted(achi.achievementName, achi);
				}
			}
		}
	}
}
