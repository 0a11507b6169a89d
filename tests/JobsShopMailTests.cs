// Economy jobs 26-30 (shop tabs) and jobs 36-38 (mail, report, share), through the windows' own buttons.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test and disposes it afterwards, so Dispose puts the
/// platform back after every test, including the Android one.
/// </summary>
[Collection("game")]
public class JobsShopMailTests : System.IDisposable
{
	/// <summary>
	/// Row is the first shop item of a grid. It is appended to a panel path, as in N + Row +
	/// "Txt_Name".
	/// </summary>
	const string Ui = "Canvas/Ui_Main/", S = Ui + "wndShopMono/", Row = "/Obj_Grid/itemMono(Clone)/";

	// Tourist login with shopmail.json, the notice closed; on Android the WeChat bridge stand-in answers.
	static GameRun Login(bool android = false)
	{
		// The platform is set before the GameRun is made, so the game starts on it.
		HeadlessPlayer.Platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		GameRun run = new GameRun("shopmail.json");
		// Game log lines go to run.Output. Assertion messages and the Android toast check read
		// them from there.
		HeadlessPlayer.LogWriter = s => run.Output.WriteLine(s);
		run.Start();
		run.Do("wait 1", "click LoginController/touristLoginButton", "wait 2");
		System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
		while (!WndNotice.Instance.isOpen && sw.ElapsedMilliseconds < 5000) run.Do("wait 0.1");
		run.Do("click " + Ui + "wndNoticeMono/objClose");
		return run;
	}

	public void Dispose()
	{
		HeadlessPlayer.Platform = RuntimePlatform.LinuxPlayer;
	}

	static int Sent(GameRun run, string key)
	{
		// Counts whole keys: the space after the key stops a longer key from matching.
		lock (run.ServerLog) return run.ServerLog.Count(l => l.StartsWith("[request] " + key + " "));
	}

