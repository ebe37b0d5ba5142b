// Stand-in for UnityEngine.Debug (messages kept in the host's log; errors also go to stderr).
namespace UnityEngine
{
	public static class Debug
	{
		public static void LogWarning(object message) { World.log.Add("Warning: " + message); }

		public static void LogError(object message)
		{
			World.log.Add("Error: " + message);
			System.Console.Error.WriteLine("Error: " + message);
		}
	}
}
