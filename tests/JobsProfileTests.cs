// Profile jobs 10-17 through the real windows: own and other profiles, rank, history, seasons, likes, edit, head icon, top bar.
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the classes of one collection one after another. These tests need that because they
/// all drive the same scene, found through Commands.Find, and the same static singletons such as
/// WndNotice and MgrLogin.
/// </summary>
[Collection("game")]
public class JobsProfileTests
{
	/// <summary>
	/// P is the player window, M its main panel and Bar the common top bar. Every path in the tests
	/// is built by appending a child name to one of these, so a moved window only needs its prefix
	/// changed here.
	/// </summary>
	const string P = "Canvas/Ui_Main/wndPlayerMono/", M = P + "Obj_Main/", Bar = "Canvas/Ui_Main/wndCommonMono/", Hint = "Canvas/Ui_Main/wndHintMono/Txt_HintContent";

	// Tourist login with tests/Replies/profile.json; the notice (opened on a real-time timer) is shut so it covers nothing.
	static GameRun LogIn()
	{
		GameRun run = new GameRun("profile.json");
		run.Start();
		run.Do("wait 1", "click LoginController/touristLoginButton", "wait 3");
		// Each try sleeps 10 ms of wall time and runs a 0.02 s frame, so the wait gives up after
		// 300 tries, about 3 s. The click below runs whether or not the notice opened.
		for (int i = 0; i < 300 && !BaseWndSingleton<WndNotice, WndNoticeMono>.Instance.isOpen; i++) { Thread.Sleep(10); run.Do("wait 0.02"); }
		run.Do("click Canvas/Ui_Main/wndNoticeMono/objBg");
		return run;
	}

	// Frames run until the text is as expected (replies come over loopback TCP in real time) or 3 s pass.
	static string Await(GameRun run, string expected, System.Func<string> actual)
	{
		// The last value is read again and returned instead of failing here. A timeout then shows
		// up in the caller's Assert.Equal with the text that was actually on screen.
		for (int i = 0; i < 300 && actual() != expected; i++) { Thread.Sleep(10); run.Do("wait 0.02"); }
		return actual();
	}

	static bool Active(string path)
	{
		GameObject go = Commands.Find(path);
		// A path that resolves to nothing counts as inactive. activeInHierarchy is false if the
		// object or any of its parents is switched off.
		return go != null && go.activeInHierarchy;
	}

	static GameRun OwnProfile()
	{
		GameRun run = LogIn();
		run.Do("click " + Bar + "Btn_Player");
		// A like count of "1" is taken as the sign that the profile reply has been applied. Every
		// test built on OwnProfile starts only after that text appears.
		Assert.Equal("1", Await(run, "1", () => run.Text(M + "Txt_LikeCount")));
		return run;
	}

	[Fact]
	public void Jobs10_13_14_15_OwnProfileWithRankHistoryAndSeasonTabs()
	{
		using (GameRun run = OwnProfile())
		{
			// The three texts are joined with spaces, so a single assertion checks the name, the
			// ID and the rank name together.
			Assert.Equal("Tester tester Rank 0", run.Text(M + "Txt_Name") + " " + run.Text(M + "Txt_ID") + " " + run.Text(M + "Txt_RankName"));
			// The own profile shows the edit button and the sex mark. It hides the follow button,
			// the signature object and the rank panel, which is only opened by its tab.
			Assert.True(Active(M + "Btn_Edit") && Active(M + "Obj_Male") && !Active(M + "Btn_Follow") && !Active(M + "objSignature") && !Active(P + "Obj_Rank"));
			Assert.True(run.Requested("MyLikes/GetList", "{\"OtherUserId\":1}"));

			run.Do("click " + P + "Tab_Rank", "click " + P + "Obj_Rank/Btn_Right", "click " + P + "Obj_Rank/Btn_Reward");
			Assert.Equal("Rank 1", run.Text(P + "Obj_Rank/Txt_Name"));
			// With the rank tab open, the main panel's name text is no longer active.
			Assert.True(Active(P + "Obj_Rank/Obj_OtherRank") && !Active(M + "Txt_Name"));
			Assert.Equal("Gold", run.Text(P + "Obj_Rank/Panel_Reward/rewardListMono/Grid/ItemPrefab(Clone)/txtName"));

			run.Do("click " + P + "Tab_History");
			const string h = P + "Obj_History/historyMono/";
			// All six totals are read in one string so that Await can poll them together until the
			// history reply has filled them in.
			System.Func<string> totals = () => string.Join(" ", run.Text(h + "Txt_AllCount"), run.Text(h + "Txt_AllTime"), run.Text(h + "Txt_AllKill"), run.Text(h + "Txt_AllDeath"), run.Text(h + "Txt_HistoryMaxScore"), run.Text(h + "Txt_TopCount"));
			Assert.Equal("2 10 6 5 30 1", Await(run, "2 10 6 5 30 1", totals));
			Assert.True(run.Requested("MyFightRecords/GetList", "{\"UserId\":1}"));
			Assert.Equal("5/2/7", run.Text(P + "Obj_History/matchMono/Grid_Parents/obj_Prefabs(Clone)/Txt_Increase"));

			run.Do("click " + P + "Tab_Season");
			const string s = P + "objMySeasons/Grid/ItemPrefab(Clone)/";
			Assert.Equal("Season 1 Rank 4 2026.01.01-2026.06.30", run.Text(s + "SeasonName") + " " + run.Text(s + "RankName") + " " + run.Text(s + "RankTime"));
		}
	}

