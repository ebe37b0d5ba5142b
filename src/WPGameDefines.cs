/// <summary>
/// Array indices of the two fighting sides, with the first player at 0.
/// </summary>
public static class WPGameDefines
{
	public const int PLAYER_1_NDX = 0;
	public const int PLAYER_2_NDX = 1;
}
