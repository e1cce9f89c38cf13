/*
 * Maps each BuyPackage to its store item, resource amount, label and real-money price, using the
 * enum's integer value as an index into three parallel arrays.
 */
using Unibill;

/// <summary>
/// The shop's resource packages, indexed by BuyPackage (GoldX2Offer, 10, doubles gold drops
/// instead of adding cash).
/// </summary>
public static class BuyPackageExtensions {
	/// <summary>
	/// The three arrays must keep one entry per package in enum order, because each lookup indexes
	/// them by (int)package.
	/// </summary>
	static readonly Cash[] amounts = {
		new Cash(1000, 0), new Cash(500, 0), new Cash(2000, 0), new Cash(6000, 0),
		new Cash(3000, 30), new Cash(100, 0),
		new Cash(0, 10), new Cash(0, 30), new Cash(0, 100), new Cash(0, 300),
		new Cash(),
	};

	static readonly float[] prices = { 1.99f, 0.99f, 2.99f, 7.99f, 4.99f, 0, 0.99f, 2.99f, 7.99f, 19.99f, 4.99f };

	static readonly string[] descriptions = {
		"Bag of gold", "Handful of gold", "Chest of gold", "Mountain of gold",
		"Special offer", "Free gold",
		"Handful of crystals", "Bag of crystals", "Chest of crystals", "Mountain of crystals",
		"Double Coins forever",
	};

	public static PurchasableItem PackageToItem(this BuyPackage package) {
		// The store id is the enum name lowercased, e.g. GoldX2Offer looks up "goldx2offer".
		return Unibiller.GetPurchasableItemById(package.ToString().ToLower());
	}

	public static Cash PackageAmount(this BuyPackage package) {
		return amounts[(int)package];
	}

	public static string PackageDescription(this BuyPackage package) {
		return descriptions[(int)package];
	}

	/// <summary>
	/// The price in real money.
	/// </summary>
	public static float PackagePrice(this BuyPackage package) {
		return prices[(int)package];
	}
}
