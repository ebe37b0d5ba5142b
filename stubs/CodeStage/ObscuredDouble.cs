// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble (anti-cheat wrapper; holds the plain value).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredDouble
	{
		double value;

		ObscuredDouble(double value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredDouble(double value)
		{
			return new ObscuredDouble(value);
		}

		public static implicit operator double(ObscuredDouble o)
		{
			return o.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
