// Stand-in for UnityEngine.AnimationCurve (Hermite curve through keyframes).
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
			double s2 = s * s;
			double s3 = s2 * s;
			double h00 = 2.0 * s3 - 3.0 * s2 + 1.0;
			double h10 = s3 - 2.0 * s2 + s;
			double h01 = -2.0 * s3 + 3.0 * s2;
			double h11 = s3 - s2;
			return (float)(h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent);
		}
	}
}
