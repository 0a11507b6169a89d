// Jobs 39-45 (progression and events) through the real classes, with the replies of Replies/progress.json.
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the "game" collection, so it never runs alongside the other test classes that drive the
/// same scene.
/// </summary>
[Collection("game")]
public class JobsProgressTests
{
	/// <summary>
	/// Day is the timed day-task panel inside the daily quest window. Reward is the popup that
	/// lists what a claim paid out.
	/// </summary>
	const string Ui = "Canvas/Ui_Main/", Quest = Ui + "wndDailyQuestMono/", Day = Quest + "Obj_DayTaskMono/", Reward = Ui + "wndRewardMono/";

	// Tourist login; the server notice (shown after a real 500 ms) is dismissed, then the main-menu button is clicked
	// (and the window's last request, if any, answered). Further reply files go over progress.json.
	static GameRun Open(string button, string request = null, params string[] replies)
	{
		GameRun run = new GameRun(new[] { "progress.json" }.Concat(replies).ToArray());
		run.Start();
		run.Do("wait 1", "click LoginController/touristLoginButton", "wait 2");
		Until(run, () => WndNotice.Instance.isOpen);
		// Requests of this key sent before the click (for example at login) are counted first.
		// Answered then waits for request n + 1: with one earlier GetList, n is 1 and the wait is
		// for the second.
		int n = Count(run, request);
		run.Do("click " + Ui + "wndNoticeMono/objClose", "click " + Ui + "wndMainMono/" + button, "wait 0.3");
		if (request != null) Answered(run, request, n + 1);
		return run;
	}

	static void Until(GameRun run, System.Func<bool> done)
	{
		// The wait is counted in wall time because replies arrive over TCP in real time. It runs
		// 0.02 s frames for at most 5 s and never fails itself; callers assert afterwards.
		Stopwatch sw = Stopwatch.StartNew();
		while (!done() && sw.ElapsedMilliseconds < 5000) run.Do("wait 0.02");
	}

	// Waits until the server got the n-th request of that key and the client has taken the reply.
	static void Answered(GameRun run, string key, int n = 1)
	{
		// Both conditions are needed. The server log proves the request arrived, and no entry of
		// that key left in BaseProtocolRequest.protocolList is taken as the client having handled
		// the reply.
		Until(run, () => Count(run, key) >= n && !BaseProtocolRequest.protocolList.Any(p => p.BaseOperationCode + "/" + p.subOperationCode == key));
	}

	static int Count(GameRun run, string key)
	{
		// The space after the key keeps it a whole key, so "MyTasks/AddItem" does not also count a
		// longer key that starts with the same text.
		lock (run.ServerLog) return run.ServerLog.Count(l => l.StartsWith("[request] " + key + " "));
	}

	// Child i of a list's grid, or an object inside it.
	static GameObject Row(string grid, int i, string child = null)
	{
		// A row index past the end makes GetChild throw. A missing child name makes Transform.Find
		// return null, so the test fails with an exception rather than an assertion.
		Transform t = Commands.Find(grid).transform.GetChild(i);
		return (child == null ? t : t.Find(child)).gameObject;
	}

	static string Txt(string grid, int i, string child)
	{
		return Row(grid, i, child).GetComponent<UnityEngine.UI.Text>().text;
	}

	static void Click(GameRun run, GameObject go)
	{
		// The object's name is the failure message, so a click that did not land says which object
		// it was.
		Assert.True(HeadlessUi.Click(go), go.name);
		run.Do("wait 0.1");
	}

	// The reward popup shows the first reward's count; it is closed again.
	static void AssertReward(GameRun run, string count)
	{
		// Only the first item of the popup grid is checked.
		Assert.Equal(count, run.Text(Reward + "Grid_Parents/Obj_Item(Clone)/Txt_Count"));
		run.Do("click " + Reward + "Btn_Close");
	}

