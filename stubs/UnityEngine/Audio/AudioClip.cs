// Stand-in for UnityEngine.AudioClip (a blank named clip, 1 s long).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; } = 1f;
	}
}
