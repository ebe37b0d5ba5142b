// Stand-in for UnityEngine.UI.ScrollRect (a scrolling view; keeps its scroll position and speed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform viewport;
		public RectTransform content;

		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }
		public Vector2 velocity { get; set; }

		public void OnBeginDrag(PointerEventData eventData)
		{
			velocity = Vector2.zero;
		}

		// The content's active children lie side by side; a horizontal drag scrolls them, clamped to the ends.
		public void OnDrag(PointerEventData eventData)
		{
			float width = 0f;
			if (content != null)
				foreach (Transform child in content)
					if (child.gameObject.activeSelf && child is RectTransform r)
						width += r.rect.width;
			RectTransform view = viewport != null ? viewport : transform as RectTransform;
			float range = width - (view != null ? view.rect.width : 0f);
			if (range > 0f)
				horizontalNormalizedPosition = Mathf.Clamp01(horizontalNormalizedPosition - eventData.delta.x / range);
			velocity = new Vector2(eventData.delta.x / Time.deltaTime, eventData.delta.y / Time.deltaTime);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
		}
	}
}
