// Stand-in for UnityEngine.Quaternion (engine math).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// v' = q v q^-1 for a unit quaternion, written out as v + 2w(u x v) + 2u x (u x v).
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double ux = q.x, uy = q.y, uz = q.z, w = q.w;
			double tx = 2.0 * (uy * v.z - uz * v.y);
			double ty = 2.0 * (uz * v.x - ux * v.z);
			double tz = 2.0 * (ux * v.y - uy * v.x);
			return new Vector3(
				(float)(v.x + w * tx + (uy * tz - uz * ty)),
				(float)(v.y + w * ty + (uz * tx - ux * tz)),
				(float)(v.z + w * tz + (ux * ty - uy * tx)));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f)
			{
				return new Quaternion(0f, 0f, 0f, 0f);
			}
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double len = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
			if (len == 0.0)
			{
				return identity;
			}
			double half = angle * Math.PI / 360.0;
			double s = Math.Sin(half) / len;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
		}

		// Z first, then X, then Y: q = qY * qX * qZ.
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// Inverse of Euler, in degrees within [0, 360).
		public Vector3 eulerAngles
		{
			get
			{
				double n = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
				if (n == 0.0)
				{
					return Vector3.zero;
				}
				double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
				double m12 = 2.0 * (qy * qz - qw * qx);
				double ax, ay, az;
				if (m12 <= -0.9999999)
				{
					ax = Math.PI / 2.0;
					ay = Math.Atan2(-2.0 * (qx * qz - qw * qy), 1.0 - 2.0 * (qy * qy + qz * qz));
					az = 0.0;
				}
				else if (m12 >= 0.9999999)
				{
					ax = -Math.PI / 2.0;
					ay = Math.Atan2(-2.0 * (qx * qz - qw * qy), 1.0 - 2.0 * (qy * qy + qz * qz));
					az = 0.0;
				}
				else
				{
					ax = Math.Asin(-m12);
					ay = Math.Atan2(2.0 * (qx * qz + qw * qy), 1.0 - 2.0 * (qx * qx + qy * qy));
					az = Math.Atan2(2.0 * (qx * qy + qw * qz), 1.0 - 2.0 * (qx * qx + qz * qz));
				}
				return new Vector3(Degrees0To360(ax), Degrees0To360(ay), Degrees0To360(az));
			}
		}

		static float Degrees0To360(double radians)
		{
			float d = (float)(radians * 180.0 / Math.PI);
			if (d < 0f)
			{
				d += 360f;
			}
			if (d >= 360f)
			{
				d -= 360f;
			}
			return d + 0f;
		}
	}
}
