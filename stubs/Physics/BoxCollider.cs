// Stand-in for Unity's BoxCollider: an oriented box (center and size in the object's local space) for raycasts and triggers.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = new Vector3(0f, 0f, 0f);
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal override bool Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance, out float distance, out Vector3 point, out Vector3 normal)
		{
			return CastBox(transform, center, size, origin, dir, radius, maxDistance, out distance, out point, out normal);
		}

		internal override void WorldBounds(out Vector3 min, out Vector3 max)
		{
			BoxBounds(transform, center, size, out min, out max);
		}
	}
}
