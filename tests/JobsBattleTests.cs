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
		run.Server.Command("event MyGameRooms/AddItem " + Room.Replace("{0}", (1700000000 + seconds - 30).ToString()));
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

	// 53 move, 54 skills, 56 beans, 61 robots, 64 clock: the player steers to the nearest bean and eats it, casts a
	// click skill and an aimed one, the robot comes after the player, the clock runs out and the battle ends in the menu.
	[Fact]
	public void TimedBattleRunsAndReturnsToTheMenu()
	{
		using (GameRun run = Enter("Btn_BattleSignle"))
		{
			Assert.Equal("PunBasics_Room_7", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance, robot = Object.FindObjectsOfType<PlayerCtrl>().Single(p => p.isRobot);
			Vector3 start = me.transform.position, robotStart = robot.transform.position;
			Assert.True(Until(run, () => Object.FindObjectsOfType<BeanSystem>().Length == 60));
			System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew(); run.Do("wait 1"); P("1s took " + sw.ElapsedMilliseconds + " behaviours " + Object.FindObjectsOfType<MonoBehaviour>().Length + " objs " + Object.FindObjectsOfType<Transform>().Length + "\n");
			Until(run, () => me.PlayerScore > 0 || Steer(run, me, Object.FindObjectsOfType<BeanSystem>().OrderBy(b => (b.transform.position - me.transform.position).sqrMagnitude).First().transform.position, 0) && false);
			Assert.NotEqual(start, me.transform.position);
			Assert.Matches("fill=0\\.[0-9]", Show(run, "HpUIRoot/Hp_1/Exp"));
			const string hud = "PlayerJoyStickPrefab(Clone)/";
			run.Do("click " + hud + "ClickSkillButtonPrefab(Clone)/Js", "drag " + hud + "DirectionAimSkillJsPrefab(Clone)/Js -100 0");
			Assert.Equal("3", run.Text(hud + "ClickSkillButtonPrefab(Clone)/skillClock/clockText"));
			Assert.Equal("1", run.Text(hud + "DirectionAimSkillJsPrefab(Clone)/skillClock/clockText"));
			Assert.NotEqual(robotStart, robot.transform.position);
			Assert.Matches("00:[12][0-9]", run.Text("MyGameManager/timeText"));
			Assert.True(Until(run, () => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_Ui"));
			Assert.True(Until(run, () => run.Requested("MyBattleRoom/DeleteItem", "{}")));
		}
	}

	static string Show(GameRun run, string path)
	{
		int n = run.Output.GetStringBuilder().Length;
		run.Do("show " + path);
		return run.Output.ToString().Substring(n);
	}

	// 57: the robot shoots the player down (death screen, reborn), then the player shoots the robot down (kill feed),
	// and the robot comes back.
	[Fact]
	public void CombatKillsAndRespawns()
	{
		using (GameRun run = Enter("Btn_BattleSignle", 90))
		{
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance, robot = Object.FindObjectsOfType<PlayerCtrl>().Single(p => p.isRobot);
			Until(run, () => { Steer(run, me, robot.transform.position, 2); return me.HasDead; });
			const string death = "MyGameManager/deathPanel/";
			Assert.Equal(robot.ppData.NickName, run.Text(death + "_beSkillName"));
			Assert.Equal("3", run.Text(death + "_txtRebornTime"));
			run.Do("wait 3.1", "click " + death + "btnReborn");
			Assert.True(!me.HasDead && me.Health == me.maxHealth);
			Until(run, () =>
			{
				if (Steer(run, me, robot.transform.position, 7)) run.Do("click PlayerJoyStickPrefab(Clone)/DirectionAimSkillJsPrefab(Clone)/Js", "wait 0.5");
				return robot.HasDead;
			});
			run.Do("wait 0.6");
			Assert.Equal("Tester", run.Text("WndCombo/Txt_FourKiller"));
			Assert.Equal(robot.ppData.NickName, run.Text("WndCombo/Txt_FourKilled"));
			Assert.Equal("1@1@0", me.ppDataScoreStr);
			run.Do("wait 3");
			Assert.True(!robot.HasDead && robot.Health == robot.maxHealth);
		}
	}

	// Drags the stick toward the point until within reach; true once there.
	static bool Steer(GameRun run, PlayerCtrl me, Vector3 to, float reach)
	{
		Vector3 d = to - me.transform.position;
		P("steer " + me.transform.position + " -> " + to + " score " + me.PlayerScore + " " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " " + Time.time + "\n");
		d.y = 0;
		if (d.magnitude <= reach) return true;
		run.Do("drag PlayerJoyStickPrefab(Clone)/playerMoveJS " + (int)(d.normalized.x * 100) + " " + (int)(d.normalized.z * 100));
		return false;
	}

	static void P(string s) { if (System.Environment.GetEnvironmentVariable("BATTLE_LOG") != null) System.IO.File.AppendAllText("/tmp/bt/probe.txt", s); }
}
