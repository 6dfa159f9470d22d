// The example host: it plays the engine's part. It builds one scene with the objects and field values that a
// scene file would hold, sends Awake to every behaviour, then Start, then each frame FixedUpdate, Update, OnGUI
// and OnDrawGizmos, and prints what the scripts changed.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	const string Usage = "usage: SCENE [input], where SCENE [input] is one of: floor | camera [KEY | AXIS=VALUE ...] | distancefield | skinned"
		+ " | animator SPEED | achievements CLICKS | path basic|random|nobacktrack | video URL [mute]";
	static Action<int> each;
	static Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

	public static void Main(string[] args)
	{
		int frames = args.Length > 0 ? Load(args) : 0;
		if (frames == 0)
			Console.WriteLine(Usage);
		for (int i = 1; i <= frames; i++)
			Frame(i);
	}

	// Builds the scene, sends Awake and Start, and gives the number of frames that it runs for; 0 for an unknown scene.
	public static int Load(params string[] args)
	{
		foreach (var g in Object.FindObjectsOfType<GameObject>())
			Object.Destroy(g);
		Time.time = Time.realtimeSinceStartup = 0;
		Time.deltaTime = 0.1f;
		Input.keys.Clear();
		Input.axes.Clear();
		Input.click = Input.mouseHeld = false;
		Input.mousePosition = Vector3.zero;
		shown.Clear();
		each = null;
		int frames = Build(args[0], args.Skip(1).ToArray());
		Send("Awake");
		Send("Start");
		Print();
		return frames;
	}

	// One frame: the scene's own motion and input, then the engine's messages, then what changed.
	public static void Frame(int i)
	{
		Time.time += Time.deltaTime;
		Time.realtimeSinceStartup += Time.deltaTime;
		Console.WriteLine($"-- frame {i}, time {Time.time:0.0#}");
		each?.Invoke(i);
		foreach (var message in new[] { "FixedUpdate", "Update", "OnGUI", "OnDrawGizmos" })
			Send(message);
		Print();
	}

	static void Send(string message)
	{
		foreach (var g in Object.FindObjectsOfType<GameObject>())
			g.SendMessage(message);
	}

	static void Print()
	{
		foreach (var g in Object.FindObjectsOfType<GameObject>())
		{
			string state = string.Join(" ", g.GetComponents<Component>().Select(Show).Where(s => s != ""));
			if (shown.GetValueOrDefault(g) != state)
				Console.WriteLine(shown[g] = state);
		}
	}

	// A component as the host shows it; a behaviour shows its flags and the behaviours that it points at.
	static string Show(Component c)
	{
		switch (c)
		{
			case Transform t:
				return $"{t.name} at {t.position} rotation {t.rotation}";
			case Renderer r:
				return $"renderer {(r.enabled ? "on" : "off")} {r.sharedMaterial}" + (r.sharedMaterial?.mainTexture is Texture2D tex && tex.width <= 32 ? Rows(tex) : "");
			case MeshFilter f:
				return $"mesh {f.sharedMesh}";
			case Animator a:
				return $"animator {a}";
			case MonoBehaviour b:
				return string.Join(" ", b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => f.FieldType == typeof(bool) || f.FieldType.IsSubclassOf(typeof(MonoBehaviour)))
					.Select(f => $"{f.Name}={(f.GetValue(b) is Object o ? o.name : f.GetValue(b) ?? "none")}"));
		}
		return "";
	}

	// A texture as rows of characters, top row first, every other row, darkest ' ' to brightest '@'.
	static string Rows(Texture2D tex)
	{
		string rows = "";
		for (int y = tex.height - 1; y >= 0; y -= 2)
		{
			rows += "\n    ";
			for (int x = 0; x < tex.width; x++)
			{
				Color c = tex.GetPixel(x, y);
				rows += " .:-=+*#%@"[(int)(Math.Max(c.r, Math.Max(c.g, c.b)) * c.a * 9.99f)];
			}
		}
		return rows;
	}

	static GameObject Make(string name, float x, float y, float z)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static Material Paint(GameObject g) => (g.AddComponent<MeshRenderer>().sharedMaterial = new Material());

	static int Build(string scene, string[] input)
	{
		switch (scene)
		{
			case "floor":
			{
				// A floor box tilted up towards +x, its top edge near x = 5; the light's children align to it from the caster's height.
				var floor = Make("Floor", 0, 0, 0);
				floor.layer = 8;
				floor.transform.rotation = Quaternion.FromToRotation(Vector3.up, new Vector3(-0.1f, 1, 0));
				floor.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
				var caster = Make("Caster", 0, 4, 0).transform;
				var light = Make("Light", -2, 1.2f, 0).transform;
				light.rotation = Quaternion.LookRotation(new Vector3(1, -1, 1));
				var allign = Make("Shadow", -2, 1.2f, 0).AddComponent<AllignToFloor>();
				var stick = Make("Blob", -2, 1.2f, 0).AddComponent<StickToFloor>();
				Paint(stick.gameObject);
				stick.fadeDistance = 4;
				allign.transform.parent = stick.transform.parent = light;
				allign.layerMask = stick.layerMask = 1 << floor.layer;
				allign._shadowCastingEntity = stick._shadowCastingEntity = caster;
				each = i => light.position = new Vector3(-2 + i, 1.2f, 0);
				return 9;
			}
			case "camera":
				Make("Camera", 0, 1, -10).AddComponent<CamMover>();
				foreach (var key in input)
				{
					string[] axis = key.Split('=');
					if (axis.Length == 2)
						Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
					else
						Input.keys.Add(key);
				}
				return 5;
			case "distancefield":
			{
				var tester = Make("Field", 0, 0, 0).AddComponent<DistanceFieldTester>();
				Paint(tester.gameObject);
				tester.comparison = Make("Comparison", 2, 0, 0);
				Paint(tester.comparison);
				var scaled = Make("Scaled", -2, 0, 0);
				Paint(scaled).mainTexture = new Texture2D(256, 128);
				scaled.AddComponent<DistanceFieldTextureScaling>();
				// A drag along the range slider, at (25, 25, 100, 30) in GUI coordinates, from a quarter to three quarters.
				each = i => { Input.mouseHeld = i > 1; Input.mousePosition = new Vector3(25 + 25 * i, Screen.height - 40, 0); };
				return 3;
			}
			case "skinned":
			{
				var skinned = Make("Skinned", 0, 0, 0);
				var mesh = skinned.AddComponent<SkinnedMeshRenderer>();
				mesh.sharedMaterial = new Material();
				mesh.sharedMesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, triangles = new[] { 0, 1, 2 } };
				var instance = skinned.AddComponent<SkinnedMeshInstance>();
				instance.outputTransforms = Enumerable.Range(1, 3).Select(i => Make("Copy" + i, 2 * i, 0, 0).AddComponent<SkinnedMeshWidget>().transform).ToArray();
				each = i => instance.outputTransforms[0].position = new Vector3(2, i, 0);
				return 2;
			}
			case "animator":
			{
				var runner = Make("Runner", 0, 0, 0);
				runner.AddComponent<Animator>();
				runner.AddComponent<TestThing>().runSpeed = float.Parse(input[0], CultureInfo.InvariantCulture);
				return 2;
			}
			case "achievements":
			{
				var system = Make("Achievements", 0, 0, 0).AddComponent<AchievementSystem>();
				system.stats.statNames = new[] { "TestCount" };
				system.stats.statValues = new[] { 0 };
				system.achievements = new[]
				{
					new Achievement { achievementName = "ClickMonkey", category = "Test", statName = "TestCount", target = 10 },
					new Achievement { achievementName = "Centurion", category = "Endurance", statName = "TestCount", target = 100 },
				};
				Make("Clicker", 0, 0, 0).AddComponent<ExampleAchievementSystemUsage>();
				int clicks = int.Parse(input[0]);
				// The mouse stays over the "Click Me" button, at (0, 0, 200, 64) in GUI coordinates; one click a frame.
				Input.mousePosition = new Vector3(100, Screen.height - 32, 0);
				each = i => Input.click = i <= clicks;
				return clicks + 3;
			}
			case "path":
			{
				var nodes = new[] { (0, 0), (4, 0), (8, 2), (4, 4), (0, 4) }.Select((p, i) => Make("Node" + "ABCDE"[i], p.Item1, 0, p.Item2).AddComponent<PathNode>()).ToArray();
				nodes[0].links = new[] { nodes[1] };
				// B forks to D and C; C only links back to B, so it ends a route that may not go back; E has no links.
				nodes[1].links = new[] { nodes[3], nodes[2] };
				nodes[2].links = new[] { nodes[1] };
				nodes[3].links = new[] { nodes[4] };
				var follower = Make("Follower", -3, 0, -3).AddComponent<ExamplePathNodeUsage>();
				follower.path = Make("Path", 0, 0, 0).AddComponent<PathNodeGroup>();
				follower.path.nodes = nodes;
				follower.followBasicRoute = input[0] == "basic";
				follower.followRouteRandomChoice = input[0] == "random";
				follower.followRandomNeverGoBack = input[0] == "nobacktrack";
				return 80;
			}
			case "video":
			{
				// A 16:9 screen; the mouse is over the movie for the first second, then away from it.
				Screen.SetResolution(640, 360, false);
				Make("Sound", 0, 0, 0).AddComponent<SoundManager>().Mute = input.Contains("mute");
				var video = Make("Video", 0, 0, 0).AddComponent<StreamingVideo>();
				video.doShowVideoControls = true;
				each = i =>
				{
					if (i == 1)
					{
						video.setMovieUrl(input[0], () => Console.WriteLine("The movie has completed."));
						video.setVisiblity(true);
						Input.mousePosition = new Vector3(320, 180, 0);
					}
					if (i == 11)
						Input.mousePosition = new Vector3(700, 400, 0);
					Thread.Sleep(20);
				};
				return 40;
			}
		}
		return 0;
	}
}
