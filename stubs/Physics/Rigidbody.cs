// Stand-in for Unity's Rigidbody: a body that Physics.Step moves by its velocity, gravity and spin (no collision response).
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[NonSerialized] Vector3 linearVelocity;
		[NonSerialized] Vector3 spin;
		bool kinematic;
		public bool useGravity = true;

		public Vector3 velocity
		{
			get { return linearVelocity; }
			set { linearVelocity = value; }
		}

		/// <summary>World-space angular velocity in radians per second.</summary>
		public Vector3 angularVelocity
		{
			get { return spin; }
			set { spin = value; }
		}

		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			set { transform.rotation = value; }
		}
	}
}
