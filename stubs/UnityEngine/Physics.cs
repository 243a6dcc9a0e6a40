// Stand-in for Unity 4's physics raycasts, Camera, Screen and LayerMask, for a console host.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		internal Rigidbody Body()
		{
			for (Transform t = transform; (object)t != null; t = t.p) if ((object)t.rigidbody != null) return t.rigidbody;
			return null;
		}
		/// <summary>
		/// Colliders other than BoxCollider never report a hit in this stub; Unity tests each
		/// collider's real shape.
		/// </summary>
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>Slab test in the box's local space; a ray starting inside the box does not hit it.</summary>
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, h = { size.x / 2, size.y / 2, size.z / 2 };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0;
			float sign = 1;
			for (int i = 0; i < 3; i++)
			{
				if (dd[i] == 0) { if (oo[i] < -h[i] || oo[i] > h[i]) return false; continue; }
				float t1 = (-h[i] - oo[i]) / dd[i], t2 = (h[i] - oo[i]) / dd[i];
				float s = -1;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
			}
			if (tmin > tmax || tmin < 0 || tmin > distance) return false;
			Vector3 n = Vector3.zero;
			if (axis == 0) n.x = sign; else if (axis == 1) n.y = sign; else n.z = sign;
			hitInfo.point = ray.GetPoint(tmin);
			hitInfo.distance = tmin;
			hitInfo.normal = transform.rotation * n;
			hitInfo.collider = this;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody => collider?.Body();
		/// <summary>The attached Rigidbody's (on the collider's object or an ancestor), else the collider's.</summary>
		public Transform transform => (object)rigidbody != null ? rigidbody.transform : collider?.transform;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in Scene.Live())
			{
				if ((layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					RaycastHit h;
					if (c is Collider col && col.enabled && col.Raycast(ray, out h, distance) && (!found || h.distance < hitInfo.distance))
					{
						hitInfo = h;
						found = true;
					}
				}
			}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public float[] layerCullDistances = new float[32];

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Scene.Live())
				{
					Camera c = go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
					if ((object)c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1024 by 768 here, while Unity reports the real window or
		/// display size, so ScreenPointToRay and pixel-based input always assume that size.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { int l; return Engine.layers.TryGetValue(layerName, out l) ? l : -1; }
	}
}
