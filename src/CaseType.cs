/// <summary>
/// WndCondition's cases, as MgrLogin and LaunchManager open it: 1 banned, 2 another app build, 3 match
/// timed out.
/// </summary>
public enum CaseType
{
	Ban = 1,
	Mismatch = 2,
	OverTime = 3,
}
