// Stand-in for UnityEngine.UI.LayoutRebuilder: lays out a UI subtree at once (vertical stacks, minimum and preferred sizes).
namespace UnityEngine.UI
{
	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			foreach (Transform child in layoutRoot)
				if (child is RectTransform rc && child.gameObject.activeSelf)
					ForceRebuildLayoutImmediate(rc);

			// Stacks children edge to edge; Unity's VerticalLayoutGroup also applies its padding
			// and spacing.
			VerticalLayoutGroup group = layoutRoot.GetComponent<VerticalLayoutGroup>();
			if (group != null && group.enabled)
			{
				float total = 0f;
				foreach (Transform child in layoutRoot)
					if (child is RectTransform rc && child.gameObject.activeSelf)
						total += rc.rect.height;
				SetSize(layoutRoot, false, total);
				Rect area = layoutRoot.rect;
				float top = area.y + area.height;
				foreach (Transform child in layoutRoot)
					if (child is RectTransform rc && child.gameObject.activeSelf)
					{
						float h = rc.rect.height;
						Vector3 p = rc.localPosition;
						rc.localPosition = new Vector3(p.x, top - h * (1f - rc.pivotV.y), p.z);
						top -= h;
					}
			}

			LayoutElement element = layoutRoot.GetComponent<LayoutElement>();
			if (element != null && element.enabled)
			{
				if (element.minHeight >= 0f && layoutRoot.rect.height < element.minHeight)
					SetSize(layoutRoot, false, element.minHeight);
				if (element.preferredWidth >= 0f)
					SetSize(layoutRoot, true, element.preferredWidth);
			}
		}

		static void SetSize(RectTransform rt, bool horizontal, float size)
		{
			Rect r = rt.rect;
			Vector2 d = rt.sizeDelta;
			rt.sizeDelta = horizontal ? new Vector2(d.x + size - r.width, d.y) : new Vector2(d.x, d.y + size - r.height);
		}
	}
}
