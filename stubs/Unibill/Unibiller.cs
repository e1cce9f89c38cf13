// Stand-in for the billing library, written for this project. Billing is offline here: it is
// never ready by itself and nothing is bought; tests drive it through the ForTest calls.
using System.Collections.Generic;

namespace Unibill {
	public enum UnibillState { SUCCESS }

	public enum PurchaseFailureReason { UserCancelled }

	public class PurchasableItem {
		public string Id;
		public string isoCurrencySymbol = "USD";
		public decimal priceInLocalCurrency;
	}

	public class PurchaseEvent {
		public PurchasableItem PurchasedItem;
		public string Receipt;
		public string TransactionId;
	}

	public class PurchaseFailedEvent {
		public PurchasableItem PurchasedItem;
		public PurchaseFailureReason Reason;
		public string Message;
	}

	public static class Unibiller {
		public static event System.Action<UnibillState> onBillerReady;
		public static event System.Action<PurchaseEvent> onPurchaseCompleteEvent;
		public static event System.Action<PurchaseFailedEvent> onPurchaseFailed;
		static Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
		static int transactions;

		public static bool Initialised { get; private set; }

		// The same item for the same id.
		public static PurchasableItem GetPurchasableItemById(string id) {
			PurchasableItem item;
			if (!items.TryGetValue(id, out item)) items[id] = item = new PurchasableItem { Id = id };
			return item;
		}

		// Offline: the purchase neither completes nor fails by itself.
		public static void initiatePurchase(PurchasableItem item, string developerPayload) {
		}

		public static void CompletePurchaseForTest(PurchasableItem item) {
			transactions++;
			if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent { PurchasedItem = item, Receipt = "test receipt " + transactions, TransactionId = "test " + transactions });
		}
	}
}
