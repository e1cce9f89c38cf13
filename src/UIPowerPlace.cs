/*
 * Displays one power slot, chosen by index, as locked, empty or holding a power. Clicking a locked
 * slot offers to unlock it at a price set by how many slots are already unlocked. Clicking a
 * filled slot clears it, and clicking an empty one shows a hint. Each change goes through
 * AccountState and then Menu.RefreshComponents.
 */
using System;
using UnityEngine;

public class UIPowerPlace : GameStart
{
	/// <summary>
	/// Indexed by AccountState.UnlockedPowers, so the first entry applies with 0 unlocked and the
	/// second with 1.
	/// </summary>
	static readonly Cash[] unlockPrices = new Cash[] { new Cash(0, 20), new Cash(0, 60), };

	public UISprite powerIcon;
	public UISprite backIcon;
	public GameObject premium;

	public int index;

	public override void Init ()
	{
		string powerId = AccountState.GetPower(index);

		backIcon.spriteName = AccountState.IsLocked(index) ? "locked" : "empty";
		premium.SetActive(AccountState.IsLocked(index));

		if (powerId == null || AccountState.IsLocked(index))
		{
			powerIcon.gameObject.SetActive(false);
			return;
		}
		else
		{
			powerIcon.gameObject.SetActive(true);
			UIPowerButton.SetIcon(powerIcon, powerId, true);
		}

	}

	void OnClick()
	{
		if (AccountState.IsLocked(index))
		{
			Cash price = unlockPrices[AccountState.UnlockedPowers];

			AlertManager.BuyWithConfirm("Locked slot",
				String.Format("Do you want to unlock this additional power slot for {0}?", price),
				"Yes", price, "unlock power slot", new UIAlertButton(delegate {
				AccountState.Cash -= price;
				
								// UnlockedPowers is read here before its increment below, so the
								// reported slot number is the current count plus two.
								Analytics.Spent("Slots", (AccountState.UnlockedPowers + 2).ToString(), price);
								Analytics.Energy("Slots", (AccountState.UnlockedPowers + 2).ToString());

				AccountState.UnlockedPowers++;
				Menu.RefreshComponents();
			}));

			return;
		}

		if (AccountState.GetPower(index) != null)
		{
			AccountState.SetPower(null, index);
			Menu.RefreshComponents();
		}
		else
			UIAlert.Show("Empty slot", "This slot is already empty, toggle any of your powers to set them here.");
	}
}
