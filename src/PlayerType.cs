/// <summary>
/// Wraps the player side enum in a struct with two ready values, User and Opponent; equality,
/// hashing and the int casts all go through the enum's underlying number. Casting an int to
/// PlayerType wraps whatever number it is given, including one that is not among the enum's values.
/// </summary>
public struct PlayerType
{
	public static readonly PlayerType User = new PlayerType(PlayerTypeEnum.User);
	public static readonly PlayerType Opponent = new PlayerType(PlayerTypeEnum.Opponent);

	private PlayerTypeEnum value;

	private PlayerType(PlayerTypeEnum value)
	{
		this.value = value;
	}

	public int IntValue
	{
		get { return (int)value; }
	}

	public static explicit operator int(PlayerType type)
	{
		return (int)type.value;
	}

	public static explicit operator PlayerType(int value)
	{
		return new PlayerType((PlayerTypeEnum)value);
	}

	public static bool operator ==(PlayerType a, PlayerType b)
	{
		return a.value == b.value;
	}

	public static bool operator !=(PlayerType a, PlayerType b)
	{
		return a.value != b.value;
	}

	public override bool Equals(object obj)
	{
		return obj is PlayerType && ((PlayerType)obj).value == value;
	}

	public override int GetHashCode()
	{
		return (int)value;
	}

	public override string ToString()
	{
		return value.ToString();
	}
}
