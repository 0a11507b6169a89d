namespace IO.Operations
{
	/// <summary>
	/// Type field of the level-reward strings (WndEventLevelRewardItNewMono), numbered as
	/// RewardItemType: GOLD, DIAMONDS, HERO, the skill (EXPLREWARD), the expression (SCROLL), the hero
	/// and skill pieces (PIECE, SKINPICES), SKIN; the other item kinds take the remaining numbers.
	/// </summary>
	public enum RewardType
	{
		CRYSTAL = 0,
		GOLD = 1,
		DIAMONDS = 2,
		HERO = 3,
		EXPLREWARD = 4,
		SCROLL = 5,
		PIECE = 6,
		SKINPICES = 7,
		SUMMONSCROLL = 8,
		SKIN = 9,
		ITEM = 10,
		MATERIAL = 11,
	}
}
