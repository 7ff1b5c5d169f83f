// Stands in for the SponsorPay video-ad plugin's SponsorPayIntegration (the offer wall on the
// monetization object). No ad network is reached: a request finds no offer, so offerStatus stays false
// and no video can be shown.
using UnityEngine;

public class SponsorPayIntegration : MonoBehaviour
{
	/// True while a video offer is ready to be shown.
	public bool offerStatus;

	/// Asks the offer wall for a video: none is found.
	public void ManualRequest ()
	{
		offerStatus = false;
	}
}
