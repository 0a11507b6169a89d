/// <summary>
/// An active timed buff on a player (PlayerCtrl keeps them by skill id); buffEndTime is on the
/// game clock, which counts down.
/// </summary>
public class BuffData
{
	public string buffMethodName;
	public float buffValue;
	public float buffEndTime;
	public SkillEffectType effectType;
}
