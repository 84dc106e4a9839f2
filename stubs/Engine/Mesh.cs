// Stand-in for Unity's Mesh and MeshFilter: a blank mesh asset and the component that holds one.
namespace UnityEngine
{
	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}
}
