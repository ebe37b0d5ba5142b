// Stand-in for NGUI's UITweener (a tween component that runs on the simulated clock while enabled).
using System;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;

	bool begun;
	float startTime;

	public void PlayForward()
	{
		enabled = true;
		Update();
	}

	// The tween starts `delay` seconds after it first runs, moves linearly over `duration`,
	// and switches itself off at the end.
	void Update()
	{
		if (!begun)
		{
			begun = true;
			startTime = Time.time + delay;
		}
		if (Time.time < startTime)
			return;
		float factor = duration > 0f ? Math.Min(1f, (Time.time - startTime) / duration) : 1f;
		OnUpdate(factor);
		if (factor >= 1f)
			enabled = false;
	}

	// Subclasses apply the tweened value for a factor from 0 to 1.
	protected virtual void OnUpdate(float factor)
	{
	}
}