	[Fact]
	public void Jobs10_16_LikesListOpensTheLikersProfileWhereALikeIsGiven()
	{
		using (GameRun run = OwnProfile())
		{
			// Liking from the own likes list is refused on the client: a hint is shown and no
			// AddItem request reaches the server.
			run.Do("click " + M + "Btn_Like", "click " + P + "Obj_MainList/Btn_SendLike");
			Assert.Equal("Can not like self", run.Text(Hint));
			Assert.False(run.Requested("MyLikes/AddItem", ""));

			// The row is the liker. Their profile is fetched by RoleName "2" and RoleType 3, as
			// the assertion below checks.
			run.Do("click " + P + "Obj_MainList/Grid_Parents/Prefabs(Clone)");
			// The fields are joined with "|" instead of spaces because the signature "Hi all"
			// contains a space itself.
			System.Func<string> shown = () => string.Join("|", run.Text(M + "Txt_Name"), run.Text(M + "Txt_Signature"), run.Text(M + "Txt_FollowCount"), run.Text(M + "Txt_FollowerCount"), run.Text(M + "Txt_LikeCount"));
			Assert.Equal("Fan|Hi all|5|7|0", Await(run, "Fan|Hi all|5|7|0", shown));
			Assert.True(run.Requested("MyUsers/GetMyUsersItemInfo", "{\"RoleName\":\"2\",\"RoleType\":3}"));
			// Another player's profile swaps the edit button for follow and like buttons, and the
			// likes list is closed.
			Assert.True(Active(M + "Obj_Female") && Active(M + "Btn_Follow") && Active(M + "Btn_LikeBtn") && !Active(M + "Btn_Edit") && !Active(P + "Obj_MainList"));

			run.Do("click " + M + "Btn_LikeBtn");
			Assert.Equal("1", Await(run, "1", () => run.Text(M + "Txt_LikeCount")));
			Assert.True(run.Requested("MyLikes/AddItem", "{\"OtherUserId\":2}"));
			Assert.Equal("Like other success", run.Text(Hint));
		}
	}

	[Fact]
	public void Jobs11_12_EditNameSignSexThenHeadIcon()
	{
		using (GameRun run = OwnProfile())
		{
			const string i = "Canvas/Ui_Main/wndInfoMono/";
			// Tog_Women is the reason UserSex is 2 in the request below. The top bar name is
			// polled because it only changes after the server replies.
			run.Do("click " + M + "Btn_Edit", "type " + i + "Ipt_Name Neo", "type " + i + "Ipt_Sign gg", "click " + i + "Tog_Women", "click " + i + "Btn_Save");
			Assert.Equal("Neo", Await(run, "Neo", () => run.Text(Bar + "Txt_Name")));
			Assert.True(run.Requested("MyUsers/UpdateRoleNameInfo", "{\"RoleName\":\"Neo\",\"RoleSign\":\"gg\",\"UserSex\":2}"));
			Assert.Equal("Neo gg", run.Text(M + "Txt_Name") + " " + run.Text(M + "Txt_Signature"));
			Assert.True(!Active(i) && Active(M + "Obj_Female") && !Active(M + "Obj_Male"));
			Assert.Equal("Update role name success", run.Text(Hint));

			// The one rename card is used up: a second rename offers a card instead of asking the server.
			run.Do("click " + M + "Btn_Edit", "type " + i + "Ipt_Name Neo2", "click " + i + "Btn_Save");
			Assert.True(Active(i + "objPanelNoCard"));
			// Exactly one rename request is in the log, so the second save sent nothing. The log
			// is locked as every reader of run.ServerLog here locks it.
			lock (run.ServerLog) Assert.Single(run.ServerLog, l => l.StartsWith("[request] MyUsers/UpdateRoleNameInfo"));
			// The info window is left before the icon picker is opened from the profile.
			run.Do("click " + i + "Btn_Back", "click " + M + "btnSetIcon");

			// Icons of head_10001..3; hero 10003 is not owned, so its icon is locked.
			Transform grid = Commands.Find("Canvas/Ui_Main/wndIconMono/Grid_Parents").transform;
			// Child 2 is the third icon. Clicking its lock only shows a hint, and the selection
			// does not move.
			Assert.True(HeadlessUi.Click(grid.GetChild(2).Find("objLock").gameObject));
			Assert.Equal("This header icon is lock", run.Text(Hint));
			Assert.True(HeadlessUi.Click(grid.GetChild(1).gameObject));
			// Selecting child 1 moves the selection toggle away from child 0, which held it
			// before.
			Assert.True(grid.GetChild(1).Find("Obj_Toggle").gameObject.activeSelf && !grid.GetChild(0).Find("Obj_Toggle").gameObject.activeSelf);
			run.Do("click Canvas/Ui_Main/wndIconMono/Btn_Confirm");
			Assert.Equal("head_10002", Await(run, "head_10002", () => BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleIcon));
			Assert.True(run.Requested("MyUsers/UpdateRoleIcon", "{\"RoleIcon\":\"head_10002\"}"));
		}
	}

	[Fact]
	public void Job17_TopBarTakesCurrencyEventsAndShowsRedDots()
	{
		using (GameRun run = LogIn())
		{
			Assert.Equal("Rank 0", run.Text(Bar + "Txt_Rank"));
			Assert.True(Active(Bar + "summonDotObj") && !Active(Bar + "heroDotObj") && Active("Canvas/Ui_Main/wndMainMono/Obj_RedTogMail"));
			// The server pushes a currency event that was never requested. The top bar picks it up
			// on a later frame, so the texts are polled.
			run.Server.Command("event MyUsers/GetCurUserCurrency [{\"Crystals\":450,\"GoldCoin\":2500}]");
			Assert.Equal("450 2500", Await(run, "450 2500", () => run.Text(Bar + "Txt_Crystal") + " " + run.Text(Bar + "Txt_Gold")));
		}
	}
}
