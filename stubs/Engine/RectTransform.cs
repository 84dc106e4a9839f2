// Stand-in for Unity's RectTransform and RectTransformUtility: a UI transform with a size, and a plain pass-through between world, screen and rectangle points.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
	}

	public static class RectTransformUtility
	{
		// Nothing is projected: the screen point is the world point's x and y.
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return new Vector2(worldPoint.x, worldPoint.y);
		}

		// The screen point on the rectangle's plane (its z); false without a rectangle.
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			if (rect == null)
			{
				worldPoint = new Vector3(0f, 0f, 0f);
				return false;
			}
			worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			return true;
		}
	}
}
