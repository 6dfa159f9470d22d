// Stand-in for the game engine: ray casts against the scene's box colliders.
namespace UnityEngine
{
	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public static class Physics
	{
		// The nearest box on a layer in the mask that the ray enters within maxDistance; a ray that starts inside a box does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			direction = direction.normalized;
			foreach (var box in Object.FindObjectsOfType<BoxCollider>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
			{
				var toLocal = new Quaternion { q = System.Numerics.Quaternion.Inverse(box.transform.rotation.q) };
				Vector3 o = toLocal * (origin - box.transform.position) - box.center, d = toLocal * direction;
				float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, H = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
				float near = 0, far = maxDistance;
				int axis = -1;
				for (int i = 0; i < 3; i++)
				{
					float t1 = (-H[i] - O[i]) / D[i], t2 = (H[i] - O[i]) / D[i];
					if (D[i] == 0)
						t1 = t2 = Math.Abs(O[i]) <= H[i] ? float.NaN : float.PositiveInfinity;
					if (Math.Min(t1, t2) > near)
					{
						near = Math.Min(t1, t2);
						axis = i;
					}
					far = Math.Min(far, float.IsNaN(t1) ? far : Math.Max(t1, t2));
				}
				if (axis < 0 || near > far || near >= hit.distance)
					continue;
				float s = -Math.Sign(D[axis]);
				hit.distance = near;
				hit.point = origin + direction * near;
				hit.normal = box.transform.rotation * new Vector3(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0);
			}
			return hit.distance <= maxDistance;
		}
	}
}
