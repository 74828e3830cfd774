// Stand-in for the Unity engine's physics queries (Collider, BoxCollider, Physics.Raycast, Physics.SphereCastAll,
// RaycastHit, Ray) over axis-aligned boxes: the tiles' colliders.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal virtual void GetBox(out Vector3 min, out Vector3 max)
		{
			min = transform.position;
			max = min;
		}
	}

	/// <summary>A box around the object's position (rotation and scale are not applied; nothing rotates).</summary>
	public class BoxCollider : Collider
	{
		Vector3 boxSize = new Vector3(1f, 1f, 1f);

		public Vector3 size
		{
			get { return boxSize; }
			set { boxSize = value; }
		}

		internal override void GetBox(out Vector3 min, out Vector3 max)
		{
			Vector3 middle = transform.position;
			Vector3 half = boxSize * 0.5f;
			min = middle - half;
			max = middle + half;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = Physics.Normalize(direction);
		}
	}

	public sealed class Physics
	{
		internal static Vector3 Normalize(Vector3 v)
		{
			float length = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
			return length > 0f ? v * (1f / length) : v;
		}

		/// <summary>The nearest collider hit within maxDistance; colliders that contain the origin are ignored.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = Normalize(direction);
			float nearest = float.MaxValue;
			foreach (Collider collider in Engine.colliders)
			{
				Vector3 min, max;
				collider.GetBox(out min, out max);
				if (Inside(origin, min, max))
				{
					continue;
				}
				float distance;
				if (Enter(origin, dir, min, max, out distance) && distance <= maxDistance && distance < nearest)
				{
					nearest = distance;
					hitInfo.collider = collider;
					hitInfo.point = origin + dir * distance;
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>Every collider within radius of the ray's line; the point is the box point closest to it.</summary>
		public static RaycastHit[] SphereCastAll(Ray ray, float radius)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider collider in Engine.colliders)
			{
				Vector3 min, max;
				collider.GetBox(out min, out max);
				// The squared distance from the box along the line is convex in t: ternary search.
				double low = -10000, high = 10000;
				for (int i = 0; i < 200; i++)
				{
					double a = low + (high - low) / 3, b = high - (high - low) / 3;
					if (DistanceSquared(ray, a, min, max) <= DistanceSquared(ray, b, min, max))
					{
						high = b;
					}
					else
					{
						low = a;
					}
				}
				double t = (low + high) / 2;
				if (DistanceSquared(ray, t, min, max) <= (double)radius * radius)
				{
					hits.Add(new RaycastHit { collider = collider, point = Clamp(ray.origin + ray.direction * (float)t, min, max) });
				}
			}
			return hits.ToArray();
		}

		static bool Inside(Vector3 p, Vector3 min, Vector3 max)
		{
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}

		static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
		{
			return new Vector3(Math.Min(Math.Max(p.x, min.x), max.x), Math.Min(Math.Max(p.y, min.y), max.y), Math.Min(Math.Max(p.z, min.z), max.z));
		}

		static double DistanceSquared(Ray ray, double t, Vector3 min, Vector3 max)
		{
			double total = 0;
			total += AxisGap(ray.origin.x + ray.direction.x * t, min.x, max.x);
			total += AxisGap(ray.origin.y + ray.direction.y * t, min.y, max.y);
			total += AxisGap(ray.origin.z + ray.direction.z * t, min.z, max.z);
			return total;
		}

		static double AxisGap(double p, double min, double max)
		{
			double gap = p < min ? min - p : p > max ? p - max : 0;
			return gap * gap;
		}

		static bool Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance)
		{
			float near = 0f, far = float.MaxValue;
			distance = 0f;
			if (!Slab(origin.x, dir.x, min.x, max.x, ref near, ref far)
				|| !Slab(origin.y, dir.y, min.y, max.y, ref near, ref far)
				|| !Slab(origin.z, dir.z, min.z, max.z, ref near, ref far))
			{
				return false;
			}
			distance = near;
			return true;
		}

		static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(dir) < 1e-7f)
			{
				return origin >= min && origin <= max;
			}
			float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
