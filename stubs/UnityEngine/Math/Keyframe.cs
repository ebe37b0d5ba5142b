// Stand-in for UnityEngine.Keyframe (a key of an animation curve).
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time { get; }
		public float value { get; }

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}
}
