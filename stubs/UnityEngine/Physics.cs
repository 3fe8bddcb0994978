// Stand-in for Unity's physics, plainly: rigidbodies move by their velocity, box colliders
// are tested for overlap of their world boxes, and the queries test the same boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool isKinematic;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float dt = Time.deltaTime;
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Force: velocity += force * dt / mass; break;
				default: velocity += force * dt; break;
			}
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		// The world box that holds the rotated, scaled box.
		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					var w = transform.TransformPoint(corner);
					min = Vector3.Min(min, w);
					max = Vector3.Max(max, w);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static Collider[] Colliders(int mask)
		{
			return Host.components.OfType<Collider>().Where(c => c.Live && (mask & (1 << c.gameObject.layer)) != 0).ToArray();
		}

		internal static void Step(float dt)
		{
			foreach (var rb in Host.components.OfType<Rigidbody>().Where(r => !r.destroyed && !r.isKinematic && r.gameObject.activeInHierarchy).ToArray())
				rb.transform.position += rb.velocity * dt;

			var all = Colliders(-1).Select(c => (c, b: c.bounds, rb: c.attachedRigidbody)).OrderBy(x => x.b.min.x).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length && all[j].b.min.x <= all[i].b.max.x; j++)
				{
					var a = all[i]; var b = all[j];
					if (a.rb == null && b.rb == null || a.rb == b.rb || !a.b.Intersects(b.b)) continue;
					now.Add(a.c.GetHashCode() < b.c.GetHashCode() ? (a.c, b.c) : (b.c, a.c));
				}
			var before = touching;
			touching = now;
			foreach (var p in now.Where(p => !before.Contains(p)).ToArray()) Contact(p.Item1, p.Item2, true);
			foreach (var p in before.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToArray()) Contact(p.Item1, p.Item2, false);
		}

		static void Contact(Collider a, Collider b, bool enter)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			if (!trigger && !enter) return;
			Tell(a, b, trigger, enter);
			if (a.Live && b.Live) Tell(b, a, trigger, enter);
		}

		// Sends the message to the collider's object and to its rigidbody's object.
		static void Tell(Collider self, Collider other, bool trigger, bool enter)
		{
			string message = trigger ? (enter ? "OnTriggerEnter" : "OnTriggerExit") : "OnCollisionEnter";
			object arg = trigger ? (object)other : new Collision { collider = other };
			var targets = new List<GameObject> { self.gameObject };
			var rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
			foreach (var go in targets)
				foreach (var c in go.components.OfType<MonoBehaviour>().ToArray())
					if (!c.destroyed && c.gameObject.activeInHierarchy) Messages.Send(c, message, arg);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Colliders(layerMask).Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}

		// Hits of a sphere swept along the ray: each box grown by the radius, tested against the ray.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			var list = new List<RaycastHit>();
			direction = direction.normalized;
			foreach (var c in Colliders(layerMask))
			{
				var b = c.bounds;
				b.extents += Vector3.one * radius;
				if (Slab(b, origin, direction, out float d) && d <= maxDistance)
					list.Add(new RaycastHit { collider = c, distance = d, point = origin + direction * d });
			}
			return list.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = SphereCastAll(ray.origin, 0, ray.direction, maxDistance, layerMask).OrderBy(h => h.distance).ToArray();
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		static bool Slab(Bounds b, Vector3 o, Vector3 d, out float enter)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < b.min[i] || o[i] > b.max[i]) { enter = 0; return false; }
					continue;
				}
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			enter = tmin;
			return tmin <= tmax;
		}
	}
}
