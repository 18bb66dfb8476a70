// Stand-in for Unity (UnityEngine): colliders, rigidbodies, trigger and collision messages, raycasts and overlap queries. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		[NonSerialized] internal int snapIndex;
		[NonSerialized] internal int snapStamp;

		// The collider's solid in world space, from its transform.
		internal abstract void GetShape(ref ColliderShape s);

		// The Rigidbody this collider moves with: on its own object or the nearest ancestor.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parentTransform)
				{
					List<Component> list = t.gameObject.components;
					for (int i = 0; i < list.Count; i++)
					{
						Rigidbody rb = list[i] as Rigidbody;
						if ((object)rb != null && !rb.destroyed)
						{
							return rb;
						}
					}
				}
				return null;
			}
		}

		internal static Vector3 WorldCenter(Transform t, Quaternion q, Vector3 scale, Vector3 center)
		{
			Vector3 p = t.position;
			return center.x == 0f && center.y == 0f && center.z == 0f ? p : p + q * Vector3.Scale(scale, center);
		}

		internal static float MaxAbs(Vector3 v)
		{
			return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void GetShape(ref ColliderShape s)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			s.kind = ColliderShape.Sphere;
			s.center = WorldCenter(t, t.rotation, scale, center);
			s.a = s.center;
			s.b = s.center;
			s.radius = Math.Abs(radius) * MaxAbs(scale);
			s.FinishBounds();
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void GetShape(ref ColliderShape s)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Quaternion q = t.rotation;
			float sx = Math.Abs(scale.x), sy = Math.Abs(scale.y), sz = Math.Abs(scale.z);
			Vector3 axis;
			float axisScale, radiusScale;
			if (direction == 0)
			{
				axis = Vector3.right;
				axisScale = sx;
				radiusScale = Math.Max(sy, sz);
			}
			else if (direction == 2)
			{
				axis = Vector3.forward;
				axisScale = sz;
				radiusScale = Math.Max(sx, sy);
			}
			else
			{
				axis = Vector3.up;
				axisScale = sy;
				radiusScale = Math.Max(sx, sz);
			}
			s.kind = ColliderShape.Capsule;
			s.center = WorldCenter(t, q, scale, center);
			s.radius = Math.Abs(radius) * radiusScale;
			float half = Math.Max(0f, Math.Abs(height) * axisScale / 2f - s.radius);
			Vector3 worldAxis = q * axis;
			s.a = s.center - worldAxis * half;
			s.b = s.center + worldAxis * half;
			s.FinishBounds();
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void GetShape(ref ColliderShape s)
		{
			Transform t = transform;
			Quaternion q = t.rotation;
			Vector3 scale = t.lossyScale;
			s.kind = ColliderShape.Box;
			s.center = WorldCenter(t, q, scale, center);
			s.a = s.center;
			s.b = s.center;
			s.radius = 0f;
			// The rotation's axes, straight from the quaternion.
			float x = q.x, y = q.y, z = q.z, w = q.w;
			s.ax = new Vector3(1f - 2f * (y * y + z * z), 2f * (x * y + w * z), 2f * (x * z - w * y));
			s.ay = new Vector3(2f * (x * y - w * z), 1f - 2f * (x * x + z * z), 2f * (y * z + w * x));
			s.az = new Vector3(2f * (x * z + w * y), 2f * (y * z - w * x), 1f - 2f * (x * x + y * y));
			s.half = new Vector3(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f, Math.Abs(size.z * scale.z) / 2f);
			s.FinishBounds();
		}
	}

	// A collider's solid in world space: a sphere or capsule (segment a..b swept by radius) or an oriented box.
	internal struct ColliderShape
	{
		public const int Sphere = 0;
		public const int Capsule = 1;
		public const int Box = 2;

		public int kind;
		public Vector3 center;
		public Vector3 a;
		public Vector3 b;
		public float radius;
		public Vector3 ax;
		public Vector3 ay;
		public Vector3 az;
		public Vector3 half;
		public Vector3 min;
		public Vector3 max;

		public void FinishBounds()
		{
			if (kind == Box)
			{
				Vector3 e = new Vector3(
					Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
					Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
					Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
				min = center - e;
				max = center + e;
			}
			else
			{
				Vector3 r = new Vector3(radius, radius, radius);
				min = new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)) - r;
				max = new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)) + r;
			}
		}

		public void Move(Vector3 d)
		{
			center += d;
			a += d;
			b += d;
			min += d;
			max += d;
		}

		public bool BoundsOverlap(ref ColliderShape o)
		{
			return min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y && min.z <= o.max.z && o.min.z <= max.z;
		}

		public Vector3 ClosestOnSegment(Vector3 p)
		{
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1e-12f)
			{
				return a;
			}
			float t = Vector3.Dot(p - a, ab) / len2;
			t = t < 0f ? 0f : t > 1f ? 1f : t;
			return a + ab * t;
		}

		// Signed distance from p to the solid: negative inside.
		public float Distance(Vector3 p)
		{
			if (kind == Box)
			{
				Vector3 d = p - center;
				float qx = Math.Abs(Vector3.Dot(d, ax)) - half.x;
				float qy = Math.Abs(Vector3.Dot(d, ay)) - half.y;
				float qz = Math.Abs(Vector3.Dot(d, az)) - half.z;
				float ox = Math.Max(qx, 0f), oy = Math.Max(qy, 0f), oz = Math.Max(qz, 0f);
				float outside = MathF.Sqrt(ox * ox + oy * oy + oz * oz);
				float inside = Math.Min(Math.Max(qx, Math.Max(qy, qz)), 0f);
				return outside + inside;
			}
			return (p - ClosestOnSegment(p)).magnitude - radius;
		}

		public static bool Overlap(ref ColliderShape s, ref ColliderShape o)
		{
			if (!s.BoundsOverlap(ref o))
			{
				return false;
			}
			if (s.kind == Sphere)
			{
				return o.Distance(s.center) <= s.radius;
			}
			if (o.kind == Sphere)
			{
				return s.Distance(o.center) <= o.radius;
			}
			// Two boxes count as overlapping whenever their axis-aligned world bounds overlap, so
			// rotated boxes can touch here without their solids meeting; Unity tests the boxes
			// themselves.
			if (s.kind == Box)
			{
				return o.kind == Box || RoundOverlap(ref o, ref s);
			}
			return RoundOverlap(ref s, ref o);
		}

		// A sphere or capsule against any solid: the least distance from its segment to the other's solid, found
		// by a golden-section search (signed distance to a convex solid is convex along a segment).
		private static bool RoundOverlap(ref ColliderShape round, ref ColliderShape other)
		{
			float r = round.radius;
			Vector3 ab = round.b - round.a;
			float length = ab.magnitude;
			if (length < 1e-6f)
			{
				return other.Distance(round.a) <= r;
			}
			// Distance changes no faster than along the segment: the middle point settles most cases.
			float middle = other.Distance(round.a + ab * 0.5f);
			if (middle <= r)
			{
				return true;
			}
			if (middle - length / 2f > r)
			{
				return false;
			}
			const float g = 0.618034f;
			float lo = 0f, hi = 1f;
			float m1 = hi - g, m2 = lo + g;
			float d1 = other.Distance(round.a + ab * m1);
			float d2 = other.Distance(round.a + ab * m2);
			float tolerance = 1e-4f / length;
			while (hi - lo > tolerance)
			{
				if (d1 <= r || d2 <= r)
				{
					return true;
				}
				if (d1 < d2)
				{
					hi = m2;
					m2 = m1;
					d2 = d1;
					m1 = hi - g * (hi - lo);
					d1 = other.Distance(round.a + ab * m1);
				}
				else
				{
					lo = m1;
					m1 = m2;
					d1 = d2;
					m2 = lo + g * (hi - lo);
					d2 = other.Distance(round.a + ab * m2);
				}
			}
			return Math.Min(d1, d2) <= r || other.Distance(round.a) <= r || other.Distance(round.b) <= r;
		}

		// Where a ray (unit direction) first enters the solid; none when it starts inside.
		public bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			if (kind == Box)
			{
				return RayBox(origin, dir, out distance, out normal);
			}
			if (Distance(origin) < 0f)
			{
				return false;
			}
			bool found = false;
			float t;
			Vector3 n;
			if (RaySphere(origin, dir, a, radius, out t, out n))
			{
				found = true;
				distance = t;
				normal = n;
			}
			Vector3 ab = b - a;
			float len = ab.magnitude;
			if (len < 1e-6f)
			{
				return found;
			}
			if (RaySphere(origin, dir, b, radius, out t, out n) && (!found || t < distance))
			{
				found = true;
				distance = t;
				normal = n;
			}
			// The cylinder between the two caps.
			Vector3 u = ab / len;
			Vector3 w = origin - a;
			Vector3 dp = dir - u * Vector3.Dot(dir, u);
			Vector3 wp = w - u * Vector3.Dot(w, u);
			float qa = Vector3.Dot(dp, dp);
			if (qa > 1e-12f)
			{
				float qb = Vector3.Dot(wp, dp);
				float qc = Vector3.Dot(wp, wp) - radius * radius;
				float h = qb * qb - qa * qc;
				if (h >= 0f)
				{
					t = (-qb - MathF.Sqrt(h)) / qa;
					float along = Vector3.Dot(w + dir * t, u);
					if (t >= 0f && along >= 0f && along <= len && (!found || t < distance))
					{
						found = true;
						distance = t;
						Vector3 p = origin + dir * t;
						normal = (p - (a + u * along)).normalized;
					}
				}
			}
			return found;
		}

		private static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 c, float r, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			Vector3 oc = origin - c;
			float qb = Vector3.Dot(oc, dir);
			float qc = oc.sqrMagnitude - r * r;
			float h = qb * qb - qc;
			if (qc < 0f || h < 0f)
			{
				return false;
			}
			t = -qb - MathF.Sqrt(h);
			if (t < 0f)
			{
				return false;
			}
			normal = r > 0f ? (origin + dir * t - c) / r : -dir;
			return true;
		}

		// Slab test in the box's own frame.
		private bool RayBox(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 d = origin - center;
			float lox = Vector3.Dot(d, ax), loy = Vector3.Dot(d, ay), loz = Vector3.Dot(d, az);
			if (Math.Abs(lox) < half.x && Math.Abs(loy) < half.y && Math.Abs(loz) < half.z)
			{
				return false;
			}
			float ldx = Vector3.Dot(dir, ax), ldy = Vector3.Dot(dir, ay), ldz = Vector3.Dot(dir, az);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 entry = Vector3.zero;
			if (!Slab(lox, ldx, half.x, ax, ref tmin, ref tmax, ref entry)
				|| !Slab(loy, ldy, half.y, ay, ref tmin, ref tmax, ref entry)
				|| !Slab(loz, ldz, half.z, az, ref tmin, ref tmax, ref entry))
			{
				return false;
			}
			if (tmin > tmax || tmin < 0f)
			{
				return false;
			}
			distance = tmin;
			normal = entry;
			return true;
		}

		private static bool Slab(float lo, float ld, float h, Vector3 axis, ref float tmin, ref float tmax, ref Vector3 entry)
		{
			if (Math.Abs(ld) < 1e-9f)
			{
				return Math.Abs(lo) <= h;
			}
			float t1 = (-h - lo) / ld;
			float t2 = (h - lo) / ld;
			if (t1 > t2)
			{
				float x = t1;
				t1 = t2;
				t2 = x;
			}
			if (t1 > tmin)
			{
				tmin = t1;
				entry = ld > 0f ? -axis : axis;
			}
			if (t2 < tmax)
			{
				tmax = t2;
			}
			return tmin <= tmax;
		}
	}

	/// <summary>
	/// Only velocity and gravity use take part in the step below: there is no mass, drag, rotation
	/// or kinematic mode, unlike Unity's Rigidbody.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public class Collision
	{
		private readonly Collider other;

		internal Collision(Collider other)
		{
			this.other = other;
		}

		public Collider collider
		{
			get { return other; }
		}

		/// <summary>
		/// Here gameObject and transform are always those of the collider itself; Unity gives those
		/// of the other side's Rigidbody when it has one.
		/// </summary>
		public GameObject gameObject
		{
			get { return other.gameObject; }
		}

		public Transform transform
		{
			get { return other.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return other.attachedRigidbody; }
		}
	}

	public struct Ray
	{
		private Vector3 rayOrigin;
		private Vector3 rayDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			rayOrigin = origin;
			rayDirection = direction.normalized;
		}

		public Vector3 origin
		{
			get { return rayOrigin; }
			set { rayOrigin = value; }
		}

		public Vector3 direction
		{
			get { return rayDirection; }
			set { rayDirection = value.normalized; }
		}

	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		/// <summary>
		/// Gives the collider's transform; Unity's RaycastHit.transform gives the hit Rigidbody's
		/// transform when there is one.
		/// </summary>
		public Transform transform
		{
			get { return collider ? collider.transform : null; }
		}

		public Rigidbody rigidbody
		{
			get { return collider ? collider.attachedRigidbody : null; }
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		private const int EnterBit = 1;
		private const int StayBit = 2;
		private const int ExitBit = 4;
		private const int CollisionBit = 8;

		// This frame's snapshot of the colliders in play, with their world shapes.
		private static Collider[] snap = new Collider[64];
		private static ColliderShape[] shapes = new ColliderShape[64];
		private static Rigidbody[] bodies = new Rigidbody[64];
		private static int[] marks = new int[64];
		private static float[] keys = new float[64];
		private static int[] sorted = new int[64];
		private static float[] triggerKeys = new float[64];
		private static int[] sortedTriggers = new int[64];
		private static int count;
		private static int stamp;
		private static int mark;
		private static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
		private static readonly List<int> ownSolid = new List<int>();
		private static readonly List<int> ownAll = new List<int>();
		private static readonly List<Collider> found = new List<Collider>();
		private static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();
		private static Dictionary<long, Pair> touchingBefore = new Dictionary<long, Pair>();
		private static readonly List<Pair> touchingList = new List<Pair>();
		private static readonly Comparison<Pair> pairOrder = (x, y) => x.a.order != y.a.order ? x.a.order.CompareTo(y.a.order) : x.b.order.CompareTo(y.b.order);
		private static HashSet<long> contacts = new HashSet<long>();
		private static HashSet<long> contactsBefore = new HashSet<long>();
		private static readonly Dictionary<Type, int> handlers = new Dictionary<Type, int>();

		private struct Pair
		{
			public Collider a;
			public Collider b;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f || maxDistance < 0f)
			{
				return false;
			}
			bool any = false;
			float best = maxDistance;
			ColliderShape s = default(ColliderShape);
			List<Component> all = Engine.components;
			for (int i = 0; i < all.Count; i++)
			{
				Collider col = all[i] as Collider;
				if (!Queryable(col, layerMask))
				{
					continue;
				}
				col.GetShape(ref s);
				float t;
				Vector3 n;
				if (s.Raycast(origin, dir, out t, out n) && (any ? t < best : t <= best))
				{
					any = true;
					best = t;
					hitInfo.point = origin + dir * t;
					hitInfo.normal = n;
					hitInfo.distance = t;
					hitInfo.collider = col;
				}
			}
			return any;
		}

		public static bool Linecast(Vector3 start, Vector3 end)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 d = end - start;
			float length = d.magnitude;
			if (length < 1e-6f)
			{
				hitInfo = default(RaycastHit);
				return false;
			}
			return Raycast(start, d / length, out hitInfo, length, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return OverlapSphere(position, radius, DefaultRaycastLayers);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			ColliderShape sphere = default(ColliderShape);
			sphere.kind = ColliderShape.Sphere;
			sphere.center = position;
			sphere.a = position;
			sphere.b = position;
			sphere.radius = Math.Abs(radius);
			sphere.FinishBounds();
			ColliderShape s = default(ColliderShape);
			found.Clear();
			List<Component> all = Engine.components;
			for (int i = 0; i < all.Count; i++)
			{
				Collider col = all[i] as Collider;
				if (!Queryable(col, layerMask))
				{
					continue;
				}
				col.GetShape(ref s);
				if (ColliderShape.Overlap(ref sphere, ref s))
				{
					found.Add(col);
				}
			}
			Collider[] result = found.ToArray();
			found.Clear();
			return result;
		}

		private static bool Queryable(Collider col, int layerMask)
		{
			return (object)col != null && col.enabled && !col.destroyed && (layerMask & (1 << col.gameObject.layer)) != 0 && col.gameObject.activeInHierarchy;
		}

		// Each frame: rigidbodies move (or stop against what they would hit), then trigger pairs are tracked.
		internal static void EngineStep()
		{
			HashSet<long> swap = contactsBefore;
			contactsBefore = contacts;
			contacts = swap;
			contacts.Clear();
			TakeSnapshot();
			rigidbodies.Clear();
			List<Component> all = Engine.components;
			for (int i = 0; i < all.Count; i++)
			{
				Rigidbody rb = all[i] as Rigidbody;
				if ((object)rb != null && rb.gameObject.activeInHierarchy)
				{
					rigidbodies.Add(rb);
				}
			}
			bool changed = false;
			for (int i = 0; i < rigidbodies.Count; i++)
			{
				if (Advance(rigidbodies[i]))
				{
					changed = true;
				}
			}
			rigidbodies.Clear();
			if (changed)
			{
				TakeSnapshot();
			}
			Triggers();
		}

		private static void TakeSnapshot()
		{
			stamp++;
			count = 0;
			List<Component> all = Engine.components;
			for (int i = 0; i < all.Count; i++)
			{
				Collider col = all[i] as Collider;
				if ((object)col == null || !col.enabled || col.destroyed || !col.gameObject.activeInHierarchy)
				{
					continue;
				}
				if (count == snap.Length)
				{
					int size = count * 2;
					Array.Resize(ref snap, size);
					Array.Resize(ref shapes, size);
					Array.Resize(ref bodies, size);
					Array.Resize(ref marks, size);
					Array.Resize(ref keys, size);
					Array.Resize(ref sorted, size);
					Array.Resize(ref triggerKeys, size);
					Array.Resize(ref sortedTriggers, size);
				}
				snap[count] = col;
				col.GetShape(ref shapes[count]);
				bodies[count] = col.attachedRigidbody;
				marks[count] = 0;
				col.snapIndex = count;
				col.snapStamp = stamp;
				count++;
			}
			for (int i = count; i < snap.Length && (object)snap[i] != null; i++)
			{
				snap[i] = null;
				bodies[i] = null;
			}
		}

		// One rigidbody's step; true when it came into a new contact (messages were sent).
		private static bool Advance(Rigidbody rb)
		{
			if (rb.destroyed || !rb.gameObject.activeInHierarchy)
			{
				return false;
			}
			// Physics runs once per frame with that frame's deltaTime; Unity steps physics at the
			// fixed timestep, which can mean no step or several steps in one frame.
			float dt = Time.deltaTime;
			if (rb.useGravity)
			{
				rb.velocity += gravity * dt;
			}
			Vector3 delta = rb.velocity * dt;
			if (delta.sqrMagnitude == 0f)
			{
				return false;
			}
			mark++;
			ownSolid.Clear();
			ownAll.Clear();
			CollectOwn(rb.transform);
			// Small colliders moving fast are checked at a few points along the step.
			float smallest = float.PositiveInfinity;
			for (int k = 0; k < ownSolid.Count; k++)
			{
				ColliderShape s = shapes[ownSolid[k]];
				float size = s.kind == ColliderShape.Box ? Math.Min(s.half.x, Math.Min(s.half.y, s.half.z)) : s.radius;
				smallest = Math.Min(smallest, Math.Max(size, 0.05f));
			}
			int steps = ownSolid.Count == 0 ? 1 : Math.Min(8, Math.Max(1, (int)Math.Ceiling(delta.magnitude / smallest)));
			int mine = -1, other = -1;
			int blocked = 0;
			for (int step = 1; step <= steps && blocked == 0; step++)
			{
				if (FirstHit(delta * ((float)step / steps), out mine, out other))
				{
					blocked = step;
				}
			}
			if (blocked == 0)
			{
				MoveBody(rb, delta);
				return false;
			}
			// On a hit the whole velocity is dropped and the body stops, with no bounce, no
			// sliding and no push on the other side. Unity resolves the contact with restitution
			// and friction and keeps the tangential motion.
			rb.velocity = Vector3.zero;
			Collider a = snap[mine];
			Collider b = snap[other];
			long key = a.order < b.order ? ((long)a.order << 32) | (uint)b.order : ((long)b.order << 32) | (uint)a.order;
			contacts.Add(key);
			if (contactsBefore.Contains(key))
			{
				// Still resting against what stopped it: one Enter per contact.
				return false;
			}
			// Come to rest just short of the contact, so the next frame still finds it.
			float lo = (blocked - 1f) / steps, hi = (float)blocked / steps;
			int m, o;
			for (int k = 0; k < 12; k++)
			{
				float mid = (lo + hi) / 2f;
				if (FirstHit(delta * mid, out m, out o))
				{
					hi = mid;
				}
				else
				{
					lo = mid;
				}
			}
			if (lo > 0f)
			{
				MoveBody(rb, delta * lo);
			}
			// Only OnCollisionEnter is ever sent, and only when a moving body is stopped; Unity
			// also sends OnCollisionStay and OnCollisionExit.
			Notify(rb.gameObject, CollisionBit, "OnCollisionEnter", new Collision(b));
			Notify(b.gameObject, CollisionBit, "OnCollisionEnter", new Collision(a));
			return true;
		}

		// Would the body's solid colliders, moved by d, overlap another solid collider they don't overlap now?
		private static bool FirstHit(Vector3 d, out int mine, out int other)
		{
			for (int k = 0; k < ownSolid.Count; k++)
			{
				int i = ownSolid[k];
				ColliderShape moved = shapes[i];
				moved.Move(d);
				for (int j = 0; j < count; j++)
				{
					if (marks[j] == mark || snap[j].isTrigger)
					{
						continue;
					}
					if (ColliderShape.Overlap(ref moved, ref shapes[j]) && !ColliderShape.Overlap(ref shapes[i], ref shapes[j]))
					{
						mine = i;
						other = j;
						return true;
					}
				}
			}
			mine = -1;
			other = -1;
			return false;
		}

		private static void MoveBody(Rigidbody rb, Vector3 d)
		{
			rb.transform.position += d;
			for (int k = 0; k < ownAll.Count; k++)
			{
				shapes[ownAll[k]].Move(d);
			}
		}

		private static void CollectOwn(Transform t)
		{
			List<Component> list = t.gameObject.components;
			for (int i = 0; i < list.Count; i++)
			{
				Collider col = list[i] as Collider;
				if ((object)col != null && col.snapStamp == stamp && (object)snap[col.snapIndex] == col)
				{
					marks[col.snapIndex] = mark;
					ownAll.Add(col.snapIndex);
					if (!col.isTrigger)
					{
						ownSolid.Add(col.snapIndex);
					}
				}
			}
			for (int i = 0; i < t.children.Count; i++)
			{
				CollectOwn(t.children[i]);
			}
		}

		// Pairs where one side is a trigger. Broad phase along x or z (whichever the colliders spread over more):
		// each trigger against the colliders that start inside its span, and each collider against the triggers
		// that start inside its span.
		private static void Triggers()
		{
			Dictionary<long, Pair> swap = touchingBefore;
			touchingBefore = touching;
			touching = swap;
			touching.Clear();
			touchingList.Clear();
			float loX = float.PositiveInfinity, hiX = float.NegativeInfinity, loZ = float.PositiveInfinity, hiZ = float.NegativeInfinity;
			for (int i = 0; i < count; i++)
			{
				loX = Math.Min(loX, shapes[i].center.x);
				hiX = Math.Max(hiX, shapes[i].center.x);
				loZ = Math.Min(loZ, shapes[i].center.z);
				hiZ = Math.Max(hiZ, shapes[i].center.z);
			}
			bool alongX = hiX - loX >= hiZ - loZ;
			int triggers = 0;
			for (int i = 0; i < count; i++)
			{
				sorted[i] = i;
				keys[i] = alongX ? shapes[i].min.x : shapes[i].min.z;
				if (snap[i].isTrigger)
				{
					sortedTriggers[triggers] = i;
					triggerKeys[triggers] = keys[i];
					triggers++;
				}
			}
			if (triggers == 0)
			{
				SendTriggerMessages();
				return;
			}
			Array.Sort(keys, sorted, 0, count);
			Array.Sort(triggerKeys, sortedTriggers, 0, triggers);
			for (int tt = 0; tt < triggers; tt++)
			{
				int t = sortedTriggers[tt];
				float reach = alongX ? shapes[t].max.x : shapes[t].max.z;
				for (int jj = LowerBound(keys, count, triggerKeys[tt], false); jj < count && keys[jj] <= reach; jj++)
				{
					TryPair(t, sorted[jj]);
				}
			}
			for (int ii = 0; ii < count; ii++)
			{
				int i = sorted[ii];
				float reach = alongX ? shapes[i].max.x : shapes[i].max.z;
				for (int tt = LowerBound(triggerKeys, triggers, keys[ii], true); tt < triggers && triggerKeys[tt] <= reach; tt++)
				{
					TryPair(sortedTriggers[tt], i);
				}
			}
			touchingList.Sort(pairOrder);
			SendTriggerMessages();
		}

		// The first index whose key is >= value (> value when strict).
		private static int LowerBound(float[] sortedKeys, int n, float value, bool strict)
		{
			int lo = 0, hi = n;
			while (lo < hi)
			{
				int mid = (lo + hi) >> 1;
				if (sortedKeys[mid] < value || strict && sortedKeys[mid] == value)
				{
					lo = mid + 1;
				}
				else
				{
					hi = mid;
				}
			}
			return lo;
		}

		/// <summary>
		/// A trigger pairs with any collider on another object and body, whether or not either has
		/// a Rigidbody. Unity sends trigger messages only when at least one side has a Rigidbody or
		/// CharacterController.
		/// </summary>
		private static void TryPair(int i, int j)
		{
			Collider ci = snap[i];
			Collider cj = snap[j];
			if ((object)ci.gameObject == cj.gameObject || (object)bodies[i] != null && (object)bodies[i] == bodies[j])
			{
				return;
			}
			if (!shapes[i].BoundsOverlap(ref shapes[j]))
			{
				return;
			}
			Pair p = ci.order < cj.order ? new Pair { a = ci, b = cj } : new Pair { a = cj, b = ci };
			long key = Key(p);
			if (touching.ContainsKey(key) || !ColliderShape.Overlap(ref shapes[i], ref shapes[j]))
			{
				return;
			}
			touching[key] = p;
			touchingList.Add(p);
		}

		private static void SendTriggerMessages()
		{
			for (int i = 0; i < touchingList.Count; i++)
			{
				Pair p = touchingList[i];
				bool stay = touchingBefore.ContainsKey(Key(p));
				Tell(p, stay ? StayBit : EnterBit, stay ? "OnTriggerStay" : "OnTriggerEnter");
			}
			foreach (KeyValuePair<long, Pair> kv in touchingBefore)
			{
				if (!touching.ContainsKey(kv.Key) && Present(kv.Value.a) && Present(kv.Value.b))
				{
					Tell(kv.Value, ExitBit, "OnTriggerExit");
				}
			}
		}

		private static long Key(Pair p)
		{
			return ((long)p.a.order << 32) | (uint)p.b.order;
		}

		private static bool Present(Collider c)
		{
			return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
		}

		private static void Tell(Pair p, int bit, string method)
		{
			TellSide(p.a, p.b, bit, method);
			TellSide(p.b, p.a, bit, method);
		}

		private static void TellSide(Collider self, Collider other, int bit, string method)
		{
			Notify(self.gameObject, bit, method, other);
			Rigidbody rb = self.snapStamp == stamp && (object)snap[self.snapIndex] == self ? bodies[self.snapIndex] : self.attachedRigidbody;
			if ((object)rb != null && (object)rb.gameObject != self.gameObject)
			{
				Notify(rb.gameObject, bit, method, other);
			}
		}

		// SendMessage, skipped when no script on the object has the method (keeps the per-frame cost low).
		private static void Notify(GameObject go, int bit, string method, object argument)
		{
			List<Component> list = go.components;
			for (int i = 0; i < list.Count; i++)
			{
				Component c = list[i];
				if (c is MonoBehaviour && !c.destroyed && (Handlers(c.GetType()) & bit) != 0)
				{
					Engine.SendToObject(go, method, argument);
					return;
				}
			}
		}

		private static int Handlers(Type type)
		{
			int bits;
			if (handlers.TryGetValue(type, out bits))
			{
				return bits;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					switch (m.Name)
					{
						case "OnTriggerEnter":
							bits |= EnterBit;
							break;
						case "OnTriggerStay":
							bits |= StayBit;
							break;
						case "OnTriggerExit":
							bits |= ExitBit;
							break;
						case "OnCollisionEnter":
							bits |= CollisionBit;
							break;
					}
				}
			}
			handlers[type] = bits;
			return bits;
		}
	}
}
