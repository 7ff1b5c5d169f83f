/*
 * Shows a single preview tank under this transform. DefaultViewModel, both ChangeViewModel
 * overloads and SetTankMaterialsToNormal run the same steps. They resolve a key to a Resources
 * path through lockingManager.tModelNames and instantiate that prefab. They then scale it, copy
 * the old model's rotation, destroy the old model and take over tankmodel. The three preview
 * methods also save the path to PlayerPrefs "ModelName", tell Account the tank class, and call
 * CheckTankState. CheckTankState sets the buy and upgrade buttons from lockingManager.lockInfos
 * and tints locked tanks gray or black.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChangeModel : MonoBehaviour {

	public GameObject 					tankmodel;
	public string						specificTypeName;
	public string 						mlayerName;
	public TankStats					tankStats;
	public SelectedTankInformation		stInfo;
	public LockingManager				lockingManager;
	public UnlockInformation			unLockInformation;
	
	public string 						objName;
	public GameObject					upgradeButton;
	public GameObject					buyButton;

	/// <summary>
	/// Set by Initialize, and OnEnable refreshes the tank state only once it is true.
	/// </summary>
	public bool							initializeOnce = false;

	/// <summary>
	/// tankmodel must be assigned before this runs, because its name is read.
	/// </summary>
	public void Initialize() {
		string tankModelName = tankmodel.gameObject.name;

		initializeOnce = true;
	}

	void Update () {

	}

	public void DefaultViewModel(string modelName) {
		// Reverse lookup that keeps the first key whose value equals modelName; if none matches,
		// objName keeps its previous value.
		foreach (KeyValuePair<string, string> row in lockingManager.tModelNames) {
			if (row.Value == modelName) {
				objName = row.Key;
				break;
			}
		}
		
		// specificTypeName is the Resources path; SetTankMaterialsToNormal later reloads the same
		// prefab from it.
		specificTypeName = lockingManager.tModelNames[objName];
		
		GameObject model = (GameObject) Resources.Load(specificTypeName);
		GameObject inst = (GameObject) Instantiate(model);
		PlayerPrefs.SetString("ModelName", specificTypeName);
		inst.transform.parent = transform;
		
		// Later checks override earlier ones. Light, medium and heavy tanks get 1.1, while
		// artillery, or a prefab with none of these components, stays at 1.0.
		float scale = 1.0f;
		if (model.GetComponent<LightTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<MediumTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<HeavyTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<ArtilleryTank>() != null) {
			scale = 1.0f;
		}
		
		// For HUD - Ammo ui
		string classType = inst.GetComponent<Tank>().ClassType;
		
		Account account = (Account) FindObjectOfType(typeof(Account));
		// DontRequireReceiver means no error is raised if Account has no SetTankType method.
		if (account != null) {account.SendMessage("SetTankType", classType, SendMessageOptions.DontRequireReceiver);}
		
		// Converts the class factor into a uniform local scale: 100 * (1.1 / 1.3) ≈ 84.6, and 100
		// * (1.0 / 1.3) ≈ 76.9.
		float newScale = (100f) * (scale/1.3f);
		inst.transform.localScale = new Vector3(newScale, newScale, newScale);
		
		inst.transform.position = transform.position;
		// The old model's rotation has to be read here, before it is destroyed and tankmodel is
		// replaced on the next lines.
		inst.transform.rotation = tankmodel.transform.rotation;
		
		Destroy(tankmodel);
		tankmodel = inst;

		// Applies the layer to every descendant, since setting the layer on the root alone does
		// not change its children.
		SetLayerRecursively(tankmodel, LayerMask.NameToLayer(mlayerName));

		// The instance is renamed to the bare key (without "(Clone)"), so its name can again be
		// used to look it up in tModelNames and lockInfos.
		tankmodel.gameObject.name = objName;
		CheckTankState();
	}

	public void ChangeViewModel(string _objName) {
		// Strips the "(Clone)" suffix that Unity adds to instantiated objects; the remaining name
		// must be a key of tModelNames.
		objName = _objName.Replace("(Clone)", string.Empty);
		specificTypeName = lockingManager.tModelNames[objName];
		
		GameObject model = (GameObject) Resources.Load(specificTypeName);
		GameObject inst = (GameObject) Instantiate(model);
		PlayerPrefs.SetString("ModelName", specificTypeName);
		inst.transform.parent = transform;

		float scale = 1.0f;
		if (model.GetComponent<LightTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<MediumTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<HeavyTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<ArtilleryTank>() != null) {
			scale = 1.0f;
		}

		// For HUD - Ammo ui
		string classType = inst.GetComponent<Tank>().ClassType;

		Account account = (Account) FindObjectOfType(typeof(Account));
		if (account != null) {account.SendMessage("SetTankType", classType, SendMessageOptions.DontRequireReceiver);}

		float newScale = (100f) * (scale/1.3f);
		inst.transform.localScale = new Vector3(newScale, newScale, newScale);

		inst.transform.position = transform.position;
		inst.transform.rotation = tankmodel.transform.rotation;

		Destroy(tankmodel);
		tankmodel = inst;
		
		SetLayerRecursively(tankmodel, LayerMask.NameToLayer(mlayerName));

		tankmodel.gameObject.name = objName;
		CheckTankState();
	}

	public void ChangeViewModel(GameObject obj) {
		// Same pipeline as the string overload, with the key taken from the given object's name.
		objName = obj.gameObject.name.Replace("(Clone)", string.Empty);
		specificTypeName = lockingManager.tModelNames[objName];

		GameObject model = (GameObject) Resources.Load(specificTypeName);
		GameObject inst = (GameObject) Instantiate(model);
		PlayerPrefs.SetString("ModelName", specificTypeName);
		inst.transform.parent = transform;
		
		float scale = 1.0f;
		if (model.GetComponent<LightTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<MediumTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<HeavyTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<ArtilleryTank>() != null) {
			scale = 1.0f;
		}
		
		// For HUD - Ammo ui
		string classType = inst.GetComponent<Tank>().ClassType;
		
		Account account = (Account) FindObjectOfType(typeof(Account));
		if (account != null) {account.SendMessage("SetTankType", classType, SendMessageOptions.DontRequireReceiver);}
		
		float newScale = (100f) * (scale/1.3f);
		inst.transform.localScale = new Vector3(newScale, newScale, newScale);
		
		inst.transform.position = transform.position;
		inst.transform.rotation = tankmodel.transform.rotation;
		
		Destroy(tankmodel);
		tankmodel = inst;
		
		SetLayerRecursively(tankmodel, LayerMask.NameToLayer(mlayerName));
		
		tankmodel.gameObject.name = objName;
		CheckTankState();
	}

	void CheckTankState() {
		// The buttons follow the previewed tank's LockInformation: buy for a tank for sale, upgrade
		// for an owned one, online only.
		if (objName == null || !lockingManager.lockInfos.ContainsKey(objName)) {
			// Leaves the buttons and materials as they were when the key has no lock entry.
			return;
		}
		LockInformation info = lockingManager.lockInfos[objName];
		Account acc = (Account) FindObjectOfType(typeof(Account));
		bool online = acc != null && !acc.GetSinglePlayer();
		// Online and locked for sale: buy shown and grayscale. Locked otherwise: both buttons
		// hidden and black. Unlocked: upgrade shown online, and the freshly instantiated materials
		// are left as they are.
		buyButton.SetActive(online && info.locked && info.buy);
		upgradeButton.SetActive(online && !info.locked);
		if (info.locked && info.buy && online) {
			SetTankMaterialsToGrayScale();
		} else if (info.locked) {
			SetTankMaterialsToBlack();
		}
	}

	void OnEnable() {
		if (initializeOnce) {
			// Re-evaluates the buttons each time the object is reactivated, but only after
			// Initialize has run.
			CheckTankState();
		}
	}

    /// <summary>
    /// Depth-first walk that sets the layer on the object and then on each child in turn.
    /// </summary>
    public static void SetLayerRecursively(GameObject obj, int newLayer) {
        if (null == obj) { return; } obj.layer = newLayer;

        foreach (Transform child in obj.transform) {
            if (null == child) { continue; }
			
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

	public void SetTankMaterialsToGrayScale() {
		// Reading renderer.material gives each renderer its own material instance, so only this
		// preview is affected. The parts named Lefttrack and Righttrack get the transparent
		// grayscale shader and every other part gets GreyScale.
		MeshRenderer[] renderers = tankmodel.GetComponentsInChildren<MeshRenderer>();
		for(int i = 0; i < renderers.Length; i++) {
			switch ((renderers[i].gameObject.name)) {
				case "Lefttrack":
					renderers[i].material.shader = Shader.Find("Custom/GrayScale_Transparent");
					break;
				case "Righttrack":
					renderers[i].material.shader = Shader.Find("Custom/GrayScale_Transparent");
					break;
				default:
					renderers[i].material.shader = Shader.Find("Custom/GreyScale");
					break;
			}
		}
	}

	public void SetTankMaterialsToBlack() {
		MeshRenderer[] renderers = tankmodel.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < renderers.Length; i++) {
			// Every renderer gets the Diffuse2 shader tinted black.
			renderers[i].material.shader = Shader.Find("Diffuse2");
			renderers[i].material.color = Color.black;
		}
	}

	public void SetTankMaterialsToNormal() {
		// Restores normal looks by re-instantiating the prefab rather than reverting shaders, so
		// specificTypeName must already be set by an earlier preview call. Unlike those calls, it
		// neither notifies Account nor runs CheckTankState.
		GameObject model = (GameObject) Resources.Load(specificTypeName);
		GameObject inst = (GameObject) Instantiate(model);
		PlayerPrefs.SetString("ModelName", specificTypeName);
		inst.transform.parent = transform;
		
		float scale = 1.0f;
		if (model.GetComponent<LightTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<MediumTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<HeavyTank>() != null) {
			scale = 1.1f;
		}
		if (model.GetComponent<ArtilleryTank>() != null) {
			scale = 1.0f;
		}
		
		float newScale = (100f) * (scale/1.3f);
		inst.transform.localScale = new Vector3(newScale, newScale, newScale);
		
		inst.transform.position = transform.position;
		inst.transform.rotation = tankmodel.transform.rotation;
		
		Destroy(tankmodel);
		tankmodel = inst;
		
		SetLayerRecursively(tankmodel, LayerMask.NameToLayer(mlayerName));
		
		tankmodel.gameObject.name = objName;
	}
}
