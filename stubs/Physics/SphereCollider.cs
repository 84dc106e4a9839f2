// Stand-in for Unity's SphereCollider: a sphere (center in local space, radius scaled by the largest lossyScale component).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A sphere whose world center and radius, scaled by lossyScale's largest axis, drive both
	/// casts and its axis-aligned bounds.
	/// </summary>
	public class SphereCollider : Collider
	{
		public Vector3 center = new Vector3(0f, 0f, 0f);
		public float radius = 0.5f;

		void World(out Vector3 c, out float r)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			c = t.TransformPoint(center);
			r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}

		internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, float maxDistance, out float distance, out Vector3 point, out Vector3 normal)
		{
			distance = 0f;
			point = new Vector3();
			normal = new Vector3();
			Vector3 c;
			float r;
			World(out c, out r);
			float R = r + castRadius;
			Vector3 oc = origin - c;
			float b = oc.x * dir.x + oc.y * dir.y + oc.z * dir.z;
			float cc = oc.x * oc.x + oc.y * oc.y + oc.z * oc.z - R * R;
			if (cc <= 0f)
			{
				return false; // starts inside
			}
			float disc = b * b - cc;
			if (disc < 0f)
			{
				return false;
			}
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0f || t > maxDistance)
			{
				return false;
			}
			Vector3 n = (origin + dir * t - c) * (1f / R);
			distance = t;
			normal = n;
			point = c + n * r;
			return true;
		}

		internal override void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c;
			float r;
			World(out c, out r);
			Vector3 e = new Vector3(r, r, r);
			min = c - e;
			max = c + e;
		}
	}
}
