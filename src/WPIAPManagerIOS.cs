/// <summary>
/// Subclasses the inherited iOS store manager unchanged, adding only an empty constructor.
/// </summary>
public class WPIAPManagerIOS : KFFIAPManagerIOS {
	public WPIAPManagerIOS () {
	}
}
