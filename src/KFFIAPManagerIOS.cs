// Base of the iOS store manager (the vendor store library, outside the game); it adds no member.
public class KFFIAPManagerIOS {
}
