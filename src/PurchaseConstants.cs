public class PurchaseConstants
{
	public static readonly string firstPackPurchaseID = "com.room8test.EscapeOffice.premiumpack1";
	public static readonly string secondPackPurchaseID = "com.room8test.EscapeOffice.premiumpack2";
	public static readonly string thirdPackPurchaseID = "com.room8test.EscapeOffice.premiumpack3";
	public static readonly string fourthPackPurchaseID = "com.room8test.EscapeOffice.premiumpack4";
	public static readonly string removeAdsPurchaseID = "com.room8test.EscapeOffice.removeads";
	public static readonly string allInPackPurchaseID = "com.room8test.EscapeOffice.allin";
	public static readonly string allInPack2PurchaseID = "com.room8test.EscapeOffice.allin2";
	// Items are bought by index: the id of item purchase N is this id followed by N.
	public static readonly string itemPurchaseID = "com.room8test.EscapeOffice.item";

#if UNITY_ANDROID
	public static readonly string iOS_SKU = "TESTROOM8ESCAPEOFFICE";
#else
	public static readonly string iOS_SKU = "TESTROOM8ESCAPEOFFICE";
#endif

}
