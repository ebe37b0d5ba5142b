// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredBool (anti-cheat wrapper; holds the plain value).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredBool
	{
		bool value;

		ObscuredBool(bool value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool o)
		{
			return o.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
