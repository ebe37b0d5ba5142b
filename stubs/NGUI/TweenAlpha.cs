// Stand-in for NGUI's TweenAlpha (fades the CanvasGroup on its object from `from` to `to`).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		var group = GetComponent<CanvasGroup>();
		if (group != null)
			group.alpha = from + (to - from) * factor;
	}
}
