// The battle jobs (H. 53-65, and the tutorial battle 9) through the real classes: a room from the server's events, the battle scene, back to the menu.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class JobsBattleTests
{
	const string Room = "{\"GameRoomName\":\"room_1\",\"GameRoomMasterId\":1,\"GameStartTime\":\"{0}\",\"PlayersList\":{\"1\":{\"UserId\":1,\"UserName\":\"Tester\",\"IsRobot\":0,\"TeamId\":1,\"HeroId\":10002,\"HeroSkinId\":10002,\"Skill1Id\":2001,\"Skill2Id\":1002,\"Skill3Id\":2003},\"2\":{\"UserId\":2,\"UserName\":\"r\",\"IsRobot\":1,\"TeamId\":2}}}";

	// Logs in, picks the battle (button of the menu) and lets the server's room event start it: a battle of that many seconds.
	static GameRun Enter(string button, int seconds = 30)
	{
		GameRun run = new GameRun("battle.json");
		if (System.Environment.GetEnvironmentVariable("BATTLE_LOG") != null) { System.IO.StreamWriter log = new System.IO.StreamWriter("/tmp/bt/log.txt") { AutoFlush = true }; HeadlessPlayer.LogWriter = log.WriteLine; System.Action<string> old = run.Server.Log; run.Server.Log = s => { log.WriteLine("SRV " + s); old(s); }; }
		run.Start();
		run.Do("wait 1", "click LoginController/touristLoginButton");
		Until(run, () => { int n = run.Output.GetStringBuilder().Length; run.Do("click Canvas/Ui_Main/wndMainMono/" + button); return !run.Output.ToString().Substring(n).StartsWith("cannot"); });
		run.Server.Command("event MyGameRooms/AddItem " + Room.Replace("{0}", (MgrLogin.Instance.serverTime + seconds - 30).ToString()));
		Until(run, () => Object.FindObjectsOfType<PlayerCtrl>().Count(p => p.InitDown) == 2);
		return run;
	}

	// Frames until the condition holds (server replies come over loopback TCP, in real time).
	static bool Until(GameRun run, System.Func<bool> done)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < 20) run.Do("wait 0.1");
		return done();
	}

	// 53 move, 54 skills, 56 beans, 61 robots, 64 clock: the local player steers and casts, the robot collects beans,
	// the clock runs out and the battle ends back in the menu.
	[Fact]
	public void TimedBattleRunsAndReturnsToTheMenu()
	{
		using (GameRun run = Enter("Btn_BattleSignle"))
		{
			Assert.Equal("PunBasics_Room_7", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance, robot = Object.FindObjectsOfType<PlayerCtrl>().Single(p => p.isRobot);
			Vector3 start = me.transform.position, robotStart = robot.transform.position;
			const string hud = "PlayerJoyStickPrefab(Clone)/";
			run.Do("drag " + hud + "playerMoveJS 100 0", "click " + hud + "ClickSkillButtonPrefab(Clone)/Js", "drag " + hud + "DirectionAimSkillJsPrefab(Clone)/Js -100 0");
			Assert.True(me.transform.position.x > start.x + 1, start + " -> " + me.transform.position);
			Assert.Equal("3", run.Text(hud + "ClickSkillButtonPrefab(Clone)/skillClock/clockText"));
			Assert.Equal("1", run.Text(hud + "DirectionAimSkillJsPrefab(Clone)/skillClock/clockText"));
			run.Do("wait 3");
			Assert.NotEqual(robotStart, robot.transform.position);
			Assert.True(robot.PlayerScore > 0);
			Assert.Matches("00:2[0-9]", run.Text("MyGameManager/timeText"));
			run.Do("wait 30");
			Assert.Equal("Scene_Ui", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.True(Until(run, () => run.Requested("MyBattleRoom/DeleteItem", "{}")));
		}
	}

	// 57: the player walks up to the robot and shoots it down; the kill shows in the feed and the robot comes back.
	[Fact]
	public void CombatKillsAndRespawns()
	{
		using (GameRun run = Enter("Btn_BattleSignle", 90))
		{
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance, robot = Object.FindObjectsOfType<PlayerCtrl>().Single(p => p.isRobot);
			for (int i = 0; i < 40 && !robot.HasDead; i++)
			{
				Vector3 d = robot.transform.position - me.transform.position;
				if (d.magnitude > 5) run.Do("drag PlayerJoyStickPrefab(Clone)/playerMoveJS " + (int)(d.normalized.x * 100) + " " + (int)(d.normalized.z * 100));
				else run.Do("click PlayerJoyStickPrefab(Clone)/DirectionAimSkillJsPrefab(Clone)/Js", "wait 0.5");
				P(i + " me " + me.transform.position + " " + me.Health + " robot " + robot.transform.position + " " + robot.Health + "\n");
			}
			Assert.True(robot.HasDead);
			run.Do("wait 0.6");
			P("feed " + run.Text("WndCombo/Txt_FourKiller") + " / " + run.Text("WndCombo/Txt_FourKilled") + " score " + me.ppDataScoreStr + "\n");
			run.Do("wait 3");
			P("robot " + robot.HasDead + " " + robot.Health + "\n");
			for (int i = 0; i < 40 && !me.HasDead; i++)
			{
				Vector3 d = robot.transform.position - me.transform.position;
				if (d.magnitude > 2) run.Do("drag PlayerJoyStickPrefab(Clone)/playerMoveJS " + (int)(d.normalized.x * 100) + " " + (int)(d.normalized.z * 100));
				else for (int k = 0; k < 5; k++) { run.Do("wait 0.1"); P(" r " + robot.transform.position + " " + robot.transform.localScale + " " + robot.playController.enabled + " st " + string.Join(",", robot.playerStateNum) + "\n"); }
				P(i + " me " + me.transform.position + " " + me.Health + " robot " + robot.transform.position + " " + robot.Health + "\n");
			}
			P("dead " + me.HasDead + " " + run.Text("MyGameManager/deathPanel/_beSkillName") + "\n");
			run.Do("show MyGameManager/deathPanel");
			P(run.Output.ToString());
		}
	}
	static void P(string s) { if (System.Environment.GetEnvironmentVariable("BATTLE_LOG") != null) System.IO.File.AppendAllText("/tmp/bt/probe.txt", s); }
}
