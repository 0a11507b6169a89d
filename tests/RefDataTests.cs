// Reference data: the 28 tables MgrRefData loads when Scene_Ui starts, and the rows the jobs look up in them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IO.Operations;
using Xunit;

[Collection("game")]
public class RefDataTests
{
	static readonly Type[] Tables =
	{
		typeof(RefItemList), typeof(RefHeroList), typeof(RefRankList), typeof(RefSkillList), typeof(RefLanguageList),
		typeof(RefActivityList), typeof(RefEventEightDayList), typeof(RefHeadIconList), typeof(RefMusicList),
		typeof(RefPlayerLevelList), typeof(RefSkillBuffList), typeof(RefSkillInfoList), typeof(RefMapList),
		typeof(RefRandomRobotName), typeof(RefTasksList), typeof(RefDayTaskList), typeof(RefRandomTipsList),
		typeof(RefTaskRewardList), typeof(RefReChargeList), typeof(RefRefreshCostList), typeof(RefSkinTradeList),
		typeof(AIDataList), typeof(AIConfigList), typeof(RefExpressionList), typeof(RefBuffTradeList), typeof(RefLevelList),
		typeof(RefSeasonList), typeof(RefSummonBookList),
	};

	// Fresh table singletons (an earlier test may have loaded them), then the menu scene loads them as the game does.
	static MenuSession LoadTables()
	{
		foreach (Type t in Tables)
		{
			typeof(BaseRefDataSingleton<>).MakeGenericType(t).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		return new MenuSession();
	}

	static RefBase Table(Type t)
	{
		return (RefBase)typeof(BaseRefDataSingleton<>).MakeGenericType(t).GetProperty("Instance").GetValue(null);
	}

	[Fact]
	public void EveryTableLoadsWithoutErrorWhenTheMenuStarts()
	{
		using (MenuSession menu = LoadTables())
		{
			Assert.Empty(Tables.Where(t => !Table(t).IsLoaded));
			Assert.Empty(menu.Log.Where(l => l.StartsWith("[Error]") || l.StartsWith("[Warning]")));
		}
	}

	[Fact]
	public void TablesHoldTheRowsBattlesAndTheMenuLookUp()
	{
		using (MenuSession menu = LoadTables())
		{
			RefSkillList skills = BaseRefDataSingleton<RefSkillList>.Instance;
			RefSkillInfoList infos = BaseRefDataSingleton<RefSkillInfoList>.Instance;
			List<RefHero> heroes = BaseRefDataSingleton<RefHeroList>.Instance.refList;
			Assert.NotEmpty(heroes);
			foreach (RefHero hero in heroes)
			{
				Assert.NotNull(skills.GetRefSkillBySkillId(hero.heroSkillId));
				Assert.NotNull(infos.GetRefSkillInfoBySkillId(hero.heroSkillId));
			}
			// Robots and the random-skill offers draw 3 distinct ready skills of a type that have info rows.
			Assert.Equal(3, skills.GetRandomSkill(MySkillType.ACTIVE, 3).Select(s => s.skillId).Distinct().Count());
			Assert.Equal(3, skills.GetRandomSkill(MySkillType.PASSIVE, 3).Select(s => s.skillId).Distinct().Count());
			// Rewards name heroes, skills and emotes by id and their detail opens the item of that id (job 24); the skills
			// a button casts and the kill streaks 102-106 play the sound of their id (job 70).
			RefItemList items = BaseRefDataSingleton<RefItemList>.Instance;
			List<RefMusic> music = BaseRefDataSingleton<RefMusicList>.Instance.refList;
			Assert.Empty(heroes.Select(h => h.heroId).Concat(skills.refList.Select(s => s.skillId)).Concat(BaseRefDataSingleton<RefExpressionList>.Instance.refList.Select(e => e.expressionId)).Where(id => items.GetRefItemByID(id) == null));
			Assert.Empty(heroes.Select(h => h.heroSkillId).Concat(skills.refList.Where(s => s.skillType == MySkillType.ACTIVE && s.skillIsReady).Select(s => s.skillId)).Concat(Enumerable.Range(102, 5)).Where(id => !music.Any(m => m.musicId == id)));

			// The example user (replies.example.json) is level 3 at rank 0.
			Assert.NotNull(BaseRefDataSingleton<RefLevelList>.Instance.GetDtByLevel(3));
			Assert.NotNull(BaseRefDataSingleton<RefLevelList>.Instance.GetDtByLevel(4));
			Assert.NotNull(BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(0));

			McDebugCheat.IsOpenGuideAndCG = false;
			RefMap map = BaseRefDataSingleton<RefMapList>.Instance.GetRandomMapInfo();
			Assert.Equal(2, map.mapType);
			Assert.True(map.mapIsReady);
		}
	}
}
