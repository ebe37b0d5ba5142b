/*
 * Extension helpers: instantiate a prefab under a parent, destroy all children, change one size,
 * position or scale component while keeping the others, and small value conversions.
 */
using UnityEngine;

public static class UnityExtensions
{
	public static GameObject InstantiateAsChild(this Transform parent, GameObject prefab) {
		return Object.Instantiate(prefab, parent);
	}

	public static GameObject InstantiateAsChild(this GameObject parent, GameObject prefab) {
		return parent.transform.InstantiateAsChild(prefab);
	}

	public static void DestroyAllChildren(this Transform parent) {
		// Destroy is deferred to the end of the frame, so the loop still sees every child.
		foreach (Transform child in parent)
			Object.Destroy(child.gameObject);
	}

	public static float GetWidth(this RectTransform rectTransform) {
		return rectTransform.rect.width;
	}

	public static float GetHeight(this RectTransform rectTransform) {
		return rectTransform.rect.height;
	}

	public static void SetWidth(this RectTransform rectTransform, float width) {
		// sizeDelta.x equals the width only when the horizontal anchors coincide.
		rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
	}

	public static void SetLocalPositionX(this Transform transform, float x) {
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(x, p.y, p.z);
	}

	public static void SetLocalPositionY(this Transform transform, float y) {
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x, y, p.z);
	}

	public static void SetLocalScaleX(this Transform transform, float x) {
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(x, s.y, s.z);
	}

	public static void SetAlpha(this CanvasGroup group, float alpha) {
		group.alpha = alpha;
	}

	// Moves the value toward the target by speed per second of this frame.
	public static float TickTowards(this float value, float target, float speed) {
		float step = speed * Time.deltaTime;
		// This never passes the target: value 0, target 10, speed 20 and a 0.016 s frame give
		// 0.32, and a value of 9.9 gives 10.
		return value < target ? Mathf.Min(value + step, target) : Mathf.Max(value - step, target);
	}

	// RRGGBB, as rich text colour tags take it after '#'.
	public static string ToHexString(this Color color) {
		Color32 c = color;
		// Alpha is dropped, and Color32 scales each channel to 0..255, so red (1, 0, 0) gives
		// FF0000.
		return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
	}

	public static int IndexOf<T>(this T[] array, T item) {
		return System.Array.IndexOf(array, item);
	}
}
