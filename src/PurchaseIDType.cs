/// <summary>
/// The store's products as the game names them; PurchaseHelper maps each to its store id.
/// </summary>
public enum PurchaseIDType
{
	Pack1,
	Pack2,
	Pack3,
	Pack4,
	RemoveAds,
	AllPacks,
	AllPacks2,
	BuyItem
}