	[Fact]
	public void DailyQuestClaimsAReachedTaskAndSwapsAnother()
	{
		using (GameRun run = Open("Btn_Quest", "MyDayTask/GetList"))
		{
			string grid = Quest + "Obj_Grid";
			Assert.True(Row(grid, 0, "Btn_Get").activeSelf);
			Assert.Equal("Task 2", Txt(grid, 1, "Txt_Des"));
			// Row 0 is claimable on opening. Claiming it pays 100 gold and masks the row.
			Click(run, Row(grid, 0, "Btn_Get"));
			Answered(run, "MyTasks/AddItem");
			Assert.True(run.Requested("MyTasks/AddItem", "{\"TaskId\":1}"));
			AssertReward(run, "100");
			Assert.Equal("1300", run.Text(Ui + "wndCommonMono/Txt_Gold"));
			Assert.True(Row(grid, 0, "Obj_Mask").activeSelf);

			// Refreshing row 1 asks for confirmation with the task's name. Confirming sends
			// UpdateItem for task 2 and replaces the row with task 3, which has no refresh button.
			Click(run, Row(grid, 1, "Btn_Refresh"));
			Assert.Equal("Task 2", run.Text(Ui + "wndQuestTipsMono/Txt_TaskName"));
			run.Do("click " + Ui + "wndQuestTipsMono/Btn_Confirm");
			Answered(run, "MyTasks/UpdateItem");
			Assert.True(run.Requested("MyTasks/UpdateItem", "{\"TaskId\":2}"));
			Assert.True(GameRun.Shown(grid));
			Assert.Equal("Task 3", Txt(grid, 1, "Txt_Des"));
			Assert.False(Row(grid, 1, "Btn_Refresh").activeSelf);
			// Progress pushed by the server makes the new task claimable.
			run.Server.Command("event MyTasks/UpdateItem [{\"IsFinish\":1,\"TaskId\":3,\"TaskStatus\":1,\"RewardList\":[]}]");
			Until(run, () => Row(grid, 1, "Btn_Get").activeSelf);
			Assert.True(Row(grid, 1, "Btn_Get").activeSelf);
		}
	}

	[Fact]
	public void TimedDayTaskIsClaimableWhenItsCountdownEnds()
	{
		using (GameRun run = Open("Btn_Quest", "MyDayTask/GetList"))
		{
			Assert.Equal("2", run.Text(Day + "Txt_CurCount"));
			Assert.Equal("5", run.Text(Day + "Txt_AllCount"));
			// The countdown starts at 2 s. A 3 s wait lets it reach zero, after which the claim is
			// sent for day task 2.
			Assert.Equal("00:00:02", run.Text(Day + "Txt_Time"));
			Assert.False(GameRun.Shown(Day + "Btn_Get"));
			run.Do("wait 3");
			Assert.Equal("00:00:00", run.Text(Day + "Txt_Time"));
			run.Do("click " + Day + "Btn_Get");
			Answered(run, "MyDayTask/AddItem");
			Assert.True(run.Requested("MyDayTask/AddItem", "{\"DayTaskId\":2}"));
			AssertReward(run, "5");
			Assert.Equal("305", run.Text(Ui + "wndCommonMono/Txt_Crystal"));
		}
	}

	// The day's fifth and last task claimed: the panel shows that all are done, and no claim button.
	[Fact]
	public void AllDayTasksDoneShowOnlyTheDoneMark()
	{
		using (GameRun run = Open("Btn_Quest", "MyDayTask/GetList", "progress-daydone.json"))
		{
			Assert.Equal("5", run.Text(Day + "Txt_CurCount"));
			Assert.True(GameRun.Shown(Day + "Obj_AllHadGet"));
			Assert.False(GameRun.Shown(Day + "Btn_Get"));
		}
	}

	[Fact]
	public void ActivityChestOpensAtItsTargetAndShowsTheNext()
	{
		using (GameRun run = Open("Btn_Quest", "MyDayTask/GetList"))
		{
			// The current activity score of 25 is already past the target of 20, so the chest can
			// be opened. After opening, the target moves to the next chest at 40 and the button is
			// disabled.
			Assert.Equal("25", run.Text(Quest + "Txt_CurBoxScore"));
			Assert.Equal("20", run.Text(Quest + "Txt_TagetBoxScore"));
			Assert.False(GameRun.Shown(Quest + "Btn_Disable"));
			run.Do("click " + Quest + "Btn_Open");
			Answered(run, "MyTaskReward/AddItem");
			Assert.True(run.Requested("MyTaskReward/AddItem", "{}"));
			AssertReward(run, "100");
			Assert.Equal("40", run.Text(Quest + "Txt_TagetBoxScore"));
			Assert.Equal("Reward 2", run.Text(Quest + "Txt_BoxName"));
			Assert.False(GameRun.Shown(Quest + "Btn_Open"));
			Assert.True(GameRun.Shown(Quest + "Btn_Disable"));
		}
	}

