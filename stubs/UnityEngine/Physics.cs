// Stand-in for Unity's physics: not the real UnityEngine (nor PhysX). Plain axis-aligned boxes:
// bodies fall and move by their velocity, overlapping colliders get trigger and collision
// messages, what moves down onto a solid collider stops on its top, rays hit the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public abstract Bounds bounds { get; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>The world box around the turned and scaled collider box.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
						new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
					min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
					max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public sealed class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center = Vector3.zero;

		/// <summary>An upright box, radius wide each way and height tall.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(2 * radius * Math.Abs(scale.x), height * Math.Abs(scale.y), 2 * radius * Math.Abs(scale.z)));
			}
		}

		/// <summary>True while its bottom rests on the top of a solid collider beneath it.</summary>
		public bool isGrounded
		{
			get
			{
				Bounds own = bounds;
				return Physics.Solids(this).Any(c => Physics.OverlapFlat(own, c.bounds) && Math.Abs(c.bounds.max.y - own.min.y) <= 0.01f);
			}
		}

		public void Move(Vector3 motion)
		{
			transform.position += motion;
			if (motion.y < 0)
				Physics.Land(this, motion.y);
		}
	}

	public sealed class Rigidbody : Component
	{
		internal Vector3 force;
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;

		/// <summary>A force the next physics step turns into velocity (every body weighs 1).</summary>
		public void AddForce(Vector3 force) { this.force += force; }
	}

	public sealed class Collision
	{
		public readonly Collider collider;
		internal Collision(Collider collider) { this.collider = collider; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		const float Skin = 1e-4f;

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

		static bool Active(Collider c) { return !c.destroyed && c.enabled && c.gameObject.Live; }

		static List<Collider> Colliders() { return Engine.Live().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList(); }

		/// <summary>The enabled, non-trigger colliders of other objects.</summary>
		internal static IEnumerable<Collider> Solids(Collider own) { return Colliders().Where(c => !c.isTrigger && c.gameObject != own.gameObject); }

		static bool Overlap(float aMin, float aMax, float bMin, float bMax) { return aMin < bMax - Skin && aMax > bMin + Skin; }

		internal static bool OverlapFlat(Bounds a, Bounds b)
		{
			return Overlap(a.min.x, a.max.x, b.min.x, b.max.x) && Overlap(a.min.z, a.max.z, b.min.z, b.max.z);
		}

		static bool Overlap(Bounds a, Bounds b) { return OverlapFlat(a, b) && Overlap(a.min.y, a.max.y, b.min.y, b.max.y); }

		/// <summary>After a move down by dy, sets the collider on the top of the highest solid it went into.</summary>
		internal static bool Land(Collider own, float dy)
		{
			Bounds moved = own.bounds;
			float oldBottom = moved.min.y - dy;
			float top = float.MinValue;
			foreach (Collider c in Solids(own))
			{
				Bounds b = c.bounds;
				if (OverlapFlat(moved, b) && b.max.y > moved.min.y && b.max.y <= oldBottom + Skin)
					top = Math.Max(top, b.max.y);
			}
			if (top == float.MinValue)
				return false;
			own.transform.position += new Vector3(0, top - moved.min.y, 0);
			return true;
		}

		/// <summary>One physics step: FixedUpdate, bodies, then the messages of the overlapping pairs.</summary>
		internal static void Step()
		{
			Engine.Send("FixedUpdate");
			float dt = Time.deltaTime;
			foreach (Rigidbody body in Engine.Live().SelectMany(g => g.components).OfType<Rigidbody>().ToList())
			{
				if (body.isKinematic)
					continue;
				if (body.useGravity)
					body.velocity += gravity * dt;
				body.velocity += body.force * dt;
				body.force = Vector3.zero;
				Vector3 motion = body.velocity * dt;
				body.transform.position += motion;
				Collider own = body.collider;
				if (motion.y < 0 && own != null && own.enabled && !own.isTrigger && Land(own, motion.y))
					body.velocity.y = 0;
			}

			List<Collider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !Active(a) || !Active(b) || !Overlap(a.bounds, b.bounds))
						continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					touching.Add(pair);
					bool entered = !contacts.Contains(pair);
					if (a.isTrigger || b.isTrigger)
					{
						string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
						Engine.Send(a.gameObject, message, b);
						Engine.Send(b.gameObject, message, a);
					}
					else
					{
						string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
						Engine.Send(a.gameObject, message, new Collision(b));
						Engine.Send(b.gameObject, message, new Collision(a));
					}
				}
			foreach (Tuple<Collider, Collider> pair in contacts)
				if (!touching.Contains(pair) && Active(pair.Item1) && Active(pair.Item2) && (pair.Item1.isTrigger || pair.Item2.isTrigger))
				{
					Engine.Send(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
					Engine.Send(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
				}
			contacts.Clear();
			contacts.UnionWith(touching);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, -1);
		}

		/// <summary>The nearest enabled collider on a layer in the mask whose box the ray enters
		/// within maxDistance; colliders that hold the origin are passed over.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float nearest = maxDistance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float t;
				if (Enters(c.bounds, origin, d, out t) && t <= nearest)
				{
					nearest = t;
					hitInfo = new RaycastHit { collider = c };
					found = true;
				}
			}
			return found;
		}

		static bool Enters(Bounds b, Vector3 o, Vector3 d, out float t)
		{
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
			float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			float near = float.MinValue, far = float.MaxValue;
			t = 0;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(dir[axis]) < 1e-8f)
				{
					if (origin[axis] < min[axis] || origin[axis] > max[axis])
						return false;
					continue;
				}
				float t1 = (min[axis] - origin[axis]) / dir[axis], t2 = (max[axis] - origin[axis]) / dir[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near >= 0 && far >= near;
		}
	}
}
