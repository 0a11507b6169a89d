/// <summary>
/// Hero passive skill ids (RefHero.HeroPassiveSkillID, HeroPassive.ID_800xx). The ids follow the
/// effects each passive uses (HeroPassive_80004/80006/80009, hit and attack effects 800xx); SwordHatIt
/// is 80009's on-hit trigger. Hunter, ThornsAura and TreasureHunter have no effect of their own, so
/// they take 80002 and the ids after 80010 (the repeat-shot passive SkillEventComponent checks).
/// </summary>
public enum HeroPassiveSkillId
{
	TimeSpaceID = 80001,
	HunterID = 80002,
	ColdCAndAID = 80003,
	DartElfID = 80004,
	UltimateCurseID = 80005,
	RitualSwordID = 80006,
	BattleKingID = 80007,
	BlessingShieldID = 80008,
	HoldTightID = 80009,
	SwordHatItID = 80009,
	ThornsAuraID = 80011,
	TreasureHunterID = 80012,
}
