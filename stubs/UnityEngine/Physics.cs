// Stand-in for Unity's physics (Collider, BoxCollider, SphereCollider, CapsuleCollider, Rigidbody, Physics queries,
// RaycastHit, LayerMask): shapes from the transform, ray/sphere casts and sphere overlaps against them, rigidbodies moved
// in fixed steps (no contacts), trigger enter/stay/exit from overlapping world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// The project's layers: Unity's builtin ones, then the game's own from 8 (scene/prefab JSON names layers by these).
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"H_Car", "H_RoadBlock" };

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask mask; mask.value = value; return mask; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public abstract Bounds bounds { get; }

		// the Rigidbody on this object or on its nearest parent
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		// distance t along the unit direction d from o at which a sphere of radius r first touches the shape, and the
		// surface normal there; false when missed or when o already lies inside (as PhysX casts)
		internal abstract bool cast(Vector3 o, Vector3 d, float r, out float t, out Vector3 normal);

		// the point of the shape nearest to p (p itself when inside)
		internal abstract Vector3 closest(Vector3 p);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return Physics.worldBox(transform, center, size); } }

		Vector3 half(float r)
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			return new Vector3(Mathf.Abs(s.x) / 2 + r, Mathf.Abs(s.y) / 2 + r, Mathf.Abs(s.z) / 2 + r);
		}

		internal override bool cast(Vector3 o, Vector3 d, float r, out float t, out Vector3 normal)
		{
			Quaternion q = Quaternion.Inverse(transform.rotation);
			Vector3 lo = q * (o - transform.TransformPoint(center)), ld = q * d, h = half(r);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			t = 0;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				if (ld[i] == 0) {
					if (Mathf.Abs(lo[i]) > h[i]) return false;
					continue;
				}
				float a = (-h[i] - lo[i]) / ld[i], b = (h[i] - lo[i]) / ld[i];
				if (Mathf.Min(a, b) > near) { near = Mathf.Min(a, b); axis = i; }
				far = Mathf.Min(far, Mathf.Max(a, b));
			}
			if (near > far || near < 0) return false;
			Vector3 n = Vector3.zero;
			n[axis] = ld[axis] > 0 ? -1 : 1;
			t = near;
			normal = transform.rotation * n;
			return true;
		}

		internal override Vector3 closest(Vector3 p)
		{
			Vector3 c = transform.TransformPoint(center), l = Quaternion.Inverse(transform.rotation) * (p - c), h = half(0);
			for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], -h[i], h[i]);
			return c + transform.rotation * l;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * worldRadius); } }

		internal override bool cast(Vector3 o, Vector3 d, float r, out float t, out Vector3 normal)
		{
			Vector3 c = transform.TransformPoint(center);
			bool hit = Physics.raySphere(o, d, c, worldRadius + r, out t);
			normal = (o + d * t - c).normalized;
			return hit;
		}

		internal override Vector3 closest(Vector3 p) { return Physics.pull(p, transform.TransformPoint(center), worldRadius); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;	// 0 x, 1 y, 2 z

		// the world segment between the centres of the end spheres, and their world radius
		void segment(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale, axis = Vector3.zero;
			float side = 0;
			for (int i = 0; i < 3; i++) {
				if (i != direction) side = Mathf.Max(side, Mathf.Abs(s[i]));
			}
			r = radius * side;
			axis[direction] = Mathf.Max(height * Mathf.Abs(s[direction]) / 2 - r, 0);
			Vector3 c = transform.TransformPoint(center), u = transform.rotation * axis;
			a = c - u;
			b = c + u;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 a, b;
				float r;
				segment(out a, out b, out r);
				Bounds bnds = new Bounds(a, Vector3.one * 2 * r);
				bnds.Encapsulate(new Bounds(b, Vector3.one * 2 * r));
				return bnds;
			}
		}

		internal override bool cast(Vector3 o, Vector3 d, float r, out float t, out Vector3 normal)
		{
			Vector3 a, b;
			float cr;
			segment(out a, out b, out cr);
			cr += r;
			t = float.PositiveInfinity;
			normal = Vector3.zero;
			if ((o - Physics.onSegment(o, a, b)).sqrMagnitude < cr * cr) return false;
			Vector3 ab = b - a, m = o - a;
			float len = ab.magnitude;
			if (len > 0) {
				Vector3 u = ab / len, dp = d - u * Vector3.Dot(d, u), mp = m - u * Vector3.Dot(m, u);
				float qa = dp.sqrMagnitude, qb = Vector3.Dot(mp, dp), disc = qb * qb - qa * (mp.sqrMagnitude - cr * cr);
				if (qa > 0 && disc >= 0) {
					float tt = (-qb - (float)Math.Sqrt(disc)) / qa, s = Vector3.Dot(m + d * tt, u);
					if (tt >= 0 && s >= 0 && s <= len) {
						t = tt;
						normal = (m + d * tt - u * s).normalized;
					}
				}
			}
			foreach (Vector3 e in new Vector3[] { a, b }) {
				float tt;
				if (Physics.raySphere(o, d, e, cr, out tt) && tt < t) {
					t = tt;
					normal = (o + d * tt - e).normalized;
				}
			}
			return t < float.PositiveInfinity;
		}

		internal override Vector3 closest(Vector3 p)
		{
			Vector3 a, b;
			float r;
			segment(out a, out b, out r);
			return Physics.pull(p, Physics.onSegment(p, a, b), r);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		public float drag;
		internal Vector3 acceleration;	// from forces added since the last step

		/// <summary>
		/// Read-only here, unlike Unity, where setting Rigidbody.position or rotation moves the
		/// body; code that assigns them will not compile against this stub.
		/// </summary>
		public Vector3 position { get { return transform.position; } }
		public Quaternion rotation { get { return transform.rotation; } }

		// moves the body only: the torque of an off-centre force is not simulated
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			switch (mode) {
				case ForceMode.Force: acceleration += force / mass; break;
				case ForceMode.Acceleration: acceleration += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return nearest(cast(origin, direction, 0, distance, layerMask), out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return cast(ray.origin, ray.direction, 0, distance, layerMask).ToArray();
		}

		// a ray against the shapes grown by the radius (boxes grown as boxes)
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return nearest(cast(origin, direction, radius, distance, layerMask), out hitInfo);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Engine.Live<Collider>().FindAll(c => c.enabled && (c.closest(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}

		static List<RaycastHit> cast(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return hits;
			foreach (Collider c in Engine.Live<Collider>()) {
				float t;
				Vector3 n;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.cast(origin, d, radius, out t, out n) && t <= distance) {
					RaycastHit hit;
					hit.point = origin + d * t - n * radius;
					hit.normal = n;
					hit.distance = t;
					hit.collider = c;
					hits.Add(hit);
				}
			}
			return hits;
		}

		static bool nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			foreach (RaycastHit hit in hits) {
				if (hitInfo.collider == null || hit.distance < hitInfo.distance) hitInfo = hit;
			}
			return hits.Count > 0;
		}

		internal static bool raySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
		{
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), disc = b * b - (m.sqrMagnitude - r * r);
			t = disc < 0 ? 0 : -b - (float)Math.Sqrt(disc);
			return disc >= 0 && t >= 0;
		}

		internal static Vector3 onSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float l = ab.sqrMagnitude;
			return l > 0 ? a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l) : a;
		}

		// p moved to within r of c
		internal static Vector3 pull(Vector3 p, Vector3 c, float r)
		{
			Vector3 v = p - c;
			return v.sqrMagnitude > r * r ? c + v.normalized * r : p;
		}

		// world AABB of a local box (center, size) under t
		internal static Bounds worldBox(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = Vector3.Scale(size, t.lossyScale) / 2;
			Vector3 x = t.rotation * new Vector3(s.x, 0, 0), y = t.rotation * new Vector3(0, s.y, 0), z = t.rotation * new Vector3(0, 0, s.z);
			Vector3 e = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y),
				Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
			return new Bounds(t.TransformPoint(center), e * 2);
		}

		// once per fixed step after FixedUpdate: move the bodies, then trigger messages for colliders whose world bounds
		// overlap (one a trigger, at least one with a Rigidbody, not both on the same one)
		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Engine.Live<Rigidbody>()) {
				if (r.isKinematic) continue;
				if (r.useGravity) r.velocity += gravity * dt;
				r.velocity = (r.velocity + r.acceleration * dt) / (1 + r.drag * dt);
				r.acceleration = Vector3.zero;
				r.transform.position += r.velocity * dt;
			}
			List<Collider> cs = Engine.Live<Collider>().FindAll(c => c.enabled);
			Rigidbody[] rbs = cs.ConvertAll(c => c.attachedRigidbody).ToArray();
			Bounds[] bs = cs.ConvertAll(c => c.bounds).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, string)> messages = new List<(Collider, Collider, string)>();
			for (int i = 0; i < cs.Count; i++) {
				for (int j = i + 1; j < cs.Count; j++) {
					if ((cs[i].isTrigger || cs[j].isTrigger) && (rbs[i] != null || rbs[j] != null) && rbs[i] != rbs[j] && bs[i].Intersects(bs[j])) {
						now.Add((cs[i], cs[j]));
						messages.Add((cs[i], cs[j], touching.Contains((cs[i], cs[j])) ? "OnTriggerStay" : "OnTriggerEnter"));
					}
				}
			}
			// a pair that ends because a side was disabled, deactivated or destroyed is dropped without a message (Unity 4)
			foreach ((Collider a, Collider b) in touching) {
				if (!now.Contains((a, b)) && cs.Contains(a) && cs.Contains(b)) messages.Add((a, b, "OnTriggerExit"));
			}
			touching = now;
			foreach ((Collider a, Collider b, string m) in messages) {
				send(a, m, b);
				send(b, m, a);
			}
		}

		static void send(Collider c, string method, Collider other)
		{
			Engine.Send(c.gameObject, method, other);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject) Engine.Send(r.gameObject, method, other);
		}
	}
}
