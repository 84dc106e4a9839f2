// Stand-in for Unity's RaycastHit: where a Physics.Raycast/SphereCast hit, and what it hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		Vector3 hitPoint;
		Vector3 hitNormal;
		internal float distance;
		internal Collider collider;

		public Vector3 point
		{
			get { return hitPoint; }
			set { hitPoint = value; }
		}

		public Vector3 normal
		{
			get { return hitNormal; }
			set { hitNormal = value; }
		}

		/// <summary>As in Unity: the transform of the hit collider's Rigidbody if it has one, else of the collider.</summary>
		public Transform transform
		{
			get
			{
				if (collider == null)
				{
					return null;
				}
				Rigidbody body = collider.AttachedRigidbody();
				return body != null ? body.transform : collider.transform;
			}
		}
	}
}
