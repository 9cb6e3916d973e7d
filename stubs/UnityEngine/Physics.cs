// Plain stand-in for the Unity engine: colliders with world bounds, rigidbodies that move by their
// velocity each frame, cameras and a raycast against the nearest collider's bounds. There is no
// physics engine: the host delivers contacts with SendMessage and Host.Collide.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public enum QueryTriggerInteraction
	{
		UseGlobal,
		Ignore
	}

	/// <summary>An axis-aligned box in world space.</summary>
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		/// <summary>The outward normal of the face nearest to a point on the box.</summary>
		internal Vector3 FaceNormal(Vector3 point)
		{
			Vector3 d = point - center;
			float x = Math.Abs(d.x / extents.x), y = Math.Abs(d.y / extents.y), z = Math.Abs(d.z / extents.z);
			if (x >= y && x >= z)
			{
				return new Vector3(Math.Sign(d.x), 0, 0);
			}
			return y >= z ? new Vector3(0, Math.Sign(d.y), 0) : new Vector3(0, 0, Math.Sign(d.z));
		}

		/// <summary>The distance along the ray to the box, by the slab test.</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { center.x - extents.x, center.y - extents.y, center.z - extents.z };
			float[] max = { center.x + extents.x, center.y + extents.y, center.z + extents.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-09f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}



	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world box around the collider's local half-size.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 e = Vector3.Scale(transform.lossyScale, LocalExtents());
				Quaternion r = transform.rotation;
				Vector3 x = r * new Vector3(e.x, 0, 0), y = r * new Vector3(0, e.y, 0), z = r * Vector3.forward * e.z;
				return new Bounds
				{
					center = transform.TransformPoint(LocalCenter()),
					extents = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z))
				};
			}
		}

		internal virtual Vector3 LocalCenter()
		{
			return Vector3.zero;
		}

		internal virtual Vector3 LocalExtents()
		{
			return Vector3.one * 0.5f;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter()
		{
			return center;
		}

		internal override Vector3 LocalExtents()
		{
			return size / 2;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 LocalExtents()
		{
			return Vector3.one * radius;
		}
	}



	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2;

		internal override Vector3 LocalCenter()
		{
			return center;
		}

		internal override Vector3 LocalExtents()
		{
			return new Vector3(radius, Mathf.Max(height / 2, radius), radius);
		}
	}

	public class CharacterController : Collider
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float mass = 1;
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Collision
	{
		internal Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; private set; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.MaxValue, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
		}

		/// <summary>
		/// The nearest enabled collider of an active object whose bounds the ray crosses within
		/// maxDistance; triggers are hit unless queryTriggerInteraction is Ignore. Layers are not
		/// kept, so every layer counts.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in World.Objects())
			{
				foreach (Collider c in go.activeInHierarchy ? go.components.FindAll(c => c is Collider) : new List<Component>())
				{
					bool skipped = !c.enabled || (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore);
					if (!skipped && c.bounds.IntersectRay(ray, out float d) && d <= maxDistance && (!found || d < hitInfo.distance))
					{
						found = true;
						hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d, normal = c.bounds.FaceNormal(ray.origin + ray.direction * d) };
					}
				}
			}
			return found;
		}

		internal static void Step()
		{
			foreach (GameObject go in World.Objects())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body && !body.isKinematic && go.activeInHierarchy)
				{
					go.transform.position += body.velocity * Time.deltaTime;
				}
			}
		}
	}



	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.Objects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c && c.isActiveAndEnabled && go.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>The ray from the camera through a pixel of the screen.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float x = (position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2 - 1) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}
}
