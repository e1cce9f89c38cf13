/*
 * Shop entry for one BuyPackage. Set fills the caption, amount and price labels. OnClick either
 * plays an ad for the free package or starts a purchase through Unibiller. Every entry subscribes
 * to the global biller events while enabled, so each handler first checks that the event's item is
 * this entry's own. A confirmed purchase is credited in CompletePurchase, and both success and
 * failure alerts end by closing the resource list through AlertManager.Resources.Finish.
 */
using UnityEngine;
using Unibill;

public class UIPackage : MonoBehaviour
{
    public UILabel caption;
    public UILabel amount;
    public UILabel price;

    BuyPackage package;

    PurchasableItem CurrentItem
    {
        get { return package.PackageToItem(); }
    }

    public void Set(BuyPackage package)
    {
        this.package = package;

        Cash amount = package.PackageAmount();

        if (package == BuyPackage.GoldX2Offer)
            caption.pivot = UIWidget.Pivot.Left;

        caption.text = package.PackageDescription();
        this.amount.text = package == BuyPackage.GoldX2Offer ? "[F9D82F](gold) x2[-]" : amount.ToTwoLineStringColored();

        // If the biller is not ready yet, the price stays "Pending..." until the onBillerReady
        // callback fills it in.
        Unibiller.onBillerReady += OnBillerReady;

        if (Unibiller.Initialised)
            OnBillerReady(UnibillState.SUCCESS);
        else
            price.text = "Pending...";

        // Comes after the price assignment so an owned double-coins offer always reads "Owned".
        if (package == BuyPackage.GoldX2Offer && AccountState.IsDoubleCoinsActiveForever)
            price.text = "Owned";
    }

    void OnEnable()
    {
        Unibiller.onBillerReady += OnBillerReady;
        Unibiller.onPurchaseFailed += OnFailed;
        Unibiller.onPurchaseCompleteEvent += OnPurchased;
    }

    void OnDisable()
    {
        Unibiller.onBillerReady -= OnBillerReady;
        Unibiller.onPurchaseFailed -= OnFailed;
        Unibiller.onPurchaseCompleteEvent -= OnPurchased;
    }

    void OnClick()
    {
        // Checks run in order: already owned, free package (plays an ad video), offline, and only
        // then a real purchase.
        if (package == BuyPackage.GoldX2Offer && AccountState.IsDoubleCoinsActiveForever)
        {
            UIAlert.ShowFormat("Already Purchased", "You already have [F9D82F]Double Coins[-] active!");
            return;
        }

        if (package == BuyPackage.Free)
        {
            AdsManager.ShowVideo();
            return;
        }

        if (!Unibiller.Initialised)
        {
            UIAlert.Show("You are offline.", "Connect to the network to proceed.", null);
            return;
        }

        Unibiller.initiatePurchase(CurrentItem, string.Empty);
    }

    void OnBillerReady(UnibillState state)
    {
        // "#.##" keeps at most two decimals and drops trailing zeros, e.g. 2 shows "2" and 1.5
        // shows "1.5".
        price.text = package == BuyPackage.Free ? "Free" : CurrentItem.isoCurrencySymbol + " " + CurrentItem.priceInLocalCurrency.ToString("#.##");
    }

    void OnPurchased(PurchaseEvent e)
    {
        // Purchase events go to every package entry, so the item id picks the one entry that
        // should credit the purchase.
        if (package == BuyPackage.Free || !e.PurchasedItem.Id.Equals(CurrentItem.Id)) 
            return;

        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log("Receipt: " + e.Receipt);
        Debug.Log("Transaction ID: " + e.TransactionId);

        CompletePurchase();
    }

    void OnFailed(PurchaseFailedEvent e)
    {
        if (package == BuyPackage.Free || !e.PurchasedItem.Id.Equals(CurrentItem.Id))
            return;

        // A cancellation by the user closes quietly, with no alert.
        if (e.Reason == PurchaseFailureReason.UserCancelled)
            return;
        
        Debug.Log("Purchase failed: " + e.PurchasedItem.Id);
        Debug.Log("Reason: " + e.Reason + ", message: " + e.Message);

        UIAlert.ShowFormat("Purchase Failed!", () => AlertManager.Resources.Finish(false), "Purchase failed with reason {0}. Details: {1}.", e.Reason, e.Message);
    }

    void CompletePurchase()
    {
        AudioManager.PlayPurchaseSound();

        if (package == BuyPackage.GoldX2Offer)
        {
            // The double-coins offer switches the flag on instead of adding cash.
            AccountState.BuyDoubleCoins(true);
            UIAlert.ShowFormat("Congratulations!", () => AlertManager.Resources.Finish(true), "You have [F9D82F]Double Coins[-]! Now all your gold drop in level will be doubled!");
        }
        else
        {
            Cash value = package.PackageAmount();
            // Records the spend, credits the cash, moves the amount from Income to Purchased in
            // the analytics totals, then logs the purchase.
            AccountState.Spent += package.PackagePrice();
            AccountState.Cash += value;
            Analytics.Income -= value;
            Analytics.Purchased += value;
            Analytics.Purchase(package);
            Analytics.Receive("Purchased", package.ToString(), value);
            UIAlert.ShowFormat("Congratulations!", () => AlertManager.Resources.Finish(true), "You have bought {0}. Thank You!", package.PackageAmount());
        }
    }
}
