// Stand-in for Unity's uGUI components (Graphic, Image, Text, Selectable, Button, ScrollRect, Shadow): behaviours whose state is data; host/ presses buttons.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;

		static Material defaultMaterial;

		// A graphic uses the one default UI material, shared by all, as in Unity.
		public Material material
		{
			get { return defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default"))); }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		// Nothing holds a button down here.
		protected bool IsPressed()
		{
			return false;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		UnityEvent m_OnClick;

		// host/ wires the scene's buttons to their handlers here; a click invokes it.
		public UnityEvent onClick
		{
			get { return m_OnClick ?? (m_OnClick = new UnityEvent()); }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			onClick.Invoke();
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public float horizontalNormalizedPosition { get; set; }
		public Vector2 velocity { get; set; }

		/// <summary>The content moves by the velocity, which slows down as Unity's inertia does.</summary>
		protected internal override void EngineFrame()
		{
			if (content != null)
			{
				content.localPosition += new Vector3(velocity.x, velocity.y, 0f) * Time.unscaledDeltaTime;
				velocity = velocity * Mathf.Pow(0.135f, Time.unscaledDeltaTime);
			}
		}
	}

	public class Shadow : MonoBehaviour
	{
	}
}
