// Stand-in for PUN classic's RoomInfo, Room, RoomOptions and TypedLobby (rooms held by the local client).
using System.Collections;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomInfo
{
	protected Hashtable customProperties = new Hashtable();
	public string Name { get; protected set; }
	public Hashtable CustomProperties { get { return customProperties; } }
	public int PlayerCount { get { return Players.Count; } }
	public byte MaxPlayers { get; set; }
	public bool IsOpen { get; set; }
	public bool IsVisible { get; set; }
	internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();

	// Merges like Photon: a null value removes the key. Returns false when the expected values don't match.
	internal static bool Merge(Hashtable target, Hashtable changes, Hashtable expected)
	{
		if (changes == null) return false;
		if (expected != null)
			foreach (DictionaryEntry e in expected)
				if (!Equals(target[e.Key], e.Value)) return false;
		foreach (DictionaryEntry e in changes)
		{
			if (e.Value == null) target.Remove(e.Key);
			else target[e.Key] = e.Value;
		}
		return true;
	}
}

public class Room : RoomInfo
{
	internal RoomOptions Options;
	internal float EmptySince;
	internal PhotonPlayer Master;
	internal readonly List<Instantiation> Cached = new List<Instantiation>();

	internal class Instantiation
	{
		public UnityEngine.GameObject Go;
		public string Prefab;
		public UnityEngine.Vector3 Position;
		public UnityEngine.Quaternion Rotation;
		public int[] ViewIds;
	}

	internal Room(string name, RoomOptions options)
	{
		Name = name;
		Options = options ?? new RoomOptions();
		MaxPlayers = Options.MaxPlayers;
		IsOpen = Options.IsOpen;
		IsVisible = Options.IsVisible;
		Merge(customProperties, Options.CustomRoomProperties, null);
	}

	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		// webForward is ignored, and the change applies only on this client, while PUN sends it to
		// the server for the whole room.
		if (Merge(customProperties, propertiesToSet, expectedValues))
			PhotonNetwork.SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
	}

	public override string ToString() { return string.Format("Room: '{0}' {1}/{2} players", Name, PlayerCount, MaxPlayers); }
}

public class RoomOptions
{
	public byte MaxPlayers;
	public int PlayerTtl;
	public int EmptyRoomTtl;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];
	public bool IsVisible { get; set; } = true;
	public bool IsOpen { get; set; } = true;
	public bool CheckUserOnJoin { get; set; }
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}
