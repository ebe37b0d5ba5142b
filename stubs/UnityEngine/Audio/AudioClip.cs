// Stand-in for UnityEngine.AudioClip (a blank named clip; its length can be set, 1 s by default).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}
}
