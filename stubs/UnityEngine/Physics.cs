// Plain stand-in for the Unity engine: box/sphere colliders and CharacterController as world bounds, Move with push-out and triggers, sphere casts, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		/// <summary>The built-in layers, and a new layer (from 8) for each new name.</summary>
		public static int NameToLayer(string layerName)
		{
			if (layers.Count == 0) Reset();
			// An unknown name is given the next free layer from 8 here: the first new name gets 8
			// + 4 - 4 = 8 and the next gets 9. Unity returns -1 for a name not set up in its tag
			// manager.
			if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = 8 + layers.Count - 4;
			return layer;
		}
		internal static void Reset()
		{
			layers.Clear();
			layers["Default"] = 0; layers["TransparentFX"] = 1; layers["Ignore Raycast"] = 2; layers["Water"] = 4;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		internal Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class ControllerColliderHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal bool Live { get { return enabled && !destroyed && gameObject.isActive; } }

		internal static Vector3 AbsScale(Transform t) { Vector3 s = t.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		/// <summary>The axis-aligned bounds of a box under the transform.</summary>
		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			Bounds b = new Bounds(t.TransformPoint(center - size * 0.5f), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f))));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds() { return BoxBounds(transform, center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds WorldBounds()
		{
			Vector3 s = AbsScale(transform);
			float r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		[NonSerialized] readonly HashSet<Collider> triggers = new HashSet<Collider>();

		internal override Bounds WorldBounds()
		{
			Vector3 s = AbsScale(transform);
			float r = radius * Math.Max(s.x, s.z);
			return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(r * 2f, Math.Max(height * s.y, r * 2f), r * 2f));
		}

		/// <summary>Moves, then pushes out of the solid colliders it newly overlaps; sends OnControllerColliderHit and trigger messages.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			List<Collider> others = Physics.Colliders(-1);
			HashSet<Collider> startedInside = new HashSet<Collider>();
			Bounds before = WorldBounds();
			foreach (Collider c in others) if (Physics.Penetration(before, c.WorldBounds()).sqrMagnitude > 1e-4f) startedInside.Add(c);
			// The controller is moved the whole way and then pushed out box against box. Unity's
			// controller sweeps its capsule along the motion and slides along what it hits, so a
			// fast move can pass through a thin collider here but not in Unity.
			transform.position += motion;
			CollisionFlags flags = CollisionFlags.None;
			foreach (Collider c in others)
			{
				if (c.isTrigger || c == this || c.transform.root == transform.root || startedInside.Contains(c) || !c.Live) continue;
				Vector3 push = Physics.Penetration(WorldBounds(), c.WorldBounds());
				if (push == Vector3.zero) continue;
				transform.position += push * 1.001f;
				flags |= push.y > 0f ? CollisionFlags.Below : push.y < 0f ? CollisionFlags.Above : CollisionFlags.Sides;
				ControllerColliderHit hit = new ControllerColliderHit
				{
					normal = push.normalized, point = c.WorldBounds().ClosestPoint(transform.position)
				};
				gameObject.Deliver("OnControllerColliderHit", hit);
				if (!Live) break;
			}
			if (Live) UpdateTriggers(others);
			return flags;
		}

		internal void UpdateTriggers(List<Collider> others)
		{
			Bounds me = WorldBounds();
			foreach (Collider c in others)
			{
				if (!c.isTrigger || c == this || !c.Live) continue;
				// Only enter and exit are sent here, while Unity also sends OnTriggerStay on each
				// physics step while they overlap.
				if (me.Intersects(c.WorldBounds()) && triggers.Add(c)) Touch(c, "OnTriggerEnter");
			}
			foreach (Collider c in new List<Collider>(triggers))
			{
				if (!c) { triggers.Remove(c); continue; }
				if (c.Live && me.Intersects(c.WorldBounds())) continue;
				triggers.Remove(c);
				Touch(c, "OnTriggerExit");
			}
		}

		void Touch(Collider trigger, string message)
		{
			trigger.gameObject.Deliver(message, this);
			if (!destroyed) gameObject.Deliver(message, trigger);
		}
	}

	public static class Physics
	{
		/// <summary>The physics step: controllers standing in triggers get their enter and exit messages without moving.</summary>
		internal static void Step()
		{
			List<Collider> all = Colliders(-1);
			// Only character controllers take part in trigger messages here, while in Unity other
			// colliders also raise them when a rigidbody is involved.
			foreach (Collider c in all) if (c is CharacterController cc && cc.Live) cc.UpdateTriggers(all);
		}

		internal static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.isActive && (layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.components)
						if (c is Collider col && col.Live) list.Add(col);
			return list;
		}

		/// <summary>The smallest move that takes box a out of box b (zero when they do not overlap).</summary>
		internal static Vector3 Penetration(Bounds a, Bounds b)
		{
			float best = float.MaxValue;
			Vector3 push = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				float up = b.max[axis] - a.min[axis], down = a.max[axis] - b.min[axis];
				if (up <= 0f || down <= 0f) return Vector3.zero;
				float depth = Math.Min(up, down);
				if (depth >= best) continue;
				best = depth;
				push = Vector3.zero;
				push[axis] = up < down ? up : -down;
			}
			return push;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (RaycastHit h in Cast(origin, radius, direction, distance, layerMask))
				if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
			return any;
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			return Cast(origin, radius, direction, distance, layerMask).ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask).FindAll(c => (c.WorldBounds().ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}

		/// <summary>Sweeps a sphere along the ray against every collider's bounds grown by the radius; colliders it starts in are not hit.</summary>
		static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders(layerMask))
			{
				// Each collider counts as its axis-aligned bounds box, so a rotated box or a
				// sphere is hit early near its box corners, while Unity casts against the real
				// shape.
				Bounds b = c.WorldBounds();
				b.extents += new Vector3(radius, radius, radius);
				float enter = float.MinValue, exit = float.MaxValue;
				int enterAxis = 0;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					if (Math.Abs(d[axis]) < 1e-8f) { miss = origin[axis] < b.min[axis] || origin[axis] > b.max[axis]; continue; }
					float t1 = (b.min[axis] - origin[axis]) / d[axis], t2 = (b.max[axis] - origin[axis]) / d[axis];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > enter) { enter = t1; enterAxis = axis; }
					exit = Math.Min(exit, t2);
					miss = enter > exit;
				}
				if (miss || enter < 0f || enter > distance) continue;
				Vector3 normal = Vector3.zero;
				normal[enterAxis] = d[enterAxis] > 0f ? -1f : 1f;
				hits.Add(new RaycastHit { distance = enter, normal = normal, point = origin + d * enter - normal * radius, collider = c });
			}
			return hits;
		}
	}
}
