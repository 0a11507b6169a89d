// Session and account (jobs 1-8) and settings and system (jobs 69-73), through the real buttons and server replies.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs in the "game" collection, one test at a time. That is also why the static HeadlessPlayer
/// and Scenes settings changed here can be reset after each test.
/// </summary>
[Collection("game")]
public class JobsSessionTests
{
	const string Ui = "Canvas/Ui_Main/";

	// A login on a fresh run (on the Android platform if asked).
	static void Session(string replies, Action<GameRun, StringBuilder> body, bool android = false)
	{
		StringBuilder log = new StringBuilder();
		// The buffer is locked because the game may write its log lines from more than one thread.
		HeadlessPlayer.LogWriter = l => { lock (log) log.AppendLine(l); };
		if (android) HeadlessPlayer.Platform = RuntimePlatform.Android;
		try
		{
			using (GameRun run = new GameRun(replies))
			{
				run.Start();
				body(run, log);
			}
		}
		finally
		{
			HeadlessPlayer.Platform = RuntimePlatform.LinuxPlayer;
			Scenes.OpenReYunGame = false;
			HeadlessPlayer.LogWriter = Console.WriteLine;
		}
	}

	// Tourist login; the server notice pops up over the menu (on the wall clock) and is closed as a player would.
	static void Login(GameRun run, string button = "touristLoginButton")
	{
		run.Do("wait 1", "click LoginController/" + button, "wait 3");
		CloseNotice(run);
	}

	// The first notice comes on top once its text is fetched; one opened again with the text at hand may be
	// covered at once by a window opened after it.
	static void CloseNotice(GameRun run)
	{
		// The run's output is the failure message, so a notice that never opens leaves the game
		// log in the test result.
		Assert.True(Until(run, () => WndNotice.Instance.isOpen), run.Output.ToString());
		if (GameRun.Shown(Ui + "wndNoticeMono")) run.Do("click " + Ui + "wndNoticeMono/objClose");
	}


	// Waits (simulated time) until ok; the game's TimerSystem and the notice's HTTP request run on the wall clock.
	static bool Until(GameRun run, Func<bool> ok, float seconds = 30)
	{
		// Steps are 0.1 s frames: the default of 30 s is at most about 300 frames. The final ok()
		// is returned so the caller can assert with its own message.
		for (float t = 0; t < seconds && !ok(); t += 0.1f) run.Do("wait 0.1");
		return ok();
	}

	// The server stand-in logs a request when it gets it, a moment after the frame that sent it.
	static void Sent(GameRun run, string key, string part) { Assert.True(Until(run, () => run.Requested(key, part), 5), key + " " + part); }

	[Fact]
	public void LaunchShowsLoadingHeldUntilTouristLoginThenTheNoticeAndTheScrollingNotice()
	{
		WeaponPool._isLoad = false; // as in a new process: the effect pools load again
		Session("session.json", (run, log) =>
		{
			// After 0.04 s loading is partway. The label is the slider value truncated to a whole
			// percent, for example 0.456 gives "45%".
			run.Do("wait 0.04");
			float part = Commands.Find("LoginController/loadPercentSlider").GetComponent<Slider>().value;
			Assert.InRange(part, 0.01f, 0.99f);
			Assert.Equal((int)(part * 100) + "%", run.Text("LoginController/loadPercentText"));
			Assert.False(GameRun.Shown("LoginController/touristLoginButton"));
			run.Do("wait 1");
			Assert.Equal("100%", run.Text("LoginController/loadPercentText"));
			Assert.True(GameRun.Shown("LoginController/touristLoginButton") && GameRun.Shown("LoginController/wechatLoginButton"));
			// The login buttons only appear at 100%. The main canvas does not exist until a login
			// is made.
			Assert.Null(GameObject.Find("Canvas"));

			run.Do("click LoginController/touristLoginButton", "wait 3");
			Assert.Equal("Tester 3 1200 300", string.Join(" ", new[] { "Txt_Name", "Txt_Lvl", "Txt_Gold", "Txt_Crystal" }.Select(t => run.Text(Ui + "wndCommonMono/" + t))));
			Assert.True(Until(run, () => GameRun.Shown(Ui + "wndNoticeMono")));
			Assert.Equal("Welcome, Tester!", run.Text(Ui + "wndNoticeMono/txtNoticeContent"));
			run.Do("click " + Ui + "wndNoticeMono/objClose");
			Assert.False(GameRun.Shown(Ui + "wndNoticeMono"));
			// The notice reopens from the top bar button, and a tap on its background closes it as
			// well as objClose does.
			run.Do("click " + Ui + "wndCommonMono/btnNotice");
			Assert.True(Until(run, () => GameRun.Shown(Ui + "wndNoticeMono")));
			run.Do("click " + Ui + "wndNoticeMono/objBg");
			Assert.False(GameRun.Shown(Ui + "wndNoticeMono"));

			// A server event under MyChats/DeleteItem that carries NoticeContent opens the
			// scrolling notice. It is fully visible over the main window and gone again after 10
			// s.
			run.Server.Command("event MyChats/DeleteItem {\"NoticeContent\":\"Maintenance at 5\"}");
			run.Do("wait 1");
			Assert.True(GameRun.Shown(Ui + "wndLoopTextMono"));
			Assert.Equal("Maintenance at 5", run.Text(Ui + "wndLoopTextMono/txtLoopContent"));
			Assert.True(GameRun.Shown(Ui + "wndMainMono") && Commands.Find(Ui + "wndLoopTextMono").GetComponent<CanvasGroup>().alpha == 1);
			run.Do("wait 10");
			Assert.False(GameRun.Shown(Ui + "wndLoopTextMono"));
		});
	}

