// Stand-in for PUN classic's PhotonNetwork, working as one local client (modelled on PUN's offline mode): rooms live in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;

public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;
	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;
	public static int sendRateOnSerialize = 10;
	public static readonly PhotonPlayer player = new PhotonPlayer(true, 1, string.Empty);

	static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static readonly List<GameObject> instantiated = new List<GameObject>();
	static readonly Queue<Action> pending = new Queue<Action>();
	static bool busy;
	static int lastViewSubId, lastSceneViewSubId;
	static PhotonHandler handler;

	public static bool connected { get; private set; }
	public static bool connectedAndReady { get { return connected && !busy; } }
	public static Room room { get; private set; }
	public static bool isMasterClient { get { return room != null && room.Master == player; } }
	public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
	/// <summary>
	/// Returns a fixed 1 while connected, whereas PUN reports the measured round-trip time in
	/// milliseconds.
	/// </summary>
	public static int GetPing() { return connected ? 1 : 0; }

	// Operations answer on a later frame, as the server's responses would.
	static void Later(Action a)
	{
		if (handler == null) handler = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
		pending.Enqueue(a);
	}

	static bool Ready(string op)
	{
		if (connectedAndReady && room == null) return true;
		Debug.LogError(op + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		// gameVersion is ignored, whereas PUN uses it to keep clients of different versions apart.
		if (connected || busy) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'."); return false; }
		busy = true;
		Later(() => { connected = true; SendMonoMessage("OnConnectedToPhoton"); ToMaster(); });
		return true;
	}

	static void ToMaster()
	{
		busy = false;
		if (!autoJoinLobby) { SendMonoMessage("OnConnectedToMaster"); return; }
		SendMonoMessage("OnJoinedLobby");
	}

	static Room FindRoom(string name)
	{
		Room r;
		if (name == null || !rooms.TryGetValue(name, out r)) return null;
		if (r.PlayerCount == 0 && Time.time - r.EmptySince > r.Options.EmptyRoomTtl / 1000f) { rooms.Remove(name); return null; }
		return r;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null)
	{
		if (!Ready("CreateRoom")) return false;
		busy = true;
		Later(() =>
		{
			string name = roomName ?? Guid.NewGuid().ToString();
			if (FindRoom(name) != null) { Failed("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist."); return; }
			rooms[name] = new Room(name, roomOptions);
			Enter(rooms[name], true);
		});
		return true;
	}

	public static bool JoinRoom(string roomName) { return Join(roomName, false); }

	public static bool ReJoinRoom(string roomName) { return Join(roomName, true); }

	static bool Join(string roomName, bool rejoin)
	{
		if (!Ready("JoinRoom")) return false;
		busy = true;
		Later(() =>
		{
			Room r = FindRoom(roomName);
			if (r == null) Failed("OnPhotonJoinRoomFailed", 32758, "Game does not exist");
			else if (!r.IsOpen) Failed("OnPhotonJoinRoomFailed", 32764, "Game closed");
			else if (r.MaxPlayers > 0 && r.PlayerCount >= r.MaxPlayers) Failed("OnPhotonJoinRoomFailed", 32765, "Game full");
			else Enter(r, false, rejoin);
		});
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
	{
		if (!Ready("JoinRandomRoom")) return false;
		busy = true;
		Later(() =>
		{
			// matchingType, typedLobby and sqlLobbyFilter are ignored, so this always takes the
			// first matching room, unlike PUN, where the server matches by mode, lobby and SQL
			// filter.
			Room r = rooms.Keys.ToList().Select(FindRoom).FirstOrDefault(x => x != null && x.IsOpen && x.IsVisible
				&& (x.MaxPlayers == 0 || x.PlayerCount < x.MaxPlayers) && (expectedMaxPlayers == 0 || x.MaxPlayers == expectedMaxPlayers)
				&& (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(e => Equals(x.CustomProperties[e.Key], e.Value))));
			if (r == null) Failed("OnPhotonRandomJoinFailed", 32760, "No match found");
			else Enter(r, false);
		});
		return true;
	}

	public static RoomInfo[] GetRoomList()
	{
		return rooms.Keys.ToList().Select(FindRoom).Where(r => r != null && r.IsVisible).ToArray();
	}

	static void Failed(string callback, short code, string msg)
	{
		busy = false;
		SendMonoMessage(callback, (object)new object[] { code, msg });
	}

	static void Enter(Room r, bool created, bool rejoin = false)
	{
		busy = false;
		player.IsInactive = false;
		r.Players.Add(player);
		if (r.Master == null || !r.Players.Contains(r.Master)) r.Master = player;
		room = r;
		// A rejoining player gets the room's cached instantiations again (its own objects and the scene's), with their view ids.
		if (rejoin)
			foreach (Room.Instantiation c in r.Cached.ToList())
			{
				int i = 0;
				r.Cached.Remove(c);
				Cache(DoInstantiate(c.Prefab, c.Position, c.Rotation, () => c.ViewIds[i++]), c.Prefab, c.Position, c.Rotation);
			}
		if (created) SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
	}

	public static bool LeaveRoom(bool becomeInactive = true)
	{
		if (room == null) { Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one."); return false; }
		busy = true;
		Later(() => { LeftRoom(); ToMaster(); });
		return true;
	}

	// As PUN's LeftRoomCleanup: this client's copies of the room's objects go (the room keeps them for a rejoin).
	static void LeftRoom()
	{
		foreach (GameObject go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
		instantiated.Clear();
		room.Players.Remove(player);
		room.EmptySince = Time.time;
		room = null;
		SendMonoMessage("OnLeftRoom");
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		if (!isMasterClient || masterClientPlayer == null || !room.Players.Contains(masterClientPlayer)) return false;
		if (room.Master == masterClientPlayer) return true;
		room.Master = masterClientPlayer;
		SendMonoMessage("OnMasterClientSwitched", masterClientPlayer);
		return true;
	}

	/// <summary>
	/// Loads the scene only here; automaticallySyncScene has no effect, whereas PUN makes the other
	/// clients load the master client's level.
	/// </summary>
	public static void LoadLevel(string levelName) { UnityEngine.SceneManagement.SceneManager.LoadScene(levelName); }

	public static int AllocateViewID() { return player.ID * MAX_VIEW_IDS + (++lastViewSubId % MAX_VIEW_IDS); }
	static int AllocateSceneViewID() { return ++lastSceneViewSubId % MAX_VIEW_IDS; }

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
	{
		// group and data are ignored, whereas PUN sends to the given interest group and hands data
		// to the copies as instantiationData.
		return Cache(DoInstantiate(prefabName, position, rotation, AllocateViewID), prefabName, position, rotation);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!isMasterClient) { Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room."); return null; }
		return Cache(DoInstantiate(prefabName, position, rotation, AllocateSceneViewID), prefabName, position, rotation);
	}

	// As PUN's cached instantiation events: the room keeps what is instantiated in it (until destroyed) for a rejoin.
	static GameObject Cache(GameObject go, string prefabName, Vector3 position, Quaternion rotation)
	{
		if (go != null) room.Cached.Add(new Room.Instantiation { Go = go, Prefab = prefabName, Position = position, Rotation = rotation, ViewIds = go.GetComponentsInChildren<PhotonView>(true).Select(v => v.viewID).ToArray() });
		return go;
	}

	// As PUN: the prefab's views get their ids before the copy is made, so Awake already sees them.
	static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, Func<int> newId)
	{
		if (room == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + (connected ? "ConnectedToMaster" : "Disconnected")); return null; }
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)"); return null; }
		PhotonView[] views = SetViews(prefab, newId);
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		PhotonView[] copies = go.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < views.Length && i < copies.Length; i++) { copies[i].viewID = views[i].viewID; views[i].viewID = 0; }
		instantiated.Add(go);
		// The message info is a default one, whereas PUN fills in the sender and the time of the
		// instantiation.
		SendMonoMessage(go, "OnPhotonInstantiate", new PhotonMessageInfo());
		return go;
	}

	static PhotonView[] SetViews(GameObject go, Func<int> newId)
	{
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0) views = new[] { go.AddComponent<PhotonView>() };
		foreach (PhotonView v in views) v.viewID = newId();
		return views;
	}

	public static void Destroy(PhotonView targetView)
	{
		if (targetView != null) Destroy(targetView.gameObject);
	}

	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null) return;
		PhotonView v = targetGo.GetComponent<PhotonView>();
		if (room != null && v != null && !v.isMine && !isMasterClient) { Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + v); return; }
		instantiated.Remove(targetGo);
		if (room != null) room.Cached.RemoveAll(c => c.Go == targetGo);
		UnityEngine.Object.Destroy(targetGo);
	}

	// PUN's SendMonoMessage: calls the named method on every active MonoBehaviour that has it.
	internal static void SendMonoMessage(string methodName, params object[] args) { SendMonoMessage(null, methodName, args); }

	static void SendMonoMessage(GameObject only, string methodName, params object[] args)
	{
		IEnumerable<UnityEngine.MonoBehaviour> targets = only != null ? only.GetComponents<UnityEngine.MonoBehaviour>() : UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>();
		foreach (UnityEngine.MonoBehaviour mb in targets.ToList())
		{
			if (mb == null || !mb.gameObject.activeInHierarchy) continue;
			MethodInfo m = FindMethod(mb.GetType(), methodName, args.Length);
			if (m == null) continue;
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}
	}

	static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

	static MethodInfo FindMethod(Type type, string name, int argCount)
	{
		KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
		MethodInfo found;
		if (methodCache.TryGetValue(key, out found)) return found;
		for (Type t = type; t != null && found == null; t = t.BaseType)
			found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
		return methodCache[key] = found;
	}

	// The app ended (the engine's reset destroys the handler): the client drops out of its room and, as for a new
	// process, the rooms go too; a test of a rejoin after a restart keeps them (a cloud's rooms run on their TTLs).
	public static bool KeepRoomsOnReset;

	internal static void ClientEnded()
	{
		if (room != null) { room.Players.Remove(player); room.EmptySince = Time.time; room = null; }
		if (KeepRoomsOnReset) foreach (Room r in rooms.Values) r.EmptySince -= Time.time;
		else rooms.Clear();
		pending.Clear();
		instantiated.Clear();
		connected = busy = false;
	}

	// The per-frame part of PhotonHandler: delivers answers and runs OnPhotonSerializeView (writing) for own views.
	internal static void Tick(ref float nextSerialize)
	{
		for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
		if (room == null || Time.time < nextSerialize) return;
		nextSerialize = Time.time + 1f / sendRateOnSerialize;
		foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType<PhotonView>())
		{
			if (!v.isMine) continue;
			IEnumerable<Component> observed = v.ObservedComponents != null && v.ObservedComponents.Count > 0 ? v.ObservedComponents : v.GetComponents<Component>().Where(c => c is IPunObservable);
			foreach (Component c in observed)
			{
				IPunObservable o = c as IPunObservable;
				// Only this client's own views are written and nothing reads the stream, whereas
				// PUN sends it to the room's other clients, which read it there.
				if (o != null && c != null) o.OnPhotonSerializeView(new PhotonStream(true, null), new PhotonMessageInfo());
			}
		}
	}
}

class PhotonHandler : UnityEngine.MonoBehaviour
{
	float nextSerialize;
	void Awake() { DontDestroyOnLoad(gameObject); }
	void Update() { PhotonNetwork.Tick(ref nextSerialize); }
	void OnDestroy() { PhotonNetwork.ClientEnded(); }
}
