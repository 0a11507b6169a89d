/// <summary>
/// Who a skill effect applies to (SkillEffect.buffTarget, from the skill table's SkillBuffTarget),
/// numbered as SkillTarget: 0 the other player hit, 1 the caster.
/// </summary>
public enum BeInfluDestType
{
	Player = 0,
	Self = 1,
}
