/*
 * Each request becomes an iterator on a queue, and one RunQueue coroutine yields them in turn.
 * Unity runs a yielded IEnumerator as a nested coroutine and waits for it, so each push or pop
 * finishes before the next begins. The stack list holds live screen instances, with the newest
 * last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The screen stack: pushes and pops run one after another, in the order they were queued.
public class UIManager : Singleton<UIManager>
{
	public bool DevR16_Active = true;

	readonly List<UIScreen> stack = new List<UIScreen>();
	readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();
	bool running;

	public void QueuePush(UIScreen prefab, UIScreen.ScreenInfo info) {
		Enqueue(Push(prefab, info));
	}

	public void QueuePush(string prefabName, UIScreen.ScreenInfo info) {
		QueuePush(UIPrefabs.GetPrefab<UIScreen>(prefabName), info);
	}

	public void QueuePop(UIScreen screen) {
		Enqueue(Pop(screen, true));
	}

	public void QueuePopToClearStack() {
		Enqueue(ClearStack());
	}

	public T GetScreen<T>() where T : UIScreen {
		T screen = TryGetScreen<T>();
		if (screen == null)
			Debug.LogWarning("UIManager: no " + typeof(T).Name + " on the screen stack");
		return screen;
	}

	// The newest screen of that type on the stack, or null.
	public T TryGetScreen<T>() where T : UIScreen {
		for (int i = stack.Count - 1; i >= 0; i--) {
			T screen = stack[i] as T;
			if (screen != null)
				return screen;
		}
		return null;
	}

	void Enqueue(IEnumerator step) {
		queue.Enqueue(step);
		// running stays true until the queue is drained, so a request queued mid-step joins that
		// loop rather than starting a second coroutine.
		if (!running)
			StartCoroutine(RunQueue());
	}

	IEnumerator RunQueue() {
		running = true;
		while (queue.Count > 0)
			yield return queue.Dequeue();
		running = false;
	}

	IEnumerator Push(UIScreen prefab, UIScreen.ScreenInfo info) {
		UIScreen screen = Instantiate(prefab, transform);
		// Added before Setup, so TryGetScreen already finds the screen while its push routine
		// runs.
		stack.Add(screen);
		screen.Setup();
		yield return screen.PushRoutine(info);
		screen.PostPush();
	}

	IEnumerator Pop(UIScreen screen, bool focusBelow) {
		if (!stack.Contains(screen))
			yield break;
		yield return screen.PopRoutine();
		// Read before Remove, because afterwards the last entry is the screen below.
		bool wasTop = stack[stack.Count - 1] == screen;
		stack.Remove(screen);
		Destroy(screen.gameObject);
		// ClearStack passes false, so no screen gets OnFocus while the stack empties.
		if (focusBelow && wasTop && stack.Count > 0)
			stack[stack.Count - 1].OnFocus();
	}

	IEnumerator ClearStack() {
		while (stack.Count > 0)
			yield return Pop(stack[stack.Count - 1], false);
	}
}
