// Stand-in for the game engine: frame time, screen and input, all set by the host.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Application
	{
		public static bool isPlaying => true;
	}

	public static class Input
	{
		// Set by the host: the keys held, the axes, the mouse position (y up), the button held and this frame's click.
		public static HashSet<string> keys = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static bool mouseHeld, click;
		public static bool GetKey(string key) => keys.Contains(key);
		public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);
	}
}
