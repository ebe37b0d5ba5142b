// Stand-in for UnityEngine.AnimationCurve (Hermite curve through keyframes with flat tangents).
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] keys;

		public AnimationCurve()
		{
			keys = new Keyframe[0];
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = (Keyframe[])keys.Clone();
			Array.Sort(this.keys, (p, q) => p.time.CompareTo(q.time));
		}

		// Outside the keys the curve holds the first or last value; an empty curve is 0.
		public float Evaluate(float time)
		{
			int n = keys.Length;
			if (n == 0)
			{
				return 0f;
			}
			if (n == 1 || time <= keys[0].time)
			{
				return keys[0].value;
			}
			if (time >= keys[n - 1].time)
			{
				return keys[n - 1].value;
			}
			int i = 1;
			while (keys[i].time < time)
			{
				i++;
			}
			Keyframe k0 = keys[i - 1];
			Keyframe k1 = keys[i];
			double dt = k1.time - k0.time;
			if (dt <= 0.0)
			{
				return k1.value;
			}
			double s = (time - k0.time) / dt;
			double h = s * s * (3.0 - 2.0 * s);
			return (float)(k0.value + (k1.value - k0.value) * h);
		}
	}
}
