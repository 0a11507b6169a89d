/// <summary>
/// The tutorial's movement stage; AIComponent keeps robots still up to this tutorial level.
/// </summary>
public class PlayerMoveGuidComponent
{
	/// <summary>UserInfo.InGuidLargeLevel stages (MgrGuid starts the tutorial at 1).</summary>
	public enum GuidLargeLevelType
	{
		MoveGuidType = 1,
	}
}
