/// <summary>
/// A projectile a player has reflected (PlayerCtrl keeps the last few per skill id).
/// </summary>
public class ReflectData
{
	public int fromPlayerID;
	public long instanceId;
}
