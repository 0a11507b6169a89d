// Stand-in for PUN classic's PhotonView: view ids, ownership and RPCs run locally on this one client.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	[SerializeField] int id;
	public int ownerId;
	public List<Component> ObservedComponents;

	// As in PUN, the owner is encoded in the view id (ownerId * 1000 + n); 0 marks a scene view.
	public int viewID
	{
		get { return id; }
		set { id = value; ownerId = value / PhotonNetwork.MAX_VIEW_IDS; }
	}
	public bool isSceneView { get { return ownerId == 0; } }
	/// <summary>
	/// Any owner but the local player gives null here; PUN finds that player among the room's
	/// players.
	/// </summary>
	public PhotonPlayer owner { get { return ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null; } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (isSceneView && PhotonNetwork.isMasterClient); } }

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// Others and OthersBuffered reach no one here, and MasterClient runs here even when this
		// client is not master; PUN sends those over the network.
		if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered) Execute(methodName, parameters);
		else if (!PhotonNetwork.connected) Debug.LogError("Cannot send messages when not connected.");
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		// A call for another player is dropped; PUN sends it.
		if (targetPlayer != null && targetPlayer.IsLocal) Execute(methodName, parameters);
	}

	// Finds the [PunRPC] methods of that name on the object's MonoBehaviours whose parameters fit
	// (optionally followed by PhotonMessageInfo) and invokes each, as PUN does for the local player.
	void Execute(string methodName, object[] args)
	{
		if (!PhotonNetwork.connected) { Debug.LogError("Cannot send messages when not connected. RPC " + methodName + " not executed."); return; }
		if (PhotonNetwork.room == null) Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
		if (args == null) args = new object[] { null };
		int found = 0;
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
					object[] call = Fit(m.GetParameters(), args);
					if (call == null) continue;
					found++;
					try { m.Invoke(mb, call); }
					catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
				}
			}
		}
		if (found == 0) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.GetType().Name)));
	}

	object[] Fit(ParameterInfo[] ps, object[] args)
	{
		bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != args.Length && !withInfo) return null;
		for (int i = 0; i < args.Length; i++)
		{
			Type pt = ps[i].ParameterType;
			if (args[i] == null ? pt.IsValueType : !pt.IsInstanceOfType(args[i])) return null;
		}
		if (!withInfo) return args;
		object[] call = new object[ps.Length];
		args.CopyTo(call, 0);
		call[args.Length] = new PhotonMessageInfo();
		return call;
	}
}
