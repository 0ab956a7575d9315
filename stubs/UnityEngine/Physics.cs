// Stand-in for Unity's Physics raycast (the engine can't run here): every enabled Collider of an
// active object is a box centred on its transform's world position, sized by its lossy scale
// (axis-aligned); Raycast returns the nearest hit.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 originValue, directionValue;
		public Ray(Vector3 origin, Vector3 direction) { originValue = origin; directionValue = direction.normalized; }
		public Vector3 origin { get { return originValue; } }
		public Vector3 direction { get { return directionValue; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (GameObject go in EngineHost.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					Vector3 centre = go.transform.position, half = go.transform.lossyScale * 0.5f;
					float t;
					if (HitBox(origin, dir, centre, half, out t) && t <= best)
					{
						best = t; found = true;
						hitInfo = new RaycastHit { point = origin + dir * t, collider = col };
					}
				}
			}
			return found;
		}

		// slab test against an axis-aligned box; t is the entry distance (0 when starting inside)
		static bool HitBox(Vector3 o, Vector3 d, Vector3 centre, Vector3 half, out float t)
		{
			float tMin = 0f, tMax = float.MaxValue;
			t = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float h = Mathf.Abs(half[axis]);
				float lo = centre[axis] - h, hi = centre[axis] + h;
				if (Mathf.Abs(d[axis]) < 1E-9f)
				{
					if (o[axis] < lo || o[axis] > hi) return false;
					continue;
				}
				float t1 = (lo - o[axis]) / d[axis], t2 = (hi - o[axis]) / d[axis];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tMin) tMin = t1;
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			t = tMin;
			return true;
		}
	}
}
