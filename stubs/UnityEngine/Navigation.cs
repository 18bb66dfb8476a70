// Stand-in for Unity (UnityEngine): the nav mesh as the scene's declared floor rectangles, and agents that walk straight on it. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position;
		public bool hit;
		public float distance;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		private struct Floor
		{
			public Rect area;
			public float height;
		}

		private static readonly List<Floor> floors = new List<Floor>();

		// Host-only: a walkable rectangle, area in world x (x..x+width) and z (y..y+height), at the given height.
		public static void AddFloor(Rect area, float height)
		{
			floors.Add(new Floor { area = area, height = height });
		}

		internal static void Clear()
		{
			floors.Clear();
		}

		/// <summary>
		/// areaMask is ignored and every declared floor counts; Unity samples only the areas in the
		/// mask.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = default(NavMeshHit);
			float distance;
			if (!Nearest(sourcePosition, out hit.position, out distance))
			{
				hit.position = sourcePosition;
				hit.distance = float.PositiveInfinity;
				return false;
			}
			hit.distance = distance;
			hit.hit = distance <= maxDistance;
			return hit.hit;
		}

		// The nearest floor point (by 3D distance); false when the scene declared no floor.
		internal static bool Nearest(Vector3 p, out Vector3 point, out float distance)
		{
			point = p;
			distance = float.PositiveInfinity;
			for (int i = 0; i < floors.Count; i++)
			{
				Rect r = floors[i].area;
				Vector3 q = new Vector3(Mathf.Clamp(p.x, r.xMin, r.xMax), floors[i].height, Mathf.Clamp(p.z, r.yMin, r.yMax));
				float d = (q - p).magnitude;
				if (d < distance)
				{
					distance = d;
					point = q;
				}
			}
			return floors.Count > 0;
		}

		internal static Vector3 Nearest(Vector3 p)
		{
			Vector3 point;
			float distance;
			Nearest(p, out point, out distance);
			return point;
		}

		// Each frame: every live agent walks straight toward its destination.
		internal static void EngineStep()
		{
			List<Component> all = Engine.components;
			for (int i = 0; i < all.Count; i++)
			{
				NavMeshAgent agent = all[i] as NavMeshAgent;
				if ((object)agent != null && agent.live)
				{
					agent.Walk(Time.deltaTime);
				}
			}
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float baseOffset;
		[NonSerialized] private Vector3 navPosition;
		[NonSerialized] private Vector3 target;
		[NonSerialized] private Vector3 moved;
		[NonSerialized] private bool targetSet;
		[NonSerialized] private bool snapPending;

		public Vector3 velocity
		{
			get { return moved; }
		}

		public bool SetDestination(Vector3 position)
		{
			Vector3 point;
			float distance;
			bool ok = NavMesh.Nearest(position, out point, out distance);
			target = point;
			targetSet = true;
			return ok;
		}

		public bool Warp(Vector3 position)
		{
			Vector3 point;
			float distance;
			bool ok = NavMesh.Nearest(position, out point, out distance);
			navPosition = point;
			target = point;
			targetSet = false;
			snapPending = false;
			moved = Vector3.zero;
			transform.position = navPosition + Vector3.up * baseOffset;
			return ok;
		}

		internal override void OnEngineEnable()
		{
			Snap();
			target = navPosition;
			targetSet = false;
			moved = Vector3.zero;
			transform.position = navPosition + Vector3.up * baseOffset;
			// A scene may place the object (or declare its floor) after adding the agent: snap again at the first step.
			snapPending = true;
		}

		internal override void OnEngineDisable()
		{
			moved = Vector3.zero;
		}

		private void Snap()
		{
			navPosition = NavMesh.Nearest(transform.position - Vector3.up * baseOffset);
		}

		internal void Walk(float dt)
		{
			if (snapPending)
			{
				snapPending = false;
				Snap();
				if (!targetSet)
				{
					target = navPosition;
				}
			}
			moved = Vector3.zero;
			float dx = target.x - navPosition.x;
			float dz = target.z - navPosition.z;
			float distance = MathF.Sqrt(dx * dx + dz * dz);
			// The agent moves at full speed from the first frame, stops exactly on the target and
			// turns at once to face its step. Unity's agent accelerates, brakes by its
			// acceleration, honours stoppingDistance and turns at angularSpeed.
			float step = speed * dt;
			if (distance > 1e-5f && step > 0f)
			{
				float f = Math.Min(step, distance) / distance;
				Vector3 next = new Vector3(navPosition.x + dx * f, navPosition.y, navPosition.z + dz * f);
				if (step >= distance)
				{
					next.x = target.x;
					next.z = target.z;
				}
				next.y = NavMesh.Nearest(next).y;
				Vector3 d = next - navPosition;
				navPosition = next;
				moved = d / dt;
				Vector3 flat = new Vector3(d.x, 0f, d.z);
				if (flat.sqrMagnitude > 1e-12f)
				{
					transform.rotation = Quaternion.LookRotation(flat);
				}
			}
			transform.position = navPosition + Vector3.up * baseOffset;
		}
	}

	public class NavMeshObstacle : Behaviour
	{
	}
}
