// Base of the Amazon store manager; each game supplies its store id.
public abstract class KFFIAPManagerAndroidAmazon {
	public abstract string STORE_ID { get; }
}
