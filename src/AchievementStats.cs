using System;

/// <summary>
/// Named whole-number statistics with their start values, as the scene declares them.
/// </summary>
[Serializable]
public class AchievementStats
{
	public string[] statNames = new string[0];
	public int[] statValues = new int[0];
	
	[NonSerialized]
	public Action<string> onStatChanged;
	
	public bool HasStat(string statName)
	{
		return Array.IndexOf(statNames, statName) >= 0;
	}
	
	public int GetStatInteger(string statName)
	{
		return statValues[Array.IndexOf(statNames, statName)];
	}
	
	public void IncrementStatInteger(string statName, int amount)
	{
		statValues[Array.IndexOf(statNames, statName)] += amount;
		if(onStatChanged != null)
		{
			onStatChanged(statName);
		}
	}
}
