/// <summary>
/// UserInfo.IsOpenGuid values: 1 while the tutorial battle is on.
/// </summary>
public enum EGuideType
{
	BattleStep = 1,
}
