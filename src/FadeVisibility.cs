using UnityEngine;
using System.Collections;

/*
	Quick way to fade an tweenAlpha script (if latter isn't being used),
	though keeps the GO enabled instead of toggling it off.
*/
public class FadeVisibility : MonoBehaviour
{
	[HideInInspector]
	public bool isVisible;
	public GameObject target;

	public float fadeDuration = .1f; // amount of time to spend fading in/out
	
	private Coroutine fadeCo;
	private TweenAlpha tweenAlpha;
	private CanvasGroup canvasGroup;

	private bool isInit;
	
	
	void Start()
	{ }

	void Update()
	{ }

	/// <summary>
	/// Returns the given fader unchanged when one already exists, so callers can always store the
	/// result. A fadeDur of -1 keeps the default duration.
	/// </summary>
	public static FadeVisibility InitFader(GameObject controllerGO, GameObject targetGO, FadeVisibility fader, float fadeDur = -1)
	{
		if(fader != null)
			return fader;

		fader = controllerGO.AddComponent<FadeVisibility>();
		fader.target = targetGO;
		fader.Init();

		if(fadeDur != -1)
			fader.fadeDuration = fadeDur;

		return fader;
	}

	public void Init()
	{
		canvasGroup = target.GetComponent<CanvasGroup>();
		if(canvasGroup == null)
			canvasGroup = target.AddComponent<CanvasGroup>();

		isVisible = target.activeSelf;
	}

	public void SetTargetActive(bool isOn)
	{
		// An explicit show or hide ends any pending fade, so the fade cannot undo it later.
		if(fadeCo != null)
			StopCoroutine(fadeCo);
		if(tweenAlpha != null)
			tweenAlpha.enabled = false;

		isVisible = isOn;
		canvasGroup.alpha = (isOn) ? 1 : 0;
		target.SetActive(isOn);
	}

	/// <summary>
	/// Only a change of visibility starts a fade; repeated calls with the same value do nothing.
	/// </summary>
	public void SetVisible(bool isOn)
	{
		if(isVisible == true && isOn == false)
			StartFade(isOn);
		else if(isVisible == false && isOn == true)
			StartFade(isOn);
	}

	/// <summary>
	/// Any running fade is stopped and its tween replaced, so the new fade starts from the current
	/// alpha rather than jumping.
	/// </summary>
	private void StartFade(bool isFadingUp)
	{
		isVisible = isFadingUp;

		if(fadeCo != null)
			StopCoroutine(fadeCo);

		if(tweenAlpha != null)
			Destroy(tweenAlpha);

		tweenAlpha = target.AddComponent<TweenAlpha>();
		tweenAlpha.duration = fadeDuration;
		tweenAlpha.from = canvasGroup.alpha;
		tweenAlpha.to = (isFadingUp == false) ? 0 : 1;
		// The target is turned on even when fading out, so the tween can run on a hidden object.
		target.SetActive(true);
		tweenAlpha.PlayForward();

		fadeCo = StartCoroutine(FadeCo(isFadingUp));
	}

	/// <summary>
	/// Waits the full duration, then forces the final alpha and active state in case the tween
	/// stopped short.
	/// </summary>
	private IEnumerator FadeCo(bool isFadingUp)
	{
		yield return new WaitForSeconds(fadeDuration);

		if(tweenAlpha != null) Destroy(tweenAlpha);
		canvasGroup.alpha = (isFadingUp == false) ? 0 : 1;
		SetTargetActive(isFadingUp);
	}
}
