// Stand-in for Unity's Physics: raycasts and sphere casts against the live colliders, and the per-frame step that moves rigidbodies and sends OnTriggerEnter.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2); // every layer but 2, "Ignore Raycast"
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const float maxAngularVelocity = 7f; // Unity's default Rigidbody.maxAngularVelocity
		const float angularDrag = 0.05f; // Unity's default Rigidbody.angularDrag

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, 0f, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		/// <summary>
		/// Nearest hit of a ray (radius 0) or swept sphere among the enabled colliders on active objects whose
		/// layer is in layerMask. Triggers are hit too (Unity's queriesHitTriggers is true by default).
		/// </summary>
		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			if (len < 1e-9f || float.IsNaN(len))
			{
				return false;
			}
			Vector3 dir = direction * (1f / len);
			bool found = false;
			float best = float.PositiveInfinity;
			foreach (Collider col in Runtime.Live<Collider>())
			{
				if (!col.enabled || ((1 << col.gameObject.layer) & layerMask) == 0)
				{
					continue;
				}
				float distance;
				Vector3 point, normal;
				if (col.Cast(origin, dir, radius, maxDistance, out distance, out point, out normal) && distance < best)
				{
					best = distance;
					found = true;
					hitInfo.point = point;
					hitInfo.normal = normal;
					hitInfo.distance = distance;
					hitInfo.collider = col;
				}
			}
			return found;
		}

		/// <summary>Called by the runtime once a frame before the scripts' Update.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			if (dt > 0f)
			{
				foreach (Rigidbody body in new List<Rigidbody>(Runtime.Live<Rigidbody>()))
				{
					if (!body.isKinematic)
					{
						Integrate(body, dt);
					}
				}
			}
			Triggers();
		}

		static void Integrate(Rigidbody body, float dt)
		{
			Vector3 v = body.velocity;
			if (body.useGravity)
			{
				v = v + gravity * dt;
				body.velocity = v;
			}
			Transform t = body.transform;
			t.position = t.position + v * dt;

			Vector3 w = body.angularVelocity * Math.Max(0f, 1f - angularDrag * dt);
			float speed = (float)Math.Sqrt(w.x * w.x + w.y * w.y + w.z * w.z);
			if (speed > maxAngularVelocity)
			{
				w = w * (maxAngularVelocity / speed);
				speed = maxAngularVelocity;
			}
			body.angularVelocity = w;
			if (speed > 1e-9f)
			{
				Quaternion turn = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w * (1f / speed));
				t.rotation = turn * t.rotation;
			}
		}

		// --- triggers ---

		struct Pair
		{
			public Collider a, b;
		}

		// Pairs are unordered and compared by reference (a destroyed Object equals null by Unity's rules).
		sealed class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair p, Pair q)
			{
				return ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b)
					|| ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a);
			}

			public int GetHashCode(Pair p)
			{
				return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
			}
		}

		static HashSet<Pair> touching = new HashSet<Pair>(new PairComparer());

		/// <summary>
		/// Sends OnTriggerEnter once when a trigger collider and another collider start to overlap (world AABBs),
		/// as Unity does when at least one of them has a Rigidbody and they don't share the same one.
		/// </summary>
		static void Triggers()
		{
			List<Collider> cols = new List<Collider>();
			foreach (Collider col in Runtime.Live<Collider>())
			{
				if (col.enabled)
				{
					cols.Add(col);
				}
			}
			int n = cols.Count;
			Vector3[] min = new Vector3[n];
			Vector3[] max = new Vector3[n];
			Rigidbody[] bodies = new Rigidbody[n];
			int[] order = new int[n];
			for (int i = 0; i < n; i++)
			{
				cols[i].WorldBounds(out min[i], out max[i]);
				bodies[i] = cols[i].AttachedRigidbody();
				order[i] = i;
			}
			// Sweep along x: sorted by min.x, a collider only meets those that start before it ends.
			Array.Sort(order, (p, q) => min[p].x.CompareTo(min[q].x));

			HashSet<Pair> now = new HashSet<Pair>(new PairComparer());
			List<KeyValuePair<int, int>> entered = new List<KeyValuePair<int, int>>();
			for (int oi = 0; oi < n; oi++)
			{
				int i = order[oi];
				for (int oj = oi + 1; oj < n; oj++)
				{
					int j = order[oj];
					if (min[j].x > max[i].x)
					{
						break;
					}
					if (!cols[i].isTrigger && !cols[j].isTrigger)
					{
						continue;
					}
					if (bodies[i] == null && bodies[j] == null || ReferenceEquals(bodies[i], bodies[j]))
					{
						continue;
					}
					if (min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z)
					{
						continue;
					}
					Pair pair = new Pair { a = cols[i], b = cols[j] };
					now.Add(pair);
					if (!touching.Contains(pair))
					{
						entered.Add(i < j ? new KeyValuePair<int, int>(i, j) : new KeyValuePair<int, int>(j, i));
					}
				}
			}
			touching = now;
			// in creation order, so the messages go out in a stable order
			entered.Sort((p, q) => p.Key != q.Key ? p.Key.CompareTo(q.Key) : p.Value.CompareTo(q.Value));
			foreach (KeyValuePair<int, int> pair in entered)
			{
				SendTrigger(cols[pair.Key], cols[pair.Value]);
				SendTrigger(cols[pair.Value], cols[pair.Key]);
			}
		}

		// Unity sends the message to the collider's object and, when it is elsewhere, to its Rigidbody's object.
		static void SendTrigger(Collider self, Collider other)
		{
			if (self == null || other == null)
			{
				return;
			}
			GameObject go = self.gameObject;
			Rigidbody body = self.AttachedRigidbody();
			GameObject bodyGo = body != null ? body.gameObject : null;
			if (go.activeInHierarchy)
			{
				Runtime.SendMessage(go, "OnTriggerEnter", other);
			}
			if (bodyGo != null && !ReferenceEquals(bodyGo, go) && bodyGo.activeInHierarchy && other != null)
			{
				Runtime.SendMessage(bodyGo, "OnTriggerEnter", other);
			}
		}
	}
}
