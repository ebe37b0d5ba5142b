// Stand-in for UnityEngine.RectTransform (UI rectangle: anchors, pivot, size, offsets, rect).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal Vector2 anchorMinV = new Vector2(0.5f, 0.5f);
		internal Vector2 anchorMaxV = new Vector2(0.5f, 0.5f);
		internal Vector2 pivotV = new Vector2(0.5f, 0.5f);
		internal Vector2 sizeDeltaV = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return anchorMinV; } set { Keep(() => anchorMinV = value); } }

		public Vector2 anchorMax { get { return anchorMaxV; } set { Keep(() => anchorMaxV = value); } }

		public Vector2 sizeDelta { get { return sizeDeltaV; } set { sizeDeltaV = value; } }

		void Keep(System.Action change)
		{
			Vector2 a = anchoredPosition;
			change();
			anchoredPosition = a;
		}

		Rect ParentRect { get { return parentT is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); } }

		Vector2 AnchorPoint
		{
			get
			{
				Rect pr = ParentRect;
				return new Vector2(pr.x + pr.width * (anchorMinV.x + (anchorMaxV.x - anchorMinV.x) * pivotV.x),
					pr.y + pr.height * (anchorMinV.y + (anchorMaxV.y - anchorMinV.y) * pivotV.y));
			}
		}

		/// <summary>
		/// anchoredPosition is private in this stub, whereas Unity's is public, and pivotV has no
		/// setter here, so the pivot stays at the centre, unlike Unity's settable pivot.
		/// </summary>
		Vector2 anchoredPosition
		{
			get { Vector2 r = AnchorPoint; return new Vector2(localPos.x - r.x, localPos.y - r.y); }
			set { Vector2 r = AnchorPoint; localPos = new Vector3(r.x + value.x, r.y + value.y, localPos.z); }
		}

		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				float w = pr.width * (anchorMaxV.x - anchorMinV.x) + sizeDeltaV.x;
				float h = pr.height * (anchorMaxV.y - anchorMinV.y) + sizeDeltaV.y;
				return new Rect(-pivotV.x * w, -pivotV.y * h, w, h);
			}
		}

		public Vector2 offsetMin
		{
			get { Vector2 a = anchoredPosition; return new Vector2(a.x - sizeDeltaV.x * pivotV.x, a.y - sizeDeltaV.y * pivotV.y); }
			set
			{
				Vector2 o = offsetMin, a = anchoredPosition;
				float dx = value.x - o.x, dy = value.y - o.y;
				sizeDeltaV = new Vector2(sizeDeltaV.x - dx, sizeDeltaV.y - dy);
				anchoredPosition = new Vector2(a.x + dx * (1f - pivotV.x), a.y + dy * (1f - pivotV.y));
			}
		}

		public Vector2 offsetMax
		{
			get { Vector2 a = anchoredPosition; return new Vector2(a.x + sizeDeltaV.x * (1f - pivotV.x), a.y + sizeDeltaV.y * (1f - pivotV.y)); }
			set
			{
				Vector2 o = offsetMax, a = anchoredPosition;
				float dx = value.x - o.x, dy = value.y - o.y;
				sizeDeltaV = new Vector2(sizeDeltaV.x + dx, sizeDeltaV.y + dy);
				anchoredPosition = new Vector2(a.x + dx * pivotV.x, a.y + dy * pivotV.y);
			}
		}
	}
}