	[Fact]
	public void WeChatLoginOnAndroidLogsInWithTheOpenIdAndReportsToReYun()
	{
		// The flag is set before Session, whose finally resets it.
		Scenes.OpenReYunGame = true;
		Session("session.json", (run, log) =>
		{
			Login(run, "wechatLoginButton");
			Assert.Equal("Tester", run.Text(Ui + "wndCommonMono/Txt_Name"));
			string openId = PlayerPrefs.GetString(LoginController.PlayerPrefs_Key_WeChatID);
			Assert.NotEqual(SystemInfo.deviceUniqueIdentifier, openId);
			Sent(run, "MyUsers/GetList", "\"UserName\":\"" + openId + "\",\"PassWord\":\"" + openId + "\"");
			// The login platform is stored as 1 after this login.
			Assert.Equal(1, PlayerPrefs.GetInt(LoginController.PlayerPrefs_Key_LoginPlat));
			// One of the log markers below is written only after the server pushes
			// MyUsers/AddItem, so it is polled for up to 5 s. The other two are checked once it
			// has appeared.
			run.Server.Command("event MyUsers/AddItem {\"Id\":1}");
			Assert.True(Until(run, () => log.ToString().Contains("热云注册调用"), 5));
			Assert.True(log.ToString().Contains("热云初始化") && log.ToString().Contains("热云登录记录"));
		}, true);
	}

	[Fact]
	public void SwitchAccountLogsOutToTheLoginButtonsWithoutAutoLogin()
	{
		Session("session.json", (run, log) =>
		{
			Login(run);
			// Switching account clears the user info and goes back to both login buttons.
			run.Do("click " + Ui + "wndCommonMono/Btn_Player", "click " + Ui + "wndPlayerMono/Btn_Switch", "wait 2");
			Assert.Null(BaseMgrSingleton<MgrLogin>.Instance.UserInfo);
			Assert.True(GameRun.Shown("LoginController/touristLoginButton") && GameRun.Shown("LoginController/wechatLoginButton"));
			// The log is cleared, so the 2 s wait that follows proves no automatic login request
			// was sent. Logging in again needs the button.
			lock (run.ServerLog) run.ServerLog.Clear();
			run.Do("wait 2");
			Assert.False(run.Requested("MyUsers/GetList", ""));
			run.Do("click LoginController/touristLoginButton", "wait 3");
			Sent(run, "MyUsers/GetList", SystemInfo.deviceUniqueIdentifier);
			Assert.Equal("Tester", run.Text(Ui + "wndCommonMono/Txt_Name"));
		});
	}

	[Fact]
	public void BannedAccountMayOnlySwitchAccount()
	{
		Session("session-ban.json", (run, log) =>
		{
			Login(run);
			const string w = Ui + "wndConditionMono/";
			// A banned account gets only the ban text and the switch button.
			Assert.True(GameRun.Shown(w + "objTxtBan") && GameRun.Shown(w + "objBtnSwitch"));
			Assert.False(GameRun.Shown(w + "objBtnCancel") || GameRun.Shown(w + "objBtnBack") || GameRun.Shown(w + "objTxtMismatch"));
			run.Do("click " + w + "objBtnSwitch", "wait 1");
			Assert.Null(BaseMgrSingleton<MgrLogin>.Instance.UserInfo);
			Assert.True(GameRun.Shown("LoginController/touristLoginButton"));
		});
	}

