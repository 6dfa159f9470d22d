/// <summary>
/// An achievement: complete once its statistic reaches the target.
/// </summary>
[System.Serializable]
public class Achievement
{
	public string achievementName;
	public string category;
	public string statName;
	public int target;
	
	[System.NonSerialized]
	public bool isCompleted = false;
}
