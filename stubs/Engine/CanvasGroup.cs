// Stand-in for Unity's CanvasGroup: whether the UI under it takes touches.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts { get; set; } = true;
	}
}