	[Fact]
	public void WrongClientVersionMayOnlyQuit()
	{
		Session("session-mismatch.json", (run, log) =>
		{
			Login(run);
			const string w = Ui + "wndConditionMono/";
			// A version mismatch offers only cancel, and cancel asks the player to quit.
			Assert.True(GameRun.Shown(w + "objTxtMismatch") && GameRun.Shown(w + "objBtnCancel"));
			Assert.False(GameRun.Shown(w + "objBtnSwitch") || GameRun.Shown(w + "objTxtBan"));
			run.Do("click " + w + "objBtnCancel");
			Assert.True(HeadlessPlayer.QuitRequested);
		});
	}

	[Fact]
	public void MutedPlayerCannotSendChat()
	{
		Session("session-muted.json", (run, log) =>
		{
			Login(run);
			// The muted account's message is stopped on the client with the game's own language
			// entry, and no chat request is sent.
			run.Do("click " + Ui + "wndMainMono/Btn_Chat", "wait 1", "type " + Ui + "wndChatMono/Input_Chat hello", "click " + Ui + "wndChatMono/Btn_Chat", "wait 0.5");
			Assert.Equal(RefLanguageList.Instance.GetLanguage("TheUserHasNotSendChat"), run.Text(Ui + "wndHintMono/Txt_HintContent"));
			Assert.False(run.Requested("MyChats/AddItem", ""));
		});
	}

