// Stand-in for the game engine: objects, components and the scene that holds them.
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		bool destroyed;
		public string name;

		// As in the engine, a destroyed object compares equal to null.
		static bool Gone(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		// As in the engine, destroying null does nothing.
		public static void Destroy(Object o)
		{
			if ((object)o == null)
				return;
			// Destruction here is immediate and leaves child transforms alone, unlike Unity, which
			// destroys at the end of the frame and takes the children with the object.
			o.destroyed = true;
			if (o is Component c)
				c.gameObject.components.Remove(c);
			else if (o is GameObject g && scene.Remove(g))
				foreach (var part in g.components) part.destroyed = true;
		}
		public static void DontDestroyOnLoad(Object o) { }
		public static T[] FindObjectsOfType<T>() where T : Object => scene.Concat<Object>(scene.SelectMany(g => g.components)).OfType<T>().ToArray();
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public int layer;
		public Transform transform;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); scene.Add(this); }
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this, name = name };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
		public Renderer renderer => GetComponent<Renderer>();

		// Calls the named message on each behaviour of the object, private methods too.
		public void SendMessage(string message)
		{
			// A message that no behaviour has is skipped silently here, while Unity's SendMessage
			// by default logs an error when nothing receives it.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component { }

	// Each transform keeps its own world pose: the parent is not summed in.
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		public Vector3 forward => rotation * Vector3.forward;
		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, new Vector3(1, 1, 1));
	}

	public class ExecuteInEditMode : Attribute { }

	public class Animator : Component
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
		public override string ToString() => string.Join(" ", floats.Select(f => $"{f.Key}={f.Value:0.##}"));
	}
}
