using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A vertical list's geometry: the cells' heights, the top padding and the scroll position, from 0
// at the top to ScrollSize at the end. ScrollSize is negative when the cells are shorter than the view.
public class RecyclingScroller : MonoBehaviour
{
	public ScrollRect scrollRect;
	public RectTransform container;
	public RectOffset mPaddingResource = new RectOffset();

	readonly List<float> cellHeights = new List<float>();
	float scrollPosition;

	public RectTransform GetContainer { get { return container; } }

	public float ViewHeight {
		get { return (scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)scrollRect.transform).rect.height; }
	}

	public float ScrollSize {
		get {
			float content = 0f;
			foreach (float height in cellHeights)
				content += height;
			return content - ViewHeight;
		}
	}

	public float ScrollPosition {
		get { return scrollPosition; }
		set {
			scrollPosition = Mathf.Min(Mathf.Max(value, 0f), Mathf.Max(0f, ScrollSize));
			scrollRect.verticalNormalizedPosition = ScrollSize > 0f ? 1f - scrollPosition / ScrollSize : 1f;
		}
	}

	public void SetCellHeights(IEnumerable<float> heights)
	{
		cellHeights.Clear();
		cellHeights.AddRange(heights);
	}

	public void JumpToEnd()
	{
		ScrollPosition = ScrollSize;
	}
}
