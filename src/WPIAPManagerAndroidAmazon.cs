/*
 * Overrides the inherited store manager's STORE_ID to return the fixed string "invalid".
 */
using UnityEngine;

public class WPIAPManagerAndroidAmazon : KFFIAPManagerAndroidAmazon {

	public WPIAPManagerAndroidAmazon () {}

	public override string STORE_ID { get { return "invalid"; } }
}
