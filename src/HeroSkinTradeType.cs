/// <summary>
/// RefSkinTrade.skinTradeType values with a meaning of their own (see SubWndHeroSkinBuy): 4 season
/// reward, 5 event only, 9 sold for a limited time.
/// </summary>
public enum HeroSkinTradeType
{
	HeroSkinCaiJi = 4,
	HeroSkinEvent = 5,
	HeroSkinLimitTime = 9,
}
