using System;
using UnityEngine;

// A tween on the simulated clock: it plays for its duration (or its UITweeners' longest delay plus
// duration) and then calls back. A tween on an inactive object jumps to its end.
public class UITweenController : MonoBehaviour
{
	public float duration = 0.3f;

	bool playing;
	float endTime;
	Action<object> onDone;
	object onDoneParam;
	bool callbackOnForceEnd;

	public void Play() {
		Begin(null, null, false);
	}

	public void PlayWithCallback(Action callback, bool callbackOnForceEnd = false) {
		Begin(callback == null ? null : new Action<object>(param => callback()), null, callbackOnForceEnd);
	}

	public void PlayWithCallbackAndParam(Action<object> callback, object param, bool callbackOnForceEnd = false) {
		Begin(callback, param, callbackOnForceEnd);
	}

	public bool AnyTweenPlaying() {
		return playing;
	}

	// Jumps to the end as if the tween had run out.
	public void End() {
		if (playing)
			Finish(true);
	}

	// Jumps to the end; the callback runs only if it was given with callbackOnForceEnd.
	public void ForceEnd() {
		if (playing)
			Finish(callbackOnForceEnd);
	}

	void Begin(Action<object> callback, object param, bool forceEndCallback) {
		End();
		float length = duration;
		foreach (UITweener tweener in gameObject.GetComponents<UITweener>()) {
			length = Mathf.Max(length, tweener.delay + tweener.duration);
			tweener.PlayForward();
		}
		onDone = callback;
		onDoneParam = param;
		callbackOnForceEnd = forceEndCallback;
		playing = true;
		endTime = Time.time + length;
		if (!isActiveAndEnabled)
			End();
	}

	void Update() {
		if (playing && Time.time >= endTime)
			End();
	}

	void OnDisable() {
		End();
	}

	void Finish(bool callBack) {
		playing = false;
		Action<object> done = onDone;
		onDone = null;
		if (callBack && done != null)
			done(onDoneParam);
	}
}
