// Stand-in for Unity's MeshCollider: no mesh data exists here, so it is a box of the size of the
// MeshFilter's blank mesh (a unit box without one) around the object's origin, scaled and turned by its transform.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		Vector3 Size
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				return filter != null && filter.mesh != null ? filter.mesh.size : new Vector3(1f, 1f, 1f);
			}
		}

		internal override bool Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance, out float distance, out Vector3 point, out Vector3 normal)
		{
			return CastBox(transform, new Vector3(0f, 0f, 0f), Size, origin, dir, radius, maxDistance, out distance, out point, out normal);
		}

		internal override void WorldBounds(out Vector3 min, out Vector3 max)
		{
			BoxBounds(transform, new Vector3(0f, 0f, 0f), Size, out min, out max);
		}
	}
}
