// Stand-in for the Google Play OBB downloader plugin (holds the licence key; none here).
public static class GooglePlayDownloader
{
	public const string GOOGLEPLAY_PUBLIC_KEY = "";
}
