/*
 * In multiplayer, the master client alone spawns the networked ChatBox scene object at start. In
 * single player the component disables itself, and an Account must exist in the scene.
 */
using UnityEngine;
using RestNet;
using LitJson;

public class InstantiateChat : Photon.MonoBehaviour {

	public GameObject ChatBox;

	// Use this for initialization
	void Start () {

			Account account = (Account) FindObjectOfType(typeof(Account));
			if (account.GetSinglePlayer()) {
				gameObject.SetActive(false);
				return;
			}

            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.InstantiateSceneObject("ChatBox", Vector3.zero, Quaternion.identity, 0, null);
            }
	}
	
	// Update is called once per frame
	void Update () {

	}
}
