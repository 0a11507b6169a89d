// The login job through the real classes: tourist login fills the top bar; the next start logs in by itself.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[Collection("game")]
public class LoginTests
{
	[Fact]
	public void TouristLoginShowsThePlayerAndTheNextStartLogsInByItself()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			run.Do("wait 1", "click LoginController/touristLoginButton");
			AssertTopBar(run);
			Assert.True(run.Requested("MyUsers/GetList", SystemInfo.deviceUniqueIdentifier), run.Output.ToString());

			lock (run.ServerLog) run.ServerLog.Clear();
			run.Start();
			AssertTopBar(run);
			Assert.True(run.Requested("MyUsers/GetList", SystemInfo.deviceUniqueIdentifier));
		}
	}

	// Name, level, gold and crystals of the MyUsers/GetList row in replies.example.json.
	static void AssertTopBar(GameRun run)
	{
		const string bar = "Canvas/Ui_Main/wndCommonMono/";
		run.Until(() => run.Text(bar + "Txt_Name") == "Tester" && run.Text(bar + "Txt_Crystal") == "300");
		Assert.Equal("Tester", run.Text(bar + "Txt_Name"));
		Assert.Equal("3", run.Text(bar + "Txt_Lvl"));
		Assert.Equal("1200", run.Text(bar + "Txt_Gold"));
		Assert.Equal("300", run.Text(bar + "Txt_Crystal"));
	}
}
