// Stand-in for PUN classic's PhotonPlayer (the one local player of this client).
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	readonly Hashtable customProperties = new Hashtable();
	public readonly bool IsLocal;
	public int ID { get; private set; }
	public string NickName { get; set; }
	public string UserId { get; internal set; }
	public bool IsInactive { get; set; }
	public Hashtable CustomProperties { get { return customProperties; } }
	public bool IsMasterClient { get { return PhotonNetwork.masterClient == this; } }

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		IsLocal = isLocal;
		ID = actorID;
		NickName = name;
	}

	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (RoomInfo.Merge(customProperties, propertiesToSet, expectedValues))
			PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, propertiesToSet });
	}

	public override string ToString() { return string.Format("#{0:00} '{1}'", ID, NickName); }
}
