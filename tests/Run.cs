using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scenes share the engine stand-in's statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
	// Plays frames from..to of the loaded scene and gives what they printed.
	public static string Frames(int from, int to)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			for (int i = from; i <= to; i++)
				Program.Frame(i);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Find<T>(string name = null) where T : Component => Object.FindObjectsOfType<T>().First(c => name == null || c.name == name);

	public static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");
}
