using UnityEngine;

/// <summary>
/// Purchase confirmation. It never charges: onBuy pays. With too little cash it offers the
/// resource shop instead and asks again after a purchase. Works while time is paused.
/// </summary>
public class AlertManager : MonoBehaviour {
	static AlertManager instance;

	// set from editor
	public UIHint hint;
	public UIPackageList resources;
	public GameObject window;
	public UILabel caption;
	public UILabel text;
	public UILabel buttonLabel;

	string askCaption, askText, askButton, purpose;
	Cash cost;
	UIAlertButton onBuy, onCancel;

	void Awake() {
		instance = this;
	}

	public static UIHint Hint { get { return instance.hint; } }

	public static UIPackageList Resources { get { return instance.resources; } }

	/// <summary>
	/// Every caller passes null for the last button.
	/// </summary>
	public static void Buy(Cash cost, string purpose, UIAlertButton onBuy, UIAlertButton onCancel = null, UIAlertButton unused = null) {
		instance.Open("Confirm", string.Format("Do you want to {0} for {1}?", purpose, cost), "Buy", cost, purpose, onBuy, onCancel);
	}

	public static void BuyWithConfirm(string caption, string text, string button, Cash cost, string purpose, UIAlertButton onBuy) {
		instance.Open(caption, text, button, cost, purpose, onBuy, null);
	}

	void Open(string caption, string text, string button, Cash cost, string purpose, UIAlertButton onBuy, UIAlertButton onCancel) {
		askCaption = caption;
		askText = text;
		askButton = button;
		this.cost = cost;
		this.purpose = purpose;
		this.onBuy = onBuy;
		this.onCancel = onCancel;
		Ask();
	}

	void Ask() {
		bool enough = AccountState.Cash.Has(cost);
		caption.text = enough ? askCaption : "Not enough resources";
		text.text = enough ? askText : string.Format("You need {0} to {1}. Get more?", cost, purpose);
		buttonLabel.text = enough ? askButton : "Get more";
		window.SetActive(true);
	}

	public void OnBuyClick() {
		window.SetActive(false);
		if (AccountState.Cash.Has(cost)) {
			onBuy();
			return;
		}
		resources.Show((bool purchased) => {
			if (purchased) {
				Ask();
			} else {
				OnCancelClick();
			}
		});
	}

	public void OnCancelClick() {
		window.SetActive(false);
		if (onCancel != null) {
			onCancel();
		}
	}
}
