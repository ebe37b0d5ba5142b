using UnityEngine;

// The loading screen shown over the battle while it loads; the battle waits on it while it exists.
public class LoadingScreenController : Singleton<LoadingScreenController>
{
	public float preloadDuration = 1f;
	public bool ReadyToMoveForward;

	private float startTime;

	private void Start()
	{
		startTime = Time.time;
	}

	public bool IsPreloadDone()
	{
		return Time.time - startTime >= preloadDuration;
	}
}