	[Fact]
	public void MatchWaitTimesOutAndBackResetsTheRoom()
	{
		Session("session.json", (run, log) =>
		{
			Login(run);
			// This pushed event opens the wait window.
			run.Server.Command("event MyGameRooms/SendWait {}");
			run.Do("wait 2.5");
			Assert.True(GameRun.Shown(Ui + "wndWaitMono"));
			// The 30 s time-out is a TimerSystem (wall-clock) timer: let it fall due now.
			((TimerSystem.Timer)typeof(LaunchManager).GetField("_waitTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(LaunchManager.instance)).lifeTime = 0;
			run.Do("wait 0.1");
			const string w = Ui + "wndConditionMono/";
			Assert.False(GameRun.Shown(Ui + "wndWaitMono"));
			Assert.True(GameRun.Shown(w + "objTxtOverTime") && GameRun.Shown(w + "objBtnBack"));
			run.Do("click " + w + "objBtnBack", "wait 0.5");
			// Back from the time-out panel deletes the battle room on the server and closes the
			// panel.
			Sent(run, "MyBattleRoom/DeleteItem", "{}");
			Assert.False(GameRun.Shown(Ui + "wndConditionMono"));
		});
	}

	[Fact]
	public void ConnectionLossShowsTheOfflinePanelsAndLogsInAgain()
	{
		Session("session.json", (run, log) =>
		{
			Login(run);
			// The log is cleared before the server stops, so the next GetList check sees only the
			// new login.
			lock (run.ServerLog) run.ServerLog.Clear();
			run.Server.Stop();
			Assert.True(Until(run, () => MyIOPhotonListener.instance.isNetOffLine, 2));
			Assert.True(GameRun.Shown(Ui + "Obj_OffLineWnd") && GameRun.Shown(Ui + "Obj_OffLineWndConnect"));
			// Retried every 3 s; after three failed tries the error panel, which retries when tapped.
			Assert.True(Until(run, () => GameRun.Shown(Ui + "Obj_OffLineWndConnectError"), 15));
			Assert.False(GameRun.Shown(Ui + "Obj_OffLineWndConnect"));
			// The server comes back on the same port, so the retry started by the tap reaches it.
			run.Server.Start(run.Server.Port);
			run.Do("click " + Ui + "Obj_OffLineWndConnectError");
			Assert.True(Until(run, () => !GameRun.Shown(Ui + "Obj_OffLineWnd"), 2));
			Sent(run, "MyUsers/GetList", SystemInfo.deviceUniqueIdentifier);
			Assert.Equal("Tester", run.Text(Ui + "wndCommonMono/Txt_Name"));

			// A reply saying the session is not logged in: hint and a new login on the open connection.
			lock (run.ServerLog) run.ServerLog.Clear();
			// The event carries LoginStatus 0. The hint is compared with the game's literal text,
			// and a new GetList must follow on the same connection.
			run.Server.Command("event MyChats/AddItem {\"LoginStatus\":0}");
			run.Do("wait 1");
			Assert.Equal("收到服务端下发的当前用户没有登陆状态，重新登陆中...", run.Text(Ui + "wndHintMono/Txt_HintContent"));
			Sent(run, "MyUsers/GetList", SystemInfo.deviceUniqueIdentifier);
		});
	}

	[Fact]
	public void SettingsSwitchMusicAndTheFpsOverlayAndKeepThemForTheNextStart()
	{
		Session("session.json", (run, log) =>
		{
			Login(run);
			AudioSource bgm = GameObject.Find("MgrMain/LoopSound").GetComponent<AudioSource>();
			Assert.True(bgm.isPlaying);
			// At first the ping value is shown and the FPS value is not.
			Assert.True(GameRun.Shown(Ui + "wndFpsMono/Txt_PingValue") && !GameRun.Shown(Ui + "wndFpsMono/Txt_FpsValue"));
			const string w = Ui + "wndSettingMono/", s = w + "Panel_Setting/";
			// Three toggles change in one visit: the FPS overlay comes on, background music goes
			// off and the battle operation type changes from move.
			run.Do("click " + Ui + "wndMainMono/Btn_Setting", "wait 0.5", "click " + s + "Tog_Fps", "click " + s + "Tog_MusicBg", "click " + s + "Tog_OperationFix", "wait 1");
			Assert.False(bgm.isPlaying);
			Assert.Equal("50", run.Text(Ui + "wndFpsMono/Txt_FpsValue"));
			Assert.False(MgrMusic.Instance.BattleOpType || Commands.Find(s + "Tog_OperationMove").GetComponent<Toggle>().isOn);
			run.Do("click " + w + "Btn_Back");
			Assert.False(GameRun.Shown(Ui + "wndSettingMono"));

			// The same run is started again. No login button is clicked, so the name check below
			// shows the restart logged in by itself.
			run.Start();
			run.Do("wait 4");
			CloseNotice(run);
			Assert.Equal("Tester", run.Text(Ui + "wndCommonMono/Txt_Name"));
			// With music off, the looping sound object is not created at all. Turning the toggle
			// back on creates it and plays it.
			Assert.Null(GameObject.Find("MgrMain/LoopSound"));
			Assert.True(GameRun.Shown(Ui + "wndFpsMono/Txt_FpsValue"));
			run.Do("click " + Ui + "wndMainMono/Btn_Setting", "wait 0.5");
			Assert.True(Commands.Find(s + "Tog_Fps").GetComponent<Toggle>().isOn);
			Assert.False(Commands.Find(s + "Tog_MusicBg").GetComponent<Toggle>().isOn || Commands.Find(s + "Tog_OperationMove").GetComponent<Toggle>().isOn);
			run.Do("click " + s + "Tog_MusicBg", "wait 0.5");
			Assert.True(GameObject.Find("MgrMain/LoopSound").GetComponent<AudioSource>().isPlaying);
		});
	}

	[Fact]
	public void GmPanelMailsRewardsAndAnUnansweredRequestIsResentBehindTheLoadingWindow()
	{
		Session("session.json", (run, log) =>
		{
			Login(run);
			// In the debug panel, field0 is the reward string and field1 the recipient id. Cheat
			// sends them as a gm mail, and the string is also kept under the PlayerPrefs key
			// "cheatSting", spelled as it stands.
			run.Do("click openDebug", "wait 0.1", "type field0 1001:5", "type field1 42", "click Cheat", "wait 0.1");
			Sent(run, "MyMails/AddItem", "\"MailRewardString\":\"1001:5\",\"MailSenderName\":\"gm\",\"MailSenderIcon\":\"Avatar_1\",\"MailSendToId\":\"42\"");
			Assert.Equal("1001:5", PlayerPrefs.GetString("cheatSting"));
			run.Do("click Back", "wait 0.1", "click AllHero", "wait 0.1");
			// The AllHero reward string lists every hero as heroId:heroExchangeCost, joined by
			// ";".
			string heroes = string.Join(";", BaseRefDataSingleton<RefHeroList>.Instance.refList.ConvertAll(h => h.heroId + ":" + h.heroExchangeCost));
			Sent(run, "MyMails/AddItem", "\"MailRewardString\":\"" + heroes + "\"");

			// The server stand-in has no answer for the GM mails: after 3 s the loading window shows and they go again.
			run.Do("wait 5");
			Assert.True(GameRun.Shown(Ui + "wndLoadingMono"));
			// Four requests are the two GM mails plus one resend of each.
			Assert.True(Until(run, () => { lock (run.ServerLog) return run.ServerLog.FindAll(l => l.StartsWith("[request] MyMails/AddItem")).Count >= 4; }, 5));

			// The unnamed download test fetches from the game server's address; "Hello World!" hides the panel.
			run.Do("click ");
			Assert.True(Until(run, () => !McDebug.isShow, 5));
		});
	}
}
