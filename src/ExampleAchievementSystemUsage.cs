/*
 * Shows how to use the achievement singleton from an IMGUI screen. Start registers this object as
 * a listener when the singleton exists. Each OnGUI pass draws a button that adds 1 to the
 * TestCount stat, shows a label when ClickMonkey evaluates as achieved, and lists the names in the
 * Test category. Every block first checks that its stat, achievement or category exists, so a
 * missing entry only skips that part.
 */
using UnityEngine;

public class ExampleAchievementSystemUsage : MonoBehaviour,	AchievementSystem.IAchievementListener 
{
	void Start()
	{
		if(AchievementSystem.Instance != null)
		{
			AchievementSystem.Instance.RegisterForNotifications(this);
		}
	}
	
	void OnGUI()
	{
		if(AchievementSystem.Instance == null)
		{
			return;
		}
		
		// Make a button that counts clicks
        if (GUI.Button(new Rect(0,0,200,64), "Click Me"))
		{
			if(AchievementSystem.Instance.stats.HasStat("TestCount"))
			{
				AchievementSystem.Instance.stats.IncrementStatInteger("TestCount", 1);
			}
		}
		
		if(AchievementSystem.Instance.HasAchievement("ClickMonkey"))
		{
			bool clickMonkeyAchieved = AchievementSystem.Instance.EvaluateAchievement("ClickMonkey");
			if(clickMonkeyAchieved)
			{
				GUI.Label(new Rect(0,70,200,64), "You are a click monkey!");
			}
		}
		
		if(AchievementSystem.Instance.HasCategory("Test"))
		{
			// Category results are indexes into the achievements list, so each index is looked up
			// there to get its name.
			int[] indexes = AchievementSystem.Instance.GetAchievementIndexesInCategory("Test");
			string categoryAchList = "Category Has " + indexes.Length + " achievement(s): ";
			for(int i = 0; i < indexes.Length; i++)
			{
				categoryAchList += "'" + AchievementSystem.Instance.achievements[indexes[i]].achievementName + "' ";
			}
			
			GUI.Label(new Rect(220,0,500,64), categoryAchList);
		}
	}
	
	// public AchievementSystem.IAchievementListener implementation
	public void OnStatChanged(string statName)
	{
		// Do nothing
	}
	
	public void OnAchievementChanged(string achievementName, Achievement achi)
	{
		// Do nothing
	}
	
	public void OnAchievementCompleted(string achievementName, Achievement achi)
	{
		Debug.Log(achievementName + " has been completed!");
	}
	
	public bool HasGameObject()
	{
		return (this.gameObject != null); 
	}
}
