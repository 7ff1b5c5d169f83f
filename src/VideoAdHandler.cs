/*
 * Grants a reward once a video has been watched. When enabled it requests an offer through the
 * sponsor integration on the monetization manager object and subscribes to payment confirmation,
 * and it unsubscribes when disabled. Each confirmation sends either a booster amount of 30 or a
 * diamond to the reward screen, then requests again.
 */
using UnityEngine;
using PaymentService;

public class VideoAdHandler : MonoBehaviour
{
	public GameObject rewardScreen;
	public bool    diamonds;
	private float   timer;
	public  GameObject MonetizationManager;
	
	PaymentInterface eventInterface = PaymentIntegration.eventInterface;
	
	void OnEnable() {
		timer = 0.0f;
		// The manager is looked up here when none was assigned in the inspector.
		if(MonetizationManager == null) {
			IAPManager manager = (IAPManager)FindObjectOfType(typeof(IAPManager));
			MonetizationManager = manager.gameObject;
		}
		MonetizationManager.GetComponent<SponsorPayIntegration>().ManualRequest();
		// The matching removal in OnDisable keeps repeated enables from stacking handlers.
		eventInterface.PaymentConfirmed +=VideoWatched;
	}
	
	void OnDisable() {
		eventInterface.PaymentConfirmed -=VideoWatched;
	}
	
	void ShowVideo()
	{
		eventInterface.FirePaymentRequestEvent(0, "", "", "");

	}

	void Update() {
	}

	void VideoWatched(string eventId)
	{
		if(diamonds == false) {
			// With DontRequireReceiver, a reward screen that lacks the method gets nothing and no
			// error is raised.
			rewardScreen.SendMessage("AddBooster", 30, SendMessageOptions.DontRequireReceiver);
		}
		else {
			rewardScreen.SendMessage("AddDiamond", SendMessageOptions.DontRequireReceiver);
		}
		if(MonetizationManager == null)
		{
			IAPManager manager = (IAPManager)FindObjectOfType(typeof(IAPManager));
			MonetizationManager = manager.gameObject;
		}
		MonetizationManager.GetComponent<SponsorPayIntegration>().ManualRequest();
	}
}
