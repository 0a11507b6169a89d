/// <summary>
/// Owned-hero record (the hero sibling of SkillInfo); refHero is the hero table row of heroId.
/// </summary>
public class HeroInfo
{
	public int heroId;
	public int userId;
	public int created;
	public int heroSkinId;
	public RefHero refHero;
	public int SortNum;

	public HeroInfo(int _heroId, int _userId, int _created, int _heroSkinId)
	{
		this.heroId = _heroId;
		this.userId = _userId;
		this.created = _created;
		this.heroSkinId = _heroSkinId;
		this.refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_heroId);
	}

	/// <summary>
	/// Builds a record from a hero id alone (a hero on free trial); the skin is the hero itself.
	/// </summary>
	public HeroInfo(int _heroId)
		: this(_heroId, 0, 0, _heroId)
	{
	}

	/// <summary>
	/// Overwrites all fields from a JSON row (the keys CommomJsonToObj.GetHeroInfo reads).
	/// </summary>
	public void ReSetInfo(JsonValue _json)
	{
		this.heroId = _json.Get("HeroId").GetInt();
		this.userId = _json.Get("UserId").GetInt();
		this.created = _json.Get("Created").GetInt();
		this.heroSkinId = _json.Get("HeroSkinId").GetInt();
		this.refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(this.heroId);
	}
}
