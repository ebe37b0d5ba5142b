// Stand-in for UnityEngine.Input (the device keys the host presses between frames; Escape is the back key).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static long downFrame = -1;

		public static bool GetKeyDown(KeyCode key) { return World.frameCount == downFrame && down.Contains(key); }

		internal static void Press(KeyCode key)
		{
			if (downFrame != World.frameCount + 1) down.Clear();
			downFrame = World.frameCount + 1;
			down.Add(key);
		}

		internal static void Reset()
		{
			down.Clear();
			downFrame = -1;
		}
	}
}
