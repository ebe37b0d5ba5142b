// Stand-in for UnityEngine.Application (the game is always playing).
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
	}
}
