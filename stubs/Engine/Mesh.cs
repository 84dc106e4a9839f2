// Stand-in for Unity's Mesh and MeshFilter: a blank mesh asset and the component that holds one.
namespace UnityEngine
{
	public class Mesh : Object
	{
		/// <summary>The blank mesh's extent around its origin (set by the host; a MeshCollider takes it).</summary>
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}
}
