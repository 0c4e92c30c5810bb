using Soomla.Store;

/// <summary>
/// The store catalogue that MenuHandle hands to SoomlaStore. Its only good is the no-ads lifetime item.
/// </summary>
public class SlingSoomlaAssets : IStoreAssets
{
	public const string NO_ADS_PRODUCT_ID = "no_ads";

	public static VirtualGood NO_ADS_LTVG = new LifetimeVG ("No Ads", "No more ads", "no_ads", new PurchaseWithMarket (NO_ADS_PRODUCT_ID, 0.99));

	public VirtualGood[] GetGoods ()
	{
		return new VirtualGood[] { NO_ADS_LTVG };
	}
}
