// Stand-in for the game engine: its screen is standard output, one line a call.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("Log: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		/// <summary>
		/// The duration is ignored and the line is printed once, while Unity keeps it drawn in the
		/// scene view for that long.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) => Console.WriteLine($"Debug.DrawLine {start} -> {end} {color}");
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmos.DrawLine {from} -> {to} {color}");
		public static void DrawSphere(Vector3 center, float radius) => Console.WriteLine($"Gizmos.DrawSphere {center} r {radius} {color}");
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;
	}

	// GUI coordinates have y down, and a group moves what is drawn inside it.
	public static class GUI
	{
		static Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		public static Color color = Color.white;
		static Rect Screen(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
		static Vector2 Mouse => new Vector2(Input.mousePosition.x, UnityEngine.Screen.height - Input.mousePosition.y);
		static void Show(string what, Rect r, object text) => Console.WriteLine($"GUI.{what} {Screen(r)} {text}" + (color.a < 1 ? $" alpha {color.a:0.##}" : ""));

		/// <summary>
		/// The style is ignored here, unlike Unity, which draws the text with it.
		/// </summary>
		public static void Label(Rect r, string text, GUIStyle style = null) => Show("Label", r, $"\"{text}\"");
		public static void DrawTexture(Rect r, Texture t) => Show("DrawTexture", r, t);
		public static bool Button(Rect r, string text)
		{
			bool clicked = Input.click && Screen(r).Contains(Mouse);
			Show("Button", r, $"\"{text}\"" + (clicked ? " clicked" : ""));
			return clicked;
		}
		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			r = Screen(r);
			if (Input.mouseHeld && r.Contains(Mouse))
				value = left + (right - left) * (Mouse.x - r.x) / r.width;
			Console.WriteLine($"GUI.HorizontalSlider {r} {value:0.##}");
			return value;
		}
		public static void BeginGroup(Rect r)
		{
			Show("BeginGroup", r, "");
			groups.Push(offset);
			offset = new Vector2(offset.x + r.x, offset.y + r.y);
		}
		public static void EndGroup() => offset = groups.Pop();
	}
}
