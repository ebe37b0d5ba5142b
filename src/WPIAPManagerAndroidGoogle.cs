/*
 * Gives the inherited Google Play store manager its public key from GooglePlayDownloader's shared
 * constant.
 */
using UnityEngine;

public class WPIAPManagerAndroidGoogle : KFFIAPManagerAndroidGoogle
{
	public WPIAPManagerAndroidGoogle(){}
			
	public override string GOOGLEPLAY_PUBLIC_KEY { get { return GooglePlayDownloader.GOOGLEPLAY_PUBLIC_KEY; } }
}
