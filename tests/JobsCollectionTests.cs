// Collection and loadout (jobs 18-25) through the real classes: the top bar's tabs, the lists, detail windows and
// their buttons, the server's replies (tests/Replies/collection.json) and the reward popup.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class JobsCollectionTests
{
	const string W = "Canvas/Ui_Main/";

	// Tourist login; the notice pops up on its own (wall-clock timer) over the menu: wait for it and close it.
	static GameRun Login()
	{
		GameRun run = new GameRun("collection.json");
		run.Start();
		run.Do("wait 1", "click LoginController/touristLoginButton", "wait 3");
		for (int i = 0; i < 500 && !WndNotice.Instance.isOpen; i++) run.Do("wait 0.1");
		run.Do("click " + W + "wndNoticeMono/objClose");
		return run;
	}

	// The active rows of a list (rows share one name) and the row showing a text.
	static List<Transform> Rows(string list)
	{
		return GameObject.Find(W + list).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
	}

	static Transform Row(string list, string text)
	{
		return Rows(list).First(t => t.GetComponentsInChildren<Text>().Any(x => x.text == text));
	}

	static void Click(GameRun run, Transform row)
	{
		HeadlessUi.Click(row.gameObject);
		run.Do("wait 0.5");
	}

	static string Txt(Transform row, string child)
	{
		return row.Find(child).GetComponent<Text>().text;
	}

	static bool Shown(Transform row, string child)
	{
		return row.Find(child).gameObject.activeSelf;
	}

	static bool Open(string path)
	{
		return GameObject.Find(W + path) != null;
	}

	// Jobs 18 and 19: owned, then free, then fragment-ready heroes; the detail unlocks a hero with its fragments.
	[Fact]
	public void HeroListAndUnlockWithFragments()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndCommonMono/Tab_Hero", "wait 0.5");
			List<string> names = Rows("wndHeroMono/grid").Select(t => Txt(t, "heroName")).ToList();
			Assert.True(names.IndexOf("Hero 10001") < names.IndexOf("Hero 10003") && names.IndexOf("Hero 10003") < names.IndexOf("Hero 10002"), string.Join(",", names));
			Assert.True(Shown(Row("wndHeroMono/grid", "Hero 10003"), "Obj_Free"));
			Transform locked = Row("wndHeroMono/grid", "Hero 10002");
			Assert.Equal("120", Txt(locked, "heroCurCount"));
			Assert.True(Shown(locked, "Obj_Mask"));

			Click(run, locked);
			Assert.Equal("Hero 10002", run.Text(W + "wndHeroDetailMono/heroName"));
			Assert.Equal("100", run.Text(W + "wndHeroDetailMono/maxFrag"));
			run.Do("click " + W + "wndHeroDetailMono/btnGet", "wait 0.5");
			Assert.True(run.Requested("MyHeros/AddItem", "{\"HeroId\":10002}"));
			Assert.Equal("Hero 10002", run.Text(W + "wndRewardMono/txtHeroName"));
			run.Do("click " + W + "wndRewardMono/Btn_Close", "wait 0.2");
			Assert.False(Shown(Row("wndHeroMono/grid", "Hero 10002"), "Obj_Mask"));
		}
	}

	// Job 20: a skin needs the crystals (checked before asking), is bought, worn, and switched back.
	[Fact]
	public void HeroSkinBuyAndSwitch()
	{
		using (GameRun run = Login())
		{
			const string D = W + "wndHeroDetailMono/";
			run.Do("click " + W + "wndCommonMono/Tab_Hero", "wait 0.5");
			Click(run, Row("wndHeroMono/grid", "Hero 10001"));
			run.Do("click " + D + "Btn_Right", "wait 0.5");
			Assert.Equal("Hero 20001", run.Text(D + "heroBackGround"));
			Assert.Equal("100", run.Text(D + "txtCurrencyValue"));

			run.Server.Command("event MyUsers/GetCurUserCurrency [{\"Crystals\":50,\"GoldCoin\":1200}]");
			run.Do("wait 0.5", "click " + D + "btnBuy", "wait 0.5", "click " + W + "wndheroSkinBuyMono/btnBuy", "wait 0.5");
			Assert.Equal("Not enough crystal currency", run.Text(W + "wndHintMono/Txt_HintContent"));
			Assert.False(run.Requested("MyWalletBuy/AddItem", ""));

			run.Server.Command("event MyUsers/GetCurUserCurrency [{\"Crystals\":300,\"GoldCoin\":1200}]");
			run.Do("wait 0.5", "click " + W + "wndheroSkinBuyMono/btnBuy", "wait 1");
			Assert.True(run.Requested("MyWalletBuy/AddItem", "{\"BuyType\":2,\"ItemId\":20001}"));
			Assert.True(run.Requested("MyHeros/UpdateItem", "{\"HeroId\":20001}"));
			Assert.Equal("Hero 20001", run.Text(W + "wndRewardMono/txtSkinName"));
			Assert.Equal("200", run.Text(W + "wndCommonMono/Txt_Crystal"));
			run.Do("click " + W + "wndRewardMono/Btn_Close", "wait 0.2");
			Assert.True(Open("wndHeroDetailMono/translateObj2"));
			Assert.False(Open("wndHeroDetailMono/btnBuy"));

			run.Do("click " + D + "Btn_Left", "wait 0.5", "click " + D + "btnUse", "wait 0.5");
			Assert.True(run.Requested("MyHeros/UpdateItem", "{\"HeroId\":10001}"));
		}
	}

	// Job 21: the tag filter (a ready skill with no tag column is left out of a tag), the free skill, and a skill
	// unlocked with its fragments.
	[Fact]
	public void SkillListFilterAndUnlockWithFragments()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndCommonMono/Tab_Skill", "wait 0.5");
			RefSkill untagged = new RefSkill { skillId = 2004, skillName = "Skill 2004", skillType = IO.Operations.MySkillType.ACTIVE, skillIsReady = true };
			RefSkillList.Instance.refList.Add(untagged);
			List<string> move;
			try
			{
				run.Do("click " + W + "wndSkillMono/Tag_Move");
				move = Rows("wndSkillMono/grid").Select(t => Txt(t, "skillName")).ToList();
			}
			finally { RefSkillList.Instance.refList.Remove(untagged); }
			Assert.Contains("Skill 2003", move);
			Assert.DoesNotContain("Skill 1002", move);
			Assert.DoesNotContain("Skill 2004", move);
			run.Do("click " + W + "wndSkillMono/Tag_All");
			Assert.True(Shown(Row("wndSkillMono/grid", "Skill 2002"), "Obj_Free"));

			Click(run, Row("wndSkillMono/grid", "Skill 3002"));
			Assert.Equal("12", run.Text(W + "wndSkillDetailMono/currentFrag"));
			run.Do("click " + W + "wndSkillDetailMono/btnGet", "wait 0.5");
			Assert.True(run.Requested("MySkills/AddItem", "{\"SkillId\":3002}"));
			Assert.Equal("Skill 3002", run.Text(W + "wndRewardMono/txtSkillName"));
			run.Do("click " + W + "wndRewardMono/Btn_Close", "wait 0.2");
			Assert.False(Shown(Row("wndSkillMono/grid", "Skill 3002"), "Obj_Mask"));
		}
	}

	// Job 22: from the team lobby's own slot, a free hero is chosen, then slot 3 takes the skill of slot 1 (the slots swap).
	[Fact]
	public void BattleLoadoutHeroAndSkills()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndMainMono/Btn_BattleSignle", "wait 1", "click " + W + "wndTeamMono/Slot1/editBtn", "wait 0.5");
			Assert.Equal("Hero 10001", run.Text(W + "wndHeroEditMono/Txt_Name"));

			Click(run, Row("wndHeroEditMono/objHeroList/Grid_HeroList", "Hero 10003"));
			Assert.True(run.Requested("MyHeroCombatConfig/UpdateItem", "{\"HeroId\":10003,\"HeroSkinId\":10003,\"SkillOneId\":1002,\"SkillTwoId\":2002,\"SkillThreeId\":2003}"));
			Assert.Equal("Hero 10003", run.Text(W + "wndHeroEditMono/Txt_Name"));
			run.Do("click " + W + "wndHeroEditMono/btnHeroSkinObj");
			Assert.False(Open("wndHeroEditMono/objHeroList"));
			Assert.Equal("经典", Txt(Rows("wndHeroEditMono/objHeroSkinList/Grid_HeroSkinList")[0], "heroName"));

			run.Do("click " + W + "wndHeroEditMono/Btn_Skill3", "wait 0.5");
			Assert.Equal("Skill 2003", run.Text(W + "wndSkillListMono/Txt_Name"));
			run.Do("click " + W + "wndSkillListMono/Tag_Defense");
			Assert.Equal(new[] { "Skill 2002" }, Rows("wndSkillListMono/Grid_Parents").Select(t => Txt(t, "Txt_Name")));
			run.Do("click " + W + "wndSkillListMono/Tag_All");
			Click(run, Row("wndSkillListMono/Grid_Parents", "Skill 1002"));
			run.Do("click " + W + "wndSkillListMono/Btn_Save", "wait 0.5");
			Assert.True(run.Requested("MyHeroCombatConfig/UpdateItem", "{\"HeroId\":10003,\"HeroSkinId\":10003,\"SkillThreeId\":1002,\"SkillOneId\":2003,\"SkillTwoId\":2002}"));
			Assert.True(Open("wndHeroEditMono"));
			Assert.False(Open("wndSkillListMono"));

			// A skill picked before switching the tag filter is still the one saved.
			run.Do("click " + W + "wndHeroEditMono/Btn_Skill3", "wait 0.5");
			Click(run, Row("wndSkillListMono/Grid_Parents", "Skill 2002"));
			run.Do("click " + W + "wndSkillListMono/Tag_All", "click " + W + "wndSkillListMono/Btn_Save", "wait 0.5");
			Assert.True(run.Requested("MyHeroCombatConfig/UpdateItem", "\"SkillThreeId\":2002"));
		}
	}

	// Job 23: an emote composed from its pieces (the item of the emote's id) and gold; the list marks it owned and
	// the top bar takes the server's balance.
	[Fact]
	public void EmoteListAndBuy()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndCommonMono/Tab_face", "wait 0.5");
			Assert.True(Shown(Row("wndExpressionMono/grid", "Smile"), "objCanGet"));
			Click(run, Row("wndExpressionMono/grid", "Smile"));
			Assert.Equal("10", run.Text(W + "wndExpressionDetailMono/txtCurrentFrag"));
			Assert.Equal("100", run.Text(W + "wndExpressionDetailMono/txtExpressionSpendValue"));
			run.Do("click " + W + "wndExpressionDetailMono/objGet", "wait 1");
			Assert.True(run.Requested("MyExpressions/AddItem", "{\"ExpressionId\":201}"));
			Assert.Equal("Face success", run.Text(W + "wndHintMono/Txt_HintContent"));
			Assert.False(Open("wndExpressionDetailMono"));
			Assert.True(Shown(Row("wndExpressionMono/grid", "Smile"), "objHaveGet"));
			Assert.Equal("1100", run.Text(W + "wndCommonMono/Txt_Gold"));
		}
	}

	// Job 24: the server's reward event fills the popup (a duplicate hero shown with what it was exchanged for);
	// a cell opens the item's detail.
	[Fact]
	public void RewardPopupAndItemDetail()
	{
		using (GameRun run = Login())
		{
			run.Server.Command("event MyItems/AddReward [{\"Id\":1,\"ItemId\":10002,\"ItemCount\":125,\"ItemGetTime\":0,\"ItemAddCount\":5,\"ItemeExchangeCount\":0,\"IsExchange\":0,\"SummonType\":0},"
				+ "{\"Id\":0,\"ItemId\":10001,\"ItemCount\":0,\"ItemGetTime\":0,\"ItemAddCount\":1,\"ItemeExchangeCount\":30,\"IsExchange\":1,\"SummonType\":1},"
				+ "{\"Id\":2,\"ItemId\":3002,\"ItemCount\":17,\"ItemGetTime\":0,\"ItemAddCount\":5,\"ItemeExchangeCount\":0,\"IsExchange\":0,\"SummonType\":0}]");
			run.Do("wait 0.5");
			Transform piece = Rows("wndRewardMono/Grid_Parents")[0], hero = Row("wndRewardMono/Grid_Parents", "Hero 10001");
			Assert.Equal("5", Txt(piece, "Txt_Count"));
			Assert.True(Shown(piece, "objHeroPiece"));
			Assert.True(Shown(hero, "Obj_HeroFrame"));
			// The exchanged value shows once the clip has played (a wall-clock timer).
			for (int i = 0; i < 500 && !Shown(hero, "Obj_Trade"); i++) run.Do("wait 0.1");
			Assert.Equal("30", Txt(hero, "Txt_currency"));
			Assert.Equal(125, MgrItem.Instance.GetItemInfo(10002).count);

			Click(run, piece);
			Assert.Equal("Hero 2 piece", run.Text(W + "wndItemDetailMono/txtItemName"));
			run.Do("click " + W + "wndItemDetailMono/objBgClose");
			Transform skillPiece = Rows("wndRewardMono/Grid_Parents")[2];
			Assert.True(Shown(skillPiece, "objSkillPiece"));
			Click(run, skillPiece);
			Assert.Equal("Skill 3002 piece", run.Text(W + "wndItemDetailMono/txtItemName"));
		}
	}

	// Job 25: a summon book bought with crystals; the balances are the server's and the rewards pop up.
	[Fact]
	public void SummonByBook()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndCommonMono/Tab_Summon", "wait 0.5");
			Assert.Equal("Book", run.Text(W + "wndSummonMono/summonBookText"));
			Assert.Equal("10", run.Text(W + "wndSummonMono/txtCurrencyValue"));
			run.Do("click " + W + "wndSummonMono/btnBuy", "click " + W + "wndSummonBookBuyMono/objBtnBuy", "wait 0.5");
			Assert.True(run.Requested("MySummon/AddItem", "{\"BookId\":101}"));
			Assert.False(Open("wndSummonBookBuyMono"));
			Assert.Equal("100", Txt(Row("wndRewardMono/Grid_Parents", "Gold"), "Txt_Count"));
			Assert.True(Shown(Row("wndRewardMono/Grid_Parents", "Skill 1002"), "Obj_SkillFrame"));
			Assert.Equal("290", run.Text(W + "wndCommonMono/Txt_Crystal"));
			Assert.Equal("1300", run.Text(W + "wndCommonMono/Txt_Gold"));
			run.Do("click " + W + "wndRewardMono/Btn_Close", "wait 0.2");
			Assert.Equal("290", run.Text(W + "wndSummonMono/txtCurrencyDiamond"));
		}
	}
}
