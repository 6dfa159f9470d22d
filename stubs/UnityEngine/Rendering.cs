// Stand-in for the game engine: renderers, meshes, materials and textures. Nothing is drawn; the host prints them.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool ownCopy;
		public bool enabled = true;
		public Material sharedMaterial;

		// The first read gives the renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownCopy)
					sharedMaterial = new Material(sharedMaterial);
				ownCopy = true;
				return sharedMaterial;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		// There are no bones: the baked mesh is the shared mesh as it stands.
		public void BakeMesh(Mesh mesh)
		{
			mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
			mesh.triangles = (int[])sharedMesh.triangles.Clone();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		// Joins each instance's mesh, moved by its matrix.
		public void CombineMeshes(CombineInstance[] instances)
		{
			vertices = instances.SelectMany(c => c.mesh.vertices.Select(c.transform.MultiplyPoint3x4)).ToArray();
			int offset = 0;
			triangles = instances.SelectMany(c => { int o = offset; offset += c.mesh.vertices.Length; return c.mesh.triangles.Select(t => t + o); }).ToArray();
		}
		public override string ToString() => $"{triangles.Length / 3} triangles: " + string.Join(" ", vertices);
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Color color = Color.white;
		public Material() { }
		public Material(Material source)
		{
			color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
			vectors = new Dictionary<string, Vector4>(source.vectors);
		}
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
		public void SetTexture(string name, Texture t) => textures[name] = t;
		public Vector4 GetVector(string name) => vectors.GetValueOrDefault(name);
		public void SetVector(string name, Vector4 v) => vectors[name] = v;
		public override string ToString() => $"color {color}" + string.Concat(textures.Select(t => $" {t.Key} {t.Value}").Concat(vectors.Select(v => $" {v.Key} {v.Value}")));
	}

	public enum TextureFormat { ARGB32 }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public override string ToString() => $"{GetType().Name} {width}x{height}";
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureWrapMode wrapMode;
		/// <summary>
		/// The format and mipmap arguments are ignored here; Unity builds a texture in that format,
		/// with mip levels when mipmap is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipmap = true)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
		/// <summary>
		/// Out-of-range coordinates index the array directly, so they throw or spill into another
		/// row; Unity clamps or repeats them according to wrapMode.
		/// </summary>
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		/// <summary>
		/// Unity uploads the pixels set so far to the GPU here; this stub does nothing.
		/// </summary>
		public void Apply() { }
	}
}
