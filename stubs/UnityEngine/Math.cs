// Stand-in for the game engine: the math types that the scripts call. System.Numerics does the sums.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		internal N.Vector3 n => new N.Vector3(x, y, z);
		internal static Vector3 V(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => V(a.n + b.n);
		public static Vector3 operator -(Vector3 a, Vector3 b) => V(a.n - b.n);
		public static Vector3 operator -(Vector3 a) => V(-a.n);
		public static Vector3 operator *(Vector3 a, float f) => V(a.n * f);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public override string ToString() => $"({x:0.####}, {y:0.####}, {z:0.####}, {w:0.####})";
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.V(N.Vector3.Transform(v.n, a.q));

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			N.Vector3 a = N.Vector3.Normalize(from.n), b = N.Vector3.Normalize(to.n), axis = N.Vector3.Cross(a, b);
			float dot = Math.Clamp(N.Vector3.Dot(a, b), -1, 1);
			// Vectors pointing opposite ways have a zero cross product, which normalizes to NaN
			// here, so this stub gives no usable rotation for them, unlike Unity, which turns half
			// a circle.
			return new Quaternion(dot > 0.999999f ? N.Quaternion.Identity : N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), MathF.Acos(dot)));
		}

		// The engine's axes are left-handed: x right, y up, z forward, and x = up cross forward.
		public static Quaternion LookRotation(Vector3 forward)
		{
			N.Vector3 z = N.Vector3.Normalize(forward.n), x = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, z)), y = N.Vector3.Cross(z, x);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}

		public override string ToString() => $"({q.X:0.###}, {q.Y:0.###}, {q.Z:0.###}, {q.W:0.###})";
	}

	public struct Matrix4x4
	{
		N.Matrix4x4 m;
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { m = N.Matrix4x4.CreateScale(s.n) * N.Matrix4x4.CreateFromQuaternion(q.q) * N.Matrix4x4.CreateTranslation(pos.n) };
		public Vector3 MultiplyPoint3x4(Vector3 p) => Vector3.V(N.Vector3.Transform(p.n, m));
	}

	public static class Mathf
	{
		public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString() => $"(x:{x:0.##}, y:{y:0.##}, width:{width:0.##}, height:{height:0.##})";
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
