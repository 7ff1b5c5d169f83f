/*
 * Holds references to an unlock label and message object; Awake is empty.
 */
using UnityEngine;

public class UnlockInformation : MonoBehaviour 
{
	public UILabel unlockInformation;
	public GameObject unlockMessage;
	
	void Awake ()
	{
	}
}
