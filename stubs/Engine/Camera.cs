// Stand-in for Unity's Camera: field of view and projection as data; Camera.main is the first live enabled camera tagged "MainCamera".
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; }
		public bool orthographic { get; set; }

		public static Camera main
		{
			get
			{
				foreach (var c in Runtime.Live<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		// Nothing is drawn.
		public void Render()
		{
		}
	}
}
