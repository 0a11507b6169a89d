namespace SocketProtocol
{
	/// <summary>
	/// Item type of a reward the server sends (RewardInfo.itemType) as WndReward shows it. It is
	/// numbered as RewardItemType: MgrHero and MgrWalletBuy send 3 for a hero and 9 for a skin, MgrSkill
	/// RewardItemType.Skill; the currency-like kinds take its currencies (0, 1, 2, 10), the kinds shown
	/// from their item row its pieces (6, 7, 8) and 11; IO.Operations.ItemType.EA_* fall among these.
	/// </summary>
	public enum ItemType
	{
		HP = 0,
		OrdinaryShopShckel = 1,
		OrdinarySoulCrystal = 2,
		HeroChip = 3,
		SkillChip = 4,
		Expression = 5,
		Tears = 6,
		MaxHpRestoreFromKill = 7,
		BookOffsetRate = 8,
		HeroSkin = 9,
		MaxHp = 10,
		NextRoomHp = 11,
	}
}
