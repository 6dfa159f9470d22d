/*
 * Drives the achievements scene through Program.Load and Run.Frames and checks what it prints and
 * what AchievementSystem.Instance holds afterwards. Some tests replace the system's stats or
 * achievements, or register a Recorder, before playing frames. This shows how clicks, stats,
 * listeners and categories interact.
 */
using Xunit;
using Object = UnityEngine.Object;

public class AchievementTests
{
	/// <summary>
	/// Logs each notification in order as a short string; HasGameObject reports alive, which the
	/// system consults before notifying.
	/// </summary>
	class Recorder : AchievementSystem.IAchievementListener
	{
		public bool alive = true;
		public List<string> calls = new List<string>();
		public void OnStatChanged(string statName) => calls.Add("stat " + statName);
		public void OnAchievementChanged(string achievementName, Achievement achi) => calls.Add("changed " + achievementName);
		public void OnAchievementCompleted(string achievementName, Achievement achi) => calls.Add("completed " + achievementName);
		public bool HasGameObject() => alive;
	}

	[Fact]
	public void ClickingTenTimesCompletesClickMonkeyOnce()
	{
		Program.Load("achievements", "11");
		string beforeTen = Run.Frames(1, 9), tenth = Run.Frames(10, 10), after = Run.Frames(11, 14);
		Assert.DoesNotContain("click monkey", beforeTen);
		Assert.Contains("\"You are a click monkey!\"", tenth);
		Assert.Contains("\"You are a click monkey!\"", after);
		Assert.Contains("\"Category Has 1 achievement(s): 'ClickMonkey' \"", tenth);
		// The achievement text keeps showing after frame 10, but the completion message must be
		// printed only once.
		Assert.Single((beforeTen + tenth + after).Split('\n'), line => line.Contains("ClickMonkey has been completed!"));
		Assert.Equal(11, AchievementSystem.Instance.stats.GetStatInteger("TestCount"));
	}

	[Fact]
	public void WithoutTheTestCountStatisticAClickChangesNothing()
	{
		Program.Load("achievements", "3");
		// With TestCount no longer a known stat and no achievements, clicks still print but must
		// leave the single stat at 0 and notify no one.
		AchievementSystem.Instance.stats.statNames = new[] { "OtherCount" };
		AchievementSystem.Instance.achievements = new Achievement[0];
		var recorder = new Recorder();
		AchievementSystem.Instance.RegisterForNotifications(recorder);
		Assert.Contains("\"Click Me\" clicked", Run.Frames(1, 3));
		Assert.Equal(new[] { 0 }, AchievementSystem.Instance.stats.statValues);
		Assert.Empty(recorder.calls);
	}

	[Fact]
	public void AListenerWhoseObjectIsGoneIsDropped()
	{
		Program.Load("achievements", "0");
		var system = AchievementSystem.Instance;
		var gone = new Recorder { alive = false };
		var live = new Recorder();
		system.RegisterForNotifications(gone);
		system.RegisterForNotifications(live);
		// Only the live recorder may hear these increments: gone is dropped while its alive is
		// false, and setting it back to true does not re-register it.
		Object.Destroy(Run.Find<ExampleAchievementSystemUsage>().gameObject);
		system.stats.IncrementStatInteger("TestCount", 10);
		gone.alive = true;
		system.stats.IncrementStatInteger("TestCount", 1);
		Assert.Empty(gone.calls);
		// The increment by 10 completes ClickMonkey and only changes Centurion; the next increment
		// changes both again but does not complete ClickMonkey a second time.
		Assert.Equal(new[] { "stat TestCount", "changed ClickMonkey", "completed ClickMonkey", "changed Centurion", "stat TestCount", "changed ClickMonkey", "changed Centurion" }, live.calls);
	}

	[Fact]
	public void CategoriesGiveTheIndexesOfTheirAchievements()
	{
		Program.Load("achievements", "0");
		var system = AchievementSystem.Instance;
		// Indexes are positions in the system's achievements array, and an unknown category gives
		// an empty list rather than throwing.
		Assert.Equal(new[] { 0 }, system.GetAchievementIndexesInCategory("Test"));
		Assert.Equal(new[] { 1 }, system.GetAchievementIndexesInCategory("Endurance"));
		Assert.Empty(system.GetAchievementIndexesInCategory("Missing"));
		Assert.False(system.HasCategory("Missing"));
	}
}
