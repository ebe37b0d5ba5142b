/*
 * Base for stacked screens. On push, the manager calls Setup, then PushRoutine with the
 * ScreenInfo, then PostPush. On pop, it runs PopRoutine before destroying the object, and OnFocus
 * plays the intro again. CloseScreen and Back only queue a pop, so the screen stays until the
 * queue reaches it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScreen : MonoBehaviour
{
	public class ScreenInfo
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void Add(string key, object value) {
			values[key] = value;
		}

		public T Get<T>(string key) {
			// A missing key throws, as does a wrong type, while TryGet gives default(T) for both.
			return (T)values[key];
		}

		public bool KeyExists(string key) {
			return values.ContainsKey(key);
		}

		public T TryGet<T>(string key) {
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : default(T);
		}
	}

	public UITweenController IntroTween;
	public UITweenController OutroTween;

	/// <summary>
	/// When true, it skips both the intro and the outro.
	/// </summary>
	public bool PreventTweens { get; set; }

	public virtual void Setup() {
	}

	public virtual IEnumerator PushRoutine(ScreenInfo info) {
		yield break;
	}

	// Plays the outro and waits for it before the screen is removed.
	public virtual IEnumerator PopRoutine() {
		if (OutroTween != null && !PreventTweens) {
			OutroTween.Play();
			while (OutroTween.AnyTweenPlaying())
				yield return null;
		}
	}

	public virtual void PostPush() {
		PlayIntro();
	}

	// Called when the screen above this one is popped.
	public virtual void OnFocus() {
		PlayIntro();
	}

	public virtual void CloseScreen() {
		Singleton<UIManager>.Instance.QueuePop(this);
	}

	public virtual void Back() {
		CloseScreen();
	}

	void PlayIntro() {
		if (IntroTween != null && !PreventTweens)
			IntroTween.Play();
	}
}
