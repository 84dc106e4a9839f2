// Stand-in for Unity's Collider: the base of the box, sphere and mesh shapes that raycasts and trigger checks test.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;
		bool trigger;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public bool isTrigger
		{
			get { return trigger; }
			set { trigger = value; }
		}

		/// <summary>The Rigidbody this collider belongs to: the nearest one on its own object or a parent.</summary>
		internal Rigidbody AttachedRigidbody()
		{
			return GetComponentInParent<Rigidbody>();
		}

		/// <summary>
		/// Sweeps a sphere of the given radius (0 for a ray) from origin along the unit direction dir.
		/// A shape that the start already overlaps is not hit, as in Unity.
		/// </summary>
		internal virtual bool Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance, out float distance, out Vector3 point, out Vector3 normal)
		{
			distance = 0f;
			point = new Vector3();
			normal = new Vector3();
			return false;
		}

		/// <summary>The world-space axis-aligned box around the shape.</summary>
		internal virtual void WorldBounds(out Vector3 min, out Vector3 max)
		{
			min = transform.position;
			max = min;
		}

		// Box shapes (BoxCollider, MeshCollider) share the math below. The box is oriented by the
		// transform's world rotation; its half extents are size * lossyScale / 2 along those axes.

		internal static bool CastBox(Transform t, Vector3 center, Vector3 size, Vector3 origin, Vector3 dir, float radius, float maxDistance, out float distance, out Vector3 point, out Vector3 normal)
		{
			distance = 0f;
			point = new Vector3();
			normal = new Vector3();
			Quaternion rot = t.rotation;
			Quaternion inv = Quaternion.Inverse(rot);
			Vector3 c = t.TransformPoint(center);
			Vector3 s = t.lossyScale;
			float[] h = { Mathf.Abs(size.x * s.x) * 0.5f, Mathf.Abs(size.y * s.y) * 0.5f, Mathf.Abs(size.z * s.z) * 0.5f };
			Vector3 lo = inv * (origin - c);
			Vector3 ld = inv * dir;
			float[] o = { lo.x, lo.y, lo.z };
			float[] d = { ld.x, ld.y, ld.z };
			float tEnter = float.NegativeInfinity;
			float tExit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float e = h[i] + radius;
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < -e || o[i] > e)
					{
						return false;
					}
					continue;
				}
				float t1 = (-e - o[i]) / d[i];
				float t2 = (e - o[i]) / d[i];
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				if (t1 > tEnter)
				{
					tEnter = t1;
					axis = i;
				}
				if (t2 < tExit)
				{
					tExit = t2;
				}
			}
			// axis < 0: the direction is zero or the start lies inside; tEnter < 0: starts inside.
			if (axis < 0 || tEnter > tExit || tEnter < 0f || tEnter > maxDistance)
			{
				return false;
			}
			float[] p = { o[0] + d[0] * tEnter, o[1] + d[1] * tEnter, o[2] + d[2] * tEnter };
			float[] q = { Mathf.Clamp(p[0], -h[0], h[0]), Mathf.Clamp(p[1], -h[1], h[1]), Mathf.Clamp(p[2], -h[2], h[2]) };
			Vector3 n = new Vector3(p[0] - q[0], p[1] - q[1], p[2] - q[2]);
			float len = (float)Math.Sqrt(n.x * n.x + n.y * n.y + n.z * n.z);
			if (len > 1e-6f)
			{
				n = n * (1f / len);
			}
			else
			{
				float[] f = { 0f, 0f, 0f };
				f[axis] = d[axis] > 0f ? -1f : 1f;
				n = new Vector3(f[0], f[1], f[2]);
			}
			distance = tEnter;
			point = c + rot * new Vector3(q[0], q[1], q[2]);
			normal = rot * n;
			return true;
		}

		internal static void BoxBounds(Transform t, Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(
					center.x + size.x * ((i & 1) == 0 ? -0.5f : 0.5f),
					center.y + size.y * ((i & 2) == 0 ? -0.5f : 0.5f),
					center.z + size.z * ((i & 4) == 0 ? -0.5f : 0.5f));
				Vector3 w = t.TransformPoint(corner);
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
			}
		}
	}
}
