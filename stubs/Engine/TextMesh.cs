// Stand-in for Unity's TextMesh: 3D text that holds its text and colour.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; }
	}
}
