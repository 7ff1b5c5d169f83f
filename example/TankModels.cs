// The tank models, registered for Resources.Load under the model names the scripts use
// (LockingManager.tModelNames, GarageManager.singleplayerTanks, Game's bot models). Each carries its
// tier class (LightTank1..5, MediumTank1..5; the heavy tanks HeavyTank5, the only heavy class, and
// the artillery ArtilleryTank, the only one of its kind) and the parts Player, Bot and Ball look up
// by name: body, turret, cannon, Firepoint, the LODs and the tracks (with MoveTrack).
// Body and turret colliders are triggers while the tank lives and the cannon's is off (Shared turns
// them solid when it dies); the tracks are the solid colliders the tank rests on.
using System;
using UnityEngine;

public static class TankModels
{
	public static readonly string[] Light = { "MKVI", "LT vz 34", "T-70", "Marmon-Herrington CTLS", "Mk VIII" };
	public static readonly string[] Medium = { "M15_42", "Panzer III", "Panzer IV", "M4 Sherman", "Panther" };
	public static readonly string[] Heavy = { "KV-1", "Tiger I", "IS-1", "Tiger II", "T-29" };
	public static readonly string[] Artillery = { "Panzerjager I", "T2_Artillery_Tank", "T3_Artillery_Tank", "T4_Artillery_Tank", "T5_Artillery_Tank" };

	static readonly Func<GameObject, Tank>[] lightClasses = {
		go => go.AddComponent<LightTank1> (), go => go.AddComponent<LightTank2> (), go => go.AddComponent<LightTank3> (),
		go => go.AddComponent<LightTank4> (), go => go.AddComponent<LightTank5> (),
	};
	static readonly Func<GameObject, Tank>[] mediumClasses = {
		go => go.AddComponent<MediumTank1> (), go => go.AddComponent<MediumTank2> (), go => go.AddComponent<MediumTank3> (),
		go => go.AddComponent<MediumTank4> (), go => go.AddComponent<MediumTank5> (),
	};
	static readonly Func<GameObject, Tank> heavyClass = go => go.AddComponent<HeavyTank5> ();
	static readonly Func<GameObject, Tank> artilleryClass = go => go.AddComponent<ArtilleryTank> ();

	public static void Register ()
	{
		for (int i = 0; i < 5; i++) {
			Model (Light[i], lightClasses[i], 1f);
			Model (Medium[i], mediumClasses[i], 1.1f);
			Model (Heavy[i], heavyClass, 1.2f);
			Model (Artillery[i], artilleryClass, 1f);
		}
	}

	/// One model: parts laid out along +z (its front), size grows with the class.
	static void Model (string name, Func<GameObject, Tank> tierClass, float s)
	{
		GameObject root = Prefabs.Obj (name, null);

		GameObject body = Prefabs.Obj ("body", root, new Vector3 (0f, 1.1f * s, 0f), Vector3.one);
		Prefabs.Renderer (body, name + "_body");
		Prefabs.Box (body, Vector3.zero, new Vector3 (2.4f * s, 1f * s, 4.4f * s)).isTrigger = true;

		GameObject turret = Prefabs.Obj ("turret", root, new Vector3 (0f, 1.95f * s, -0.2f * s), Vector3.one);
		Prefabs.Renderer (turret, name + "_turret");
		Prefabs.Box (turret, Vector3.zero, new Vector3 (1.8f * s, 0.7f * s, 2.0f * s)).isTrigger = true;

		GameObject cannon = Prefabs.Obj ("cannon", turret, new Vector3 (0f, 0.05f * s, 1.0f * s), Vector3.one);
		Prefabs.Renderer (cannon, name + "_cannon");
		Prefabs.Box (cannon, new Vector3 (0f, 0f, 1.2f * s), new Vector3 (0.3f, 0.3f, 2.4f * s)).enabled = false;
		Prefabs.Obj ("Firepoint", cannon, new Vector3 (0f, 0f, 2.5f * s), Vector3.one);

		// LODs: Player hangs them under the turret and the cannon.
		Prefabs.Renderer (Prefabs.Obj ("turretLOD1", root, turret.transform.localPosition, Vector3.one), name + "_turret");
		Prefabs.Renderer (Prefabs.Obj ("turretLOD2", root, turret.transform.localPosition, Vector3.one), name + "_turret");
		Vector3 cannonPos = turret.transform.localPosition + cannon.transform.localPosition;
		Prefabs.Renderer (Prefabs.Obj ("cannonLOD1", root, cannonPos, Vector3.one), name + "_cannon");
		Prefabs.Renderer (Prefabs.Obj ("cannonLOD2", root, cannonPos, Vector3.one), name + "_cannon");

		Track ("Lefttrack", root, -1.25f * s, s, true);
		Track ("Righttrack", root, 1.25f * s, s, true);
		Track ("LefttrackLOD", root, -1.25f * s, s, false);
		Track ("RighttrackLOD", root, 1.25f * s, s, false);

		tierClass (root);
		Host.RegisterResource (name, root);
	}

	static void Track (string name, GameObject root, float x, float s, bool solid)
	{
		GameObject track = Prefabs.Obj (name, root, new Vector3 (x, 0.45f, 0f), Vector3.one);
		Prefabs.Renderer (track, "Track");
		if (solid)
			Prefabs.Box (track, Vector3.zero, new Vector3 (0.7f * s, 0.9f, 4.8f * s));
		track.AddComponent<MoveTrack> ();
	}
}
