/// <summary>
/// Type field of the task reward strings ("type:id:count"), numbered as RewardItemType where the
/// names match; the item kinds without a match take new numbers.
/// </summary>
public enum RefItemTypeEnum
{
	GoldItem = 1,
	HeroPiece = 6,
	SkillPiece = 7,
	DropItem = 19,
	FunctionItem = 20,
	Props = 21,
}
