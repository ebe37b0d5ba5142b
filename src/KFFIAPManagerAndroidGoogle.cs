// Base of the Google Play store manager; each game supplies its licence key.
public abstract class KFFIAPManagerAndroidGoogle {
	public abstract string GOOGLEPLAY_PUBLIC_KEY { get; }
}
