// Stand-in for Unity's EventSystems click interface: IPointerClickHandler and the PointerEventData it receives.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
