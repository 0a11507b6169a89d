// Stand-in for PUN classic's PhotonPlayer (the one local player of this client).
public class PhotonPlayer
{
	public readonly bool IsLocal;
	public int ID { get; private set; }
	public string NickName { get; set; }
	public bool IsInactive { get; set; }

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		IsLocal = isLocal;
		ID = actorID;
		NickName = name;
	}

	public override string ToString() { return string.Format("#{0:00} '{1}'", ID, NickName); }
}
