/// <summary>
/// Base of the iOS store manager; the store itself is outside the game and answers unpaid.
/// </summary>
public class KFFIAPManagerIOS {
}
