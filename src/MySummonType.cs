/// <summary>
/// RewardInfo.summonType as WndReward shows it: 0 an item, 1 a hero, 2 a skill.
/// </summary>
public enum MySummonType
{
	SUMMON_OPERA_SKILL_EQUIPMENT = 0,
	SUMMON_OPERA = 1,
	SUMMON_SKILL = 2,
}
