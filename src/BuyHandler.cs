/*
 * Completes a purchase: only when LockingManager.BuyTank returns true does it refresh the cash
 * display, swap buy for upgrade, and restore normal tank materials.
 */
using UnityEngine;

public class BuyHandler : MonoBehaviour {

	public LockingManager	lockingManager;
	public CashHandler		cashHandler;
	public GameObject		buyButton;
	public GameObject		upgradeButton;
	public ChangeModel		changeModel;

	public void Buy() {
		if (lockingManager.BuyTank()) {
			cashHandler.UpdateCash();
			buyButton.SetActive(false);
			upgradeButton.SetActive(true);
			changeModel.SetTankMaterialsToNormal();
		}
	}
}