	[Fact]
	public void EightDaySignInClaimsTodayOnce()
	{
		using (GameRun run = Open("Btn_Event"))
		{
			string sign = Ui + "wndEventMono/SignOnMono/";
			// There is one grid cell for each of the eight sign-in days. The mask on day 1 appears
			// only after the claim.
			Assert.Equal(8, Commands.Find(sign + "Grid").transform.childCount);
			Assert.False(Row(sign + "Grid", 0, "Obj_Mask").activeSelf);
			run.Do("click " + sign + "btnGet");
			Answered(run, "MyUsers/UpdateEightDaySign");
			Assert.True(run.Requested("MyUsers/UpdateEightDaySign", "{\"EventEightDaySign\":1}"));
			AssertReward(run, "100");
			Assert.True(Row(sign + "Grid", 0, "Obj_Mask").activeSelf);
			Assert.False(GameRun.Shown(sign + "btnGet"));
			Assert.True(GameRun.Shown(sign + "btnDisable"));
		}
	}

	[Fact]
	public void LevelRewardIsClaimedForAReachedLevelOnly()
	{
		using (GameRun run = Open("Btn_Event"))
		{
			string grid = Ui + "wndEventMono/rewardLvlNewMono/Grid";
			run.Do("click " + Ui + "wndEventMono/Tab_milepost", "wait 0.2");
			Assert.Equal("2", Txt(grid, 1, "txtLvlName"));
			Assert.True(Row(grid, 0, "objItemMask").activeSelf);
			Assert.False(Row(grid, 1, "objItemMask").activeSelf);
			Click(run, Row(grid, 3, "objItemReward")); // level 4, above the player's 3: not sent
			Click(run, Row(grid, 1, "objItemReward"));
			Answered(run, "MyRewardLvl/AddItem");
			Assert.True(run.Requested("MyRewardLvl/AddItem", "{\"RewardLvl\":2}"));
			// Exactly one AddItem means the click on level 4 sent nothing.
			Assert.Equal(1, Count(run, "MyRewardLvl/AddItem"));
			AssertReward(run, "200");
			Assert.True(Row(grid, 1, "objItemMask").activeSelf);
		}
	}

	[Fact]
	public void LeaderboardShowsTheRankAndTheDailyWinBoards()
	{
		using (GameRun run = Open("Btn_Rank", "MyRanks/GetRankList"))
		{
			string grid = Ui + "wndRankMono/Grid_Parents";
			Assert.True(run.Requested("MyRanks/GetRankList", "{}"));
			Assert.Equal("Ace", Txt(grid, 0, "Txt_Name"));
			Assert.Equal("Rank 5", Txt(grid, 0, "Txt_Rank"));
			Assert.Equal("2", Txt(grid, 1, "Txt_Number"));
			// The second row shows only the second-place badge and no toggle background.
			Assert.True(Row(grid, 1, "Rank2").activeSelf && !Row(grid, 1, "Rank1").activeSelf && !Row(grid, 1, "Rank3").activeSelf && !Row(grid, 1, "ToggleBg").activeSelf);
			run.Do("click " + Ui + "wndRankMono/Tab_Win");
			Answered(run, "MyRanks/GetWinRankList");
			Assert.True(run.Requested("MyRanks/GetWinRankList", "{\"RankType\":0}"));
			Assert.Equal("Cid", Txt(grid, 0, "Txt_Name"));
			Assert.Equal("1", Txt(grid, 0, "Txt_Increase"));
			Assert.Equal("7", Txt(grid, 0, "Txt_All"));
			// The win board has a single row, so the second row object is hidden.
			Assert.False(Row(grid, 1).activeSelf);
			// A row opens that player's profile once the window's opening animation is over.
			run.Do("wait 1");
			Click(run, Row(grid, 0));
			// Only a part of the body is matched: the profile request must name the clicked
			// player.
			Until(run, () => run.Requested("MyUsers/GetMyUsersItemInfo", "\"RoleName\":\"Cid\""));
			Assert.True(run.Requested("MyUsers/GetMyUsersItemInfo", "\"RoleName\":\"Cid\""));
		}
	}

	[Fact]
	public void SeasonRewardsShowTheSeasonByServerDateAndEachTier()
	{
		using (GameRun run = Open("Btn_Season"))
		{
			string wnd = Ui + "wndSeasonRewardMono/";
			Assert.Equal("Season 1", run.Text(wnd + "SeasonName"));
			// The season and its remaining days come from the server date in the replies, per the
			// test's name.
			Assert.Equal("60", run.Text(wnd + "RemainDayTxt"));
			Assert.Equal("Tier 2", Txt(wnd + "Grid", 1, "RankName"));
			Assert.Equal("100", Txt(wnd + "Grid", 1, "Grid/ItemPrefab(Clone)/txtCount"));
		}
	}
}
