// Stand-in for UnityEngine.AudioSource (plays a clip for its length on the simulated clock).
using System.Text;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		AudioClip oneShot;
		float oneShotStart;

		public float pitch { get; set; } = 1f;

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null || !enabled || !gameObject.activeInHierarchy)
				return;
			oneShot = clip;
			oneShotStart = Time.time;
		}

		// Deactivating the source stops what it plays.
		void OnDisable()
		{
			oneShot = null;
		}

		internal override void Describe(StringBuilder sb)
		{
			if (oneShot != null && Time.time < oneShotStart + oneShot.length)
				sb.Append(" (playing clip ").Append(oneShot.name).Append(')');
		}
	}
}
