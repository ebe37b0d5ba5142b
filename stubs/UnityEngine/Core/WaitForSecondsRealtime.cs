// Stand-in for UnityEngine.WaitForSecondsRealtime (a coroutine pause; the simulated clock is the real one).
namespace UnityEngine
{
	public class WaitForSecondsRealtime
	{
		internal readonly float seconds;

		public WaitForSecondsRealtime(float time) { seconds = time; }
	}
}