	[Fact]
	public void Jobs26_27_DailyAndSecretTradesBuyRefreshAndShowSoldAndBalances()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + Ui + "wndCommonMono/Tab_Shop", "wait 0.5");
			string N = S + "NormalTradeMono";
			Assert.Equal("Hero 2 piece", run.Text(N + Row + "Txt_Name"));
			Assert.Equal("100", run.Text(N + Row + "Txt_Price"));
			Assert.Equal("20", run.Text(N + "/Txt_RefreshCost"));
			Assert.Equal("2", run.Text(N + "/Txt_CurRefrshCount"));
			// Buying a daily trade sends its uId. The row then shows as bought, and the shop's
			// gold balance changes.
			run.Do("click " + N + Row + "btnBuy", "wait 0.3", "click " + S + "BuyMono/Btn_Buy", "wait 0.5");
			Assert.True(run.Requested("MyNormalTrade/DeleteItem", "{\"uId\":11}"), run.Output.ToString());
			Assert.Equal("Hero 2 piece", run.Text(Ui + "wndRewardMono/Grid_Parents/Obj_Item(Clone)/txtHeroname"));
			run.Do("click " + Ui + "wndRewardMono/Btn_Close", "wait 0.3");
			Assert.Equal("1100", run.Text(S + "Txt_GoldCoin"));
			Assert.True(GameRun.Shown(N + Row + "Obj_HadBuy") && !GameRun.Shown(N + Row + "btnBuy"));

			// A refresh first shows its price, 20, for confirmation. The confirmed refresh brings
			// in new goods.
			run.Do("click " + N + "/Btn_Refresh", "wait 0.3");
			Assert.Equal("20", run.Text(S + "confirmMono/Txt_price"));
			run.Do("click " + S + "confirmMono/Btn_Refresh", "wait 0.5");
			Assert.True(run.Requested("MyNormalTrade/UpdateItem", "{}"));
			Assert.Equal("Skill 1002 piece", run.Text(N + Row + "Txt_Name"));

			string T = S + "SecretTradeMono";
			run.Do("click " + S + "Tab_Secret/Tog", "wait 0.3");
			Assert.False(GameRun.Shown(N));
			// Accepts exactly 02:00:00, or any time beginning 01:5 if the countdown has already
			// ticked.
			Assert.Matches("^(02:00:00|01:5)", run.Text(T + "/Txt_Time"));
			Assert.Equal("30", run.Text(T + Row + "Txt_Price"));
			run.Do("click " + T + Row + "btnBuy", "wait 0.3", "click " + S + "BuyMono/Btn_Buy", "wait 0.5", "click " + Ui + "wndRewardMono/Btn_Close", "wait 0.3");
			Assert.True(run.Requested("MySecretTrade/DeleteItem", "{\"TradeId\":21}"));
			// The secret trade is bought by TradeId. Afterwards the crystal balance and the row's
			// count change and the row shows as bought.
			Assert.Equal("270", run.Text(S + "Txt_Crystal"));
			Assert.Equal("3", run.Text(T + Row + "Txt_CurCount"));
			Assert.True(GameRun.Shown(T + Row + "Obj_HadBuy") && !GameRun.Shown(T + Row + "btnBuy"));
		}
	}

	[Fact]
	public void Jobs28_29_30_SkinBuyRechargeDisplayOnlyAndGoldBuff()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + Ui + "wndCommonMono/Tab_Shop", "wait 0.5", "click " + S + "Tab_purchase/Tog", "wait 0.3");
			string P = S + "PurchaseMono" + Row;
			Assert.Equal("60 crystals", run.Text(P + "Txt_Name"));
			Assert.Equal("6", run.Text(P + "Txt_Price"));
			Assert.Equal("First: +60", run.Text(P + "Txt_Des"));
			// Clicking a recharge row only displays it. No MyRecharge request other than the list
			// is allowed in the log.
			run.Do("click " + P + "Txt_Name", "wait 0.3");
			lock (run.ServerLog) Assert.DoesNotContain(run.ServerLog, l => l.StartsWith("[request] MyRecharge/") && !l.StartsWith("[request] MyRecharge/GetList"));

			string K = S + "skinTradeMono/objGrid/itemMono(Clone)/";
			run.Do("click " + S + "Tab_skin/Tog", "wait 0.3");
			Assert.Equal("Hero 20001", run.Text(K + "heroSkinName"));
			Assert.Equal("100", run.Text(K + "txtBuy"));
			run.Do("click " + K + "btnBuy", "wait 0.3", "click " + Ui + "wndheroSkinBuyMono/btnBuy", "wait 0.5", "click " + Ui + "wndRewardMono/Btn_Close", "wait 0.3");
			// A skin is bought through MyWalletBuy with BuyType 2 and the item id. Afterwards the
			// row shows as owned instead of buyable.
			Assert.True(run.Requested("MyWalletBuy/AddItem", "{\"BuyType\":2,\"ItemId\":20001}"));
			Assert.Equal("200", run.Text(S + "Txt_Crystal"));
			Assert.True(GameRun.Shown(K + "txtHave") && !GameRun.Shown(K + "btnBuy"));

			string B = S + "BuffShop/";
			run.Do("click " + S + "Tab_other/Tog", "wait 0.3", "click " + B + "Grid/ItemPrefab(Clone)/Btn", "wait 0.3");
			Assert.Equal("Gold x2", run.Text(B + "BuyPanel/Txt_Name"));
			Assert.Equal("20", run.Text(B + "BuyPanel/TotalPrice"));
			// The 1.2 s wait gives the buff reply time to arrive. The buff end time is then set
			// exactly as replied, and the remaining time starts at "00:5".
			run.Do("click " + B + "BuyPanel/Btn_Buy", "wait 1.2");
			Assert.True(run.Requested("MyUsers/BuyBuffShopItem", "{\"buffId\":301,\"buyCount\":1}"));
			Assert.Equal("Buy buff success", run.Text(Ui + "wndHintMono/Txt_HintContent"));
			Assert.Equal(1700003600, MgrLogin.Instance.UserInfo.GoldBuffTime);
			Assert.StartsWith("00:5", run.Text(B + "GoldRemainingTime"));
			// The other rows are clones of the same name: the host's "#N" reaches the Nth.
			run.Do("click " + B + "Grid/ItemPrefab(Clone)#2/Btn", "wait 0.3");
			Assert.Equal("Exp x2", run.Text(B + "BuyPanel/Txt_Name"));
			run.Do("click " + B + "Grid/ItemPrefab(Clone)#3/Btn", "wait 0.3");
			Assert.Equal("Rename card", run.Text(B + "BuyPanel/Txt_Name"));
		}
	}

	[Fact]
	public void Jobs36_37_MailReadCollectsDeleteClosesAndReportIsSent()
	{
		using (GameRun run = Login())
		{
			// M is the first mail row and D the mail detail window.
			string M = Ui + "wndMailMono/Grid_Parent/Obj_MailItem(Clone)", D = Ui + "wndMailDetailMono/";
			Assert.True(GameRun.Shown(Ui + "wndMainMono/Obj_RedTogMail"));
			run.Do("click " + Ui + "wndMainMono/Btn_Mail", "wait 1.5");
			Assert.Equal("Welcome", run.Text(M + "/Txt_Title"));
			Assert.True(GameRun.Shown(M + "/Obj_NewMail"));
			run.Do("click " + M, "wait 0.3");
			Assert.Equal("A gift", run.Text(D + "Txt_Content"));
			Assert.Equal("100", run.Text(D + "Grid_Parents/Obj_Prefab(Clone)/txtCount"));
			// Deleting an unread mail is refused on the client with a hint, and no delete request
			// is sent.
			run.Do("click " + D + "Btn_Delete", "wait 0.3");
			Assert.Equal("No mail had readed", run.Text(Ui + "wndHintMono/Txt_HintContent"));
			Assert.Equal(0, Sent(run, "MyMails/DeleteItem"));
			run.Do("click " + D + "Btn_Read", "wait 0.5");
			// Reading mail 5 collects its reward into the gold balance and swaps the read button
			// for a disabled one.
			Assert.True(run.Requested("MyMails/UpdateItem", "{\"Id\":5}"));
			Assert.Equal("1300", run.Text(Ui + "wndCommonMono/Txt_Gold"));
			run.Do("click " + Ui + "wndRewardMono/Btn_Close", "wait 0.3");
			Assert.True(GameRun.Shown(D + "Btn_Disable") && !GameRun.Shown(D + "Btn_Read"));
			run.Do("click " + D + "Btn_Delete", "wait 0.5");
			// IsALL 0 deletes just this mail, and the detail window closes.
			Assert.True(run.Requested("MyMails/DeleteItem", "{\"Id\":5,\"IsALL\":0}"));
			Assert.False(WndMailDetail.Instance.isOpen);
			// A pushed MyMails/AddItem event makes the client fetch the mail list exactly once
			// more.
			int lists = Sent(run, "MyMails/GetList");
			run.Server.Command("event MyMails/AddItem [{\"Id\":6}]");
			run.Do("wait 0.5");
			Assert.Equal(lists + 1, Sent(run, "MyMails/GetList"));

			string R = Ui + "wndSettingMono/Panel_Report/";
			// Reporting with nothing filled in only shows a hint and sends nothing. The report tab
			// hides the settings panel.
			run.Do("click " + Ui + "wndMailMono/Btn_Return", "click " + Ui + "wndMainMono/Btn_Setting", "wait 0.5", "click " + Ui + "wndSettingMono/Tab_Report", "click " + R + "Btn_Report", "wait 0.3");
			Assert.Equal("Please write your reports", run.Text(Ui + "wndHintMono/Txt_HintContent"));
			Assert.False(GameRun.Shown(Ui + "wndSettingMono/Panel_Setting") || GameRun.Shown(Ui + "wndSettingMono/Tog_Fps"));
			Assert.Equal(0, Sent(run, "MyReports/AddItem"));
			run.Do("click " + R + "Tog2", "type " + R + "Ipt_Other lag in battle", "click " + R + "Btn_Report", "wait 0.3");
			// The body carries all six toggles with only Tog2 set, plus the typed text as Suggest.
			// Sending it closes the settings window.
			Assert.True(run.Requested("MyReports/AddItem", "{\"Tog1\":false,\"Tog2\":true,\"Tog3\":false,\"Tog4\":false,\"Tog5\":false,\"Tog6\":false,\"Suggest\":\"lag in battle\"}"));
			Assert.Equal("We had receive your reports", run.Text(Ui + "wndHintMono/Txt_HintContent"));
			Assert.False(WndSetting.Instance.isOpen);
		}
	}

	[Fact]
	public void Job38_WeChatShareOnAndroidPaysTheShareRewardAndStartsTheCooldown()
	{
		using (GameRun run = Login(true))
		{
			string W = Ui + "wndShareMono/";
			run.Do("click " + Ui + "wndMainMono/Btn_Share", "wait 0.5");
			Assert.True(run.Requested("MyShake/GetList", "{}"));
			Assert.True(GameRun.Shown(W + "btnShare") && !GameRun.Shown(W + "objCooldown"));
			// The share on Android ends in a toast that is logged into run.Output. It then sends
			// the share update, which pays crystals and starts a cooldown shown from "09:5".
			run.Do("click " + W + "btnShare", "wait 0.5");
			Assert.Contains("[Android toast] 分享成功！", run.Output.ToString());
			Assert.True(run.Requested("MyShake/UpdateItem", "{}"));
			Assert.Equal("50", run.Text(W + "txtTodayShareValue"));
			Assert.Equal("350", run.Text(Ui + "wndCommonMono/Txt_Crystal"));
			Assert.True(GameRun.Shown(W + "objCooldown") && !GameRun.Shown(W + "btnShare"));
			Assert.StartsWith("09:5", run.Text(W + "txtCooldown"));
		}
	}
}
