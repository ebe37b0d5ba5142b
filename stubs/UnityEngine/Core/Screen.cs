// Stand-in for UnityEngine.Screen (a fixed landscape phone screen).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1920; } }

		public static int height { get { return 1080; } }
	}
}
