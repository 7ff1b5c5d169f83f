// Stands in for Photon PUN's PhotonView (a networked object's identity and its RPCs). The room is
// in-process: this machine is the only client and the master client, so an RPC runs here once for
// every target that includes this client, and nowhere for the others.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
	/// Views of one owner are numbered ownerID * MaxViewIds + n; scene views (owner 0) take 1 .. 999.
	public const int MaxViewIds = 1000;

	/// 0 until the view gets its number: PhotonNetwork.Instantiate hands it one, a view built in a
	/// scene takes the next scene number in Awake.
	public int viewID;

	/// The actor number of the player that instantiated it; 0 for a scene view (the master client's).
	public int ownerId;

	/// The player that instantiated it; null for a scene view.
	public PhotonPlayer owner {
		get { return PhotonPlayer.Find (ownerId); }
	}

	public bool isSceneView {
		get { return ownerId == 0; }
	}

	/// True for this client's views and, since this client is the master client, for scene views
	/// while it is in a room.
	public bool isMine {
		get {
			if (isSceneView)
				return PhotonNetwork.isMasterClient;
			return ownerId == PhotonNetwork.player.ID;
		}
	}

	void Awake ()
	{
		if (viewID == 0)
			viewID = PhotonNetwork.AllocateSceneViewID ();
	}

	/// Calls the [RPC] method methodName on every script of this view's GameObject, once for each
	/// target that exists: this client for All, AllBuffered, MasterClient and the ViaServer targets;
	/// nobody for Others and OthersBuffered. Buffered calls are not kept: no client joins later.
	public void RPC (string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.connected) {
			Debug.LogError ("Could not execute RPC " + methodName + ". Possible reasons: not connected to Photon.");
			return;
		}
		if (PhotonNetwork.room == null) {
			Debug.LogWarning ("Cannot send RPCs in Lobby! RPC dropped.");
			return;
		}
		if (parameters == null)
			parameters = new object[0];
		switch (target) {
		case PhotonTargets.All:
		case PhotonTargets.AllBuffered:
		case PhotonTargets.AllViaServer:
		case PhotonTargets.AllBufferedViaServer:
		case PhotonTargets.MasterClient:
			ExecuteRpc (methodName, parameters);
			break;
		case PhotonTargets.Others:
		case PhotonTargets.OthersBuffered:
			break;
		}
	}

	void ExecuteRpc (string methodName, object[] parameters)
	{
		PhotonMessageInfo info = new PhotonMessageInfo (PhotonNetwork.player, Time.time);
		bool named = false;
		bool called = false;
		foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour> ()) {
			if (script == null)
				continue;
			foreach (MethodInfo method in RpcMethods (script.GetType (), methodName)) {
				named = true;
				object[] args = Arguments (method, parameters, info);
				if (args == null)
					continue;
				called = true;
				UnityEngine.MonoBehaviour receiver = script;
				Host.SafeCall (() => method.Invoke (receiver, BindingFlags.DoNotWrapExceptions, null, args, null));
				break;
			}
		}
		if (!named)
			Debug.LogError ("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC] property! Args: " + TypeList (parameters));
		else if (!called)
			Debug.LogError ("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" that takes " + parameters.Length + " argument(s): " + TypeList (parameters));
	}

	/// Methods of that name marked [RPC], public or not, declared by the type or a base type; an
	/// override or a hidden base method with the same parameters is listed once (the most derived).
	static List<MethodInfo> RpcMethods (Type type, string methodName)
	{
		List<MethodInfo> found = new List<MethodInfo> ();
		HashSet<string> signatures = new HashSet<string> ();
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType) {
			MethodInfo[] methods = t.GetMethods (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			foreach (MethodInfo m in methods) {
				if (m.Name != methodName)
					continue;
				string signature = Signature (m);
				if (!signatures.Add (signature))
					continue;
				if (m.IsDefined (typeof(RPC), true) || m.GetBaseDefinition ().IsDefined (typeof(RPC), true))
					found.Add (m);
			}
		}
		return found;
	}

	static string Signature (MethodInfo m)
	{
		List<string> names = new List<string> ();
		foreach (ParameterInfo p in m.GetParameters ())
			names.Add (p.ParameterType.FullName);
		return string.Join (",", names);
	}

	/// The call's arguments when they fit the method's parameters (a last PhotonMessageInfo parameter
	/// gets info), else null.
	static object[] Arguments (MethodInfo method, object[] parameters, PhotonMessageInfo info)
	{
		ParameterInfo[] ps = method.GetParameters ();
		bool withInfo = ps.Length == parameters.Length + 1 && ps [ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != parameters.Length && !withInfo)
			return null;
		for (int i = 0; i < parameters.Length; i++) {
			Type type = ps [i].ParameterType;
			object arg = parameters [i];
			if (arg == null) {
				if (type.IsValueType && Nullable.GetUnderlyingType (type) == null)
					return null;
			} else if (!type.IsAssignableFrom (arg.GetType ())) {
				return null;
			}
		}
		if (!withInfo)
			return parameters;
		object[] args = new object[ps.Length];
		Array.Copy (parameters, args, parameters.Length);
		args [ps.Length - 1] = info;
		return args;
	}

	static string TypeList (object[] parameters)
	{
		List<string> names = new List<string> ();
		foreach (object p in parameters)
			names.Add (p == null ? "null" : p.GetType ().Name);
		return string.Join (", ", names);
	}

	public override string ToString ()
	{
		return string.Format ("View ({0}){1}", viewID, isSceneView ? " (scene)" : "");
	}
}
