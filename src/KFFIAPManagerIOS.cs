// Base of the iOS store manager; the store itself is outside the game and answers unpaid.
public class KFFIAPManagerIOS {
}
