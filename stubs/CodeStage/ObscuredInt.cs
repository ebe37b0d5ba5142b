// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (anti-cheat wrapper; holds the plain value).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		/// <summary>
		/// The toolkit's ObscuredInt keeps this encrypted with a key; here it is plain.
		/// </summary>
		int value;

		ObscuredInt(int value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt o)
		{
			return o.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
