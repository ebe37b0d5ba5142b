// Stand-in for UnityEngine.Time (the simulated clock: fixed 1/30 s frames).
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)World.time; } }

		public static float deltaTime { get { return (float)World.FrameStep; } }
	}
}
