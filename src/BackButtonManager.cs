using System;
using System.Collections.Generic;
using UnityEngine;

// The device back key calls the newest registered back call; with none registered it does nothing.
public class BackButtonManager : Singleton<BackButtonManager>
{
	readonly List<Action> backCalls = new List<Action>();

	public void AddBackCall(Action backCall) {
		backCalls.Add(backCall);
	}

	public void RemoveBackCall(Action backCall) {
		int index = backCalls.LastIndexOf(backCall);
		if (index >= 0)
			backCalls.RemoveAt(index);
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && backCalls.Count > 0)
			backCalls[backCalls.Count - 1]();
	}
}
