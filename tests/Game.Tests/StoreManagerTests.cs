using Xunit;

public class StoreManagerTests {
	[Fact]
	public void EachPlatformManagerGivesItsKeyOrStoreId() {
		Assert.NotNull(new WPIAPManagerIOS());
		Assert.Equal("", new WPIAPManagerAndroidGoogle().GOOGLEPLAY_PUBLIC_KEY);
		Assert.Equal("invalid", new WPIAPManagerAndroidAmazon().STORE_ID);
	}
}
