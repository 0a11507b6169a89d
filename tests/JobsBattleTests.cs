// The battle jobs (H. 53-65, and the tutorial battle 9) through the real classes: a room from the server's events, the battle scene, back to the menu.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class JobsBattleTests
{
	const string Room = "{\"GameRoomName\":\"room_1\",\"GameRoomMasterId\":1,\"GameStartTime\":\"{0}\",\"PlayersList\":{\"1\":{\"UserId\":1,\"UserName\":\"Tester\",\"IsRobot\":0,\"TeamId\":1,\"HeroId\":10002,\"HeroSkinId\":10002,\"Skill1Id\":2001,\"Skill2Id\":1002,\"Skill3Id\":2002}{1}}}";
	const string Robot = ",\"2\":{\"UserId\":2,\"UserName\":\"r\",\"IsRobot\":1,\"TeamId\":2}";

	// Logs in, picks the battle (button of the menu) and lets the server's room event start it: a battle of that many seconds.
	static GameRun Enter(string button, int seconds = 30, bool robot = true, bool android = false)
	{
		GameRun run = new GameRun("battle.json");
		HeadlessPlayer.Platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		run.Start();
		// The notice pops up over the menu (on the wall clock): wait for it and close it.
		run.Do("wait 1", "click LoginController/touristLoginButton");
		run.Until(() => WndNotice.Instance.isOpen);
		run.Do("click Canvas/Ui_Main/wndNoticeMono/objClose", "click Canvas/Ui_Main/wndMainMono/" + button);
		run.Server.Command("event MyGameRooms/AddItem " + Room.Replace("{0}", (1700000000 + seconds - 30).ToString()).Replace("{1}", robot ? Robot : ""));
		run.Until(() => Object.FindObjectsOfType<PlayerCtrl>().Count(p => p.InitDown) == (robot ? 2 : 1));
		return run;
	}

	// Frames until the condition holds (server replies come over loopback TCP, in real time).
	// 53 move, 54 skills, 56 beans, 63 voice (Android), 64 clock and ranks, 65 quest count: the player opens the team
	// mic, steers to the nearest bean and eats it, casts a walk-and-aim skill, a click skill and an aimed one; the clock
	// runs out, the damage-skill quest reports its count and the battle ends in the menu, where the result sends the skills cast.
	[Fact]
	public void TimedBattleRunsAndReturnsToTheMenu()
	{
		try
		{
			using (GameRun run = Enter("Btn_BattleSignle", 30, false, true))
			{
				Assert.Equal("PunBasics_Room_7", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				run.Do("click TeamVoice/micGO");
				Assert.Null(GameObject.Find("TeamVoice/micPhoneMask"));
				Assert.True(MgrMusic.Instance.isTeamTalk);
				PlayerCtrl me = PlayerCtrl.LocalPlayerInstance;
				Vector3 start = me.transform.position;
				Assert.True(run.Until(() => Object.FindObjectsOfType<BeanSystem>().Length == 60));
				run.Until(() => me.PlayerScore > 0 || Steer(run, me, Object.FindObjectsOfType<BeanSystem>().OrderBy(b => (b.transform.position - me.transform.position).sqrMagnitude).First().transform.position, 0) && false);
				Assert.NotEqual(start, me.transform.position);
				Assert.Matches("fill=0\\.[0-9]", Show(run, "HpUIRoot/Hp_1/Exp"));
				const string hud = "PlayerJoyStickPrefab(Clone)/";
				run.Do("click " + hud + "WalkingAimSkillJsPrefab(Clone)/Js", "wait 1");
				Assert.Equal("3", run.Text(hud + "WalkingAimSkillJsPrefab(Clone)/skillClock/clockText"));
				// Its stick takes no tap while it cools down: the result below counts three casts, not four.
				run.Do("click " + hud + "WalkingAimSkillJsPrefab(Clone)/Js", "click " + hud + "ClickSkillButtonPrefab(Clone)/Js", "drag " + hud + "DirectionAimSkillJsPrefab(Clone)/Js -100 0");
				Assert.Equal("3", run.Text(hud + "ClickSkillButtonPrefab(Clone)/skillClock/clockText"));
				Assert.Equal("1", run.Text(hud + "DirectionAimSkillJsPrefab(Clone)/skillClock/clockText"));
				Assert.Matches("00:[0-2][0-9]", run.Text("MyGameManager/timeText"));
				Assert.Equal("Tester", run.Text("MyGameManager/PanelRank/rankItem_1/playerNameTxt"));
				Assert.Equal(me.PlayerScore.ToString(), run.Text("MyGameManager/rankItemSelf/playerExpTxt"));
				Assert.True(run.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_Ui"));
				Assert.True(run.Until(() => run.Requested("MyBattleRoom/DeleteItem", "{}")));
				Assert.True(run.Until(() => run.Requested("MyTasks/DeleteItem", "{\"TaskId\":4,\"Count\":1}")));
				Assert.True(run.Until(() => GameRun.Shown("Canvas/Ui_Main/wndBattleEndMono")));
				run.Do("click Canvas/Ui_Main/wndBattleEndMono/Btn_Close");
				Assert.True(run.Until(() => run.Requested("MyBattleResult/AddItem", "\"Task6Value\":3")));
			}
		}
		finally { HeadlessPlayer.Platform = RuntimePlatform.LinuxPlayer; }
	}

	static string Show(GameRun run, string path)
	{
		int n = run.Output.GetStringBuilder().Length;
		run.Do("show " + path);
		return run.Output.ToString().Substring(n);
	}

	// 57, 61: the robot hunts and shoots the player down (death screen, kill feed, reborn), then the player shoots the
	// robot down (kill/death counts) and the robot comes back.
	[Fact]
	public void CombatKillsAndRespawns()
	{
		using (GameRun run = Enter("Btn_BattleSignle", 90))
		{
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance, robot = Object.FindObjectsOfType<PlayerCtrl>().Single(p => p.isRobot);
			Assert.Equal("WndCombo", Show(run, "WndCombo").Trim());
			run.Until(() => me.HasDead || Steer(run, me, robot.transform.position, 2) && false);
			const string death = "MyGameManager/deathPanel/";
			Assert.Equal(robot.ppData.NickName, run.Text(death + "_beSkillName"));
			Assert.Equal("3", run.Text(death + "_txtRebornTime"));
			run.Do("wait 0.6");
			Assert.Equal(robot.ppData.NickName, run.Text("WndCombo/Obj_FourPanel/Txt_FourKiller"));
			Assert.Equal("Tester", run.Text("WndCombo/Obj_FourPanel/Txt_FourKilled"));
			run.Do("wait 2.5", "click " + death + "btnReborn");
			Assert.True(!me.HasDead && me.Health == me.maxHealth);
			// The robot fights back: shot down again, the player comes back and goes on until the robot falls.
			run.Until(() =>
			{
				if (me.HasDead) run.Do("wait 3.1", "click " + death + "btnReborn");
				else if (Steer(run, me, robot.transform.position, 7)) run.Do("click PlayerJoyStickPrefab(Clone)/DirectionAimSkillJsPrefab(Clone)/Js", "wait 0.5");
				return run.Text("MyGameManager/skillNum") == "1";
			}, 60);
			Assert.NotEqual("0", run.Text("MyGameManager/beSkillNum"));
			run.Do("wait 3");
			Assert.True(!robot.HasDead && robot.Health == robot.maxHealth);
			Assert.Equal("WndCombo", Show(run, "WndCombo").Trim());
		}
	}

	// 58 flags, 55 passive picks: the player holds a flag until the team owns it; the flag score levels the player
	// up and three passives are offered; the one picked shows in the passive bar.
	[Fact]
	public void FlagScoreLevelsUpAndAPassiveIsPicked()
	{
		using (GameRun run = Enter("Btn_BattleSignle", 60, false))
		{
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance;
			CaptureFlagSystem flag = Object.FindObjectsOfType<CaptureFlagSystem>().OrderBy(f => (f.transform.position - me.transform.position).sqrMagnitude).First();
			run.Until(() => Steer(run, me, flag.transform.position, 1));
			run.Until(() => run.Text("MyGameManager/towerCount_1") == "1");
			run.Until(() => me.PlayerLevel == 2);
			const string offers = "PlayerJoyStickPrefab(Clone)/_randomPassiveObj/";
			string name = run.Text(offers + "randomPassive_1/skillName");
			Assert.NotEmpty(name);
			run.Do("click " + offers + "randomPassive_1");
			Assert.Null(GameObject.Find(offers + "randomPassive_1"));
			Assert.NotNull(GameObject.Find("PlayerJoyStickPrefab(Clone)/UI_randomPassiveObj/myPassive_0/skillImage"));
			Assert.Equal(name, run.Text("PlayerJoyStickPrefab(Clone)/Obj_MyPassiveSkillInfo/passiveInfo_0/Txt_Des"));
		}
	}

	// 59 map, 62 emotes and quick chat: the player hides in the grass, steps on the teleporter and is carried across,
	// sends an emote and a quick-chat line.
	[Fact]
	public void GrassTeleporterEmoteAndQuickChat()
	{
		using (GameRun run = Enter("Btn_BattleSignle", 60, false))
		{
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance;
			run.Until(() => Steer(run, me, Object.FindObjectOfType<GrassSystem>().transform.position, 1));
			Assert.Equal(1, me.AreaNumber);
			Assert.Same(me.InvisibleMaterial, me.smRender.material);
			Transform tele = Object.FindObjectOfType<ChronosphereSystem>().transform;
			run.Until(() => me.transform.position.x < -5 || Steer(run, me, tele.position, 0) && false);
			Assert.Equal(0, me.AreaNumber);
			Assert.Same(me.normalMaterial, me.smRender.material);
			Assert.InRange(me.transform.position.x, -15, -5);
			const string hud = "PlayerJoyStickPrefab(Clone)/";
			run.Do("click " + hud + "Btn_OpenFace", "click " + hud + "Panel_Face/Panel_Face_Sub/face_1");
			Assert.Null(GameObject.Find(hud + "Panel_Face"));
			Assert.NotNull(GameObject.Find(hud + "FaceCD_Root"));
			Assert.StartsWith("2.", run.Text(hud + "FaceCD_Text"));
			run.Do("click " + hud + "Btn_OpenChat", "click " + hud + "Panel_Chat/Panel_Chat_Sub/chat_1");
			const string line = hud + "Panel_ChatShow/Obj_ChatShowItem(Clone)/";
			Assert.Equal("Tester", run.Text(line + "nameText"));
			Assert.Equal("Retreat!", run.Text(line + "chatContentText"));
			Assert.Contains("alpha=1", Show(run, line + "canvasGroup"));
		}
	}

	// 60 lava: after the start countdown the areas begin to collapse; the player walks off into the lava to the arena's edge, dies there,
	// is ranked by the order of death and the battle ends back in the menu.
	[Fact]
	public void LavaLastStanding()
	{
		using (GameRun run = Enter("Btn_battleRobot", 30, false))
		{
			Assert.Equal("PunBasics_Room_10001", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance;
			run.Until(() => GameModeManager.Instance.GameMode.ModeState1 == GameModeBase.ModeState.Start);
			run.Do("wait 1.2");
			Assert.StartsWith("塌陷:", run.Text("MyGameManager/WarlockTimeText"));
			// It heads east past the arena's edge (x 50): the lava covers the whole bed and the wall holds it in.
			float far = 0;
			run.Until(() => { far = Mathf.Max(far, me.transform.position.x); return me.HasDead || Steer(run, me, new Vector3(80, 0, 0), 0) && false; }, 60);
			Assert.True(me.HasDead);
			Assert.InRange(far, 45, 50);
			Assert.Equal("8", run.Text("MyGameManager/AliveCount"));
			Assert.True(run.Until(() => GameObject.Find("MyGameManager/Rank_9") != null));
			Assert.True(run.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_Ui"));
			Assert.True(run.Until(() => run.Requested("MyBattleRoom/DeleteItem", "{}")));
		}
	}

	// 60 lava, a late load: the connection drops after three areas have collapsed and the server sends the player back
	// into the room; the map loaded then drops the areas of the room's plan before its area index (the last of them
	// through its fall) and shows the fire on them.
	[Fact]
	public void LavaMapLoadedAfterDropsShowsThem()
	{
		using (GameRun run = Enter("Btn_battleRobot", 30, false))
		{
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance;
			run.Until(() => GameModeManager.Instance.GameMode.ModeState1 == GameModeBase.ModeState.Start);
			run.Until(() => Steer(run, me, new Vector3(4, 0, 8), 2)); // area 11, the last of every plan
			Assert.True(run.Until(() => RoomDataExtensions.GetCurAreaIndex(PhotonNetwork.room) == 2, 60));
			run.Server.Command("event MyTeam/CancelTeamWait {}");
			Assert.True(run.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_Ui"));
			run.Server.Command("event MyGameRooms/UpdateItem {\"GameRoomName\":\"room_1\",\"GameStartTime\":\"1700000000\",\"GameRoomMasterId\":2}");
			Assert.True(run.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PunBasics_Room_10001" && PlayerCtrl.LocalPlayerInstance != null));
			run.Do("wait 1");
			int[] plan = GameMode_WarlockBattle.planList[RoomDataExtensions.GetRoomLavaPlan(PhotonNetwork.room)].Split(',').Select(int.Parse).ToArray();
			List<WarLockScene.DropArea> areas = GameModeManager.Instance.GetComponent<WarLockScene>().DropAreaList;
			Assert.Equal(new[] { plan[1] }, areas.Where(a => a.HasDrop).Select(a => a.AreaId));
			Assert.Equal(new[] { plan[0], plan[1] }.OrderBy(id => id), areas.Where(a => a.Fx.activeSelf).Select(a => a.AreaId).OrderBy(id => id));
		}
	}

	// 9 tutorial: a new player is sent straight into the tutorial battle (last stage: two trial robots); the player,
	// invincible, shoots both down, the tutorial ends and the reward window lists what the player owns.
	[Fact]
	public void TutorialBattle()
	{
		using (GameRun run = new GameRun("battle.json", "battle-guide.json"))
		{
			HeadlessPlayer.Platform = RuntimePlatform.LinuxPlayer;
			run.Start();
			McDebugCheat.IsOpenGuideAndCG = true; // the GM panel's tutorial switch, on in a fresh install (static: another test may have turned it off)
			run.Do("wait 1", "click LoginController/touristLoginButton");
			Assert.True(run.Until(() => Object.FindObjectsOfType<PlayerCtrl>().Count(p => p.isRobot && p.InitDown) == 2));
			Assert.Equal("PunBasics-Room for Guid", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			PlayerCtrl me = PlayerCtrl.LocalPlayerInstance;
			List<PlayerCtrl> robots = Object.FindObjectsOfType<PlayerCtrl>().Where(p => p.isRobot).ToList();
			Assert.All(robots, r => Assert.Equal("新手试炼NPC", r.ppData.NickName));
			foreach (PlayerCtrl robot in robots)
				run.Until(() =>
				{
					if (Steer(run, me, robot.transform.position, 7)) run.Do("click PlayerJoyStickPrefab(Clone)/DirectionAimSkillJsPrefab(Clone)/Js", "wait 0.5");
					return robot.HasDead;
				});
			Assert.Equal(me.maxHealth, me.Health);
			Assert.True(run.Until(() => run.Requested("MyGuid/UpdateItem", "{}")));
			Assert.True(run.Until(() => GameObject.Find("MyGameManager/Obj_GuideEnd") != null));
			Assert.True(run.Until(() => WndReward.Instance.isOpen));
			Assert.Equal("Scene_Ui", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Equal(new[] { "Hero 10001", "Hero 10002" }, GameObject.Find("Canvas/Ui_Main/wndRewardMono/Grid_Parents").GetComponentsInChildren<UnityEngine.UI.Text>().Where(t => t.name == "txtHeroname").Select(t => t.text));
		}
	}

	// 9 tutorial, first stage: at level 1 there are no robots; once the player moves, the tutorial asks for its next
	// level (this server's answer ends it).
	[Fact]
	public void TutorialMoveStage()
	{
		using (GameRun run = new GameRun("battle.json", "battle-guide.json", "battle-guide-move.json"))
		{
			run.Start();
			McDebugCheat.IsOpenGuideAndCG = true;
			run.Do("wait 1", "click LoginController/touristLoginButton");
			Assert.True(run.Until(() => PlayerCtrl.LocalPlayerInstance != null && PlayerCtrl.LocalPlayerInstance.InitDown));
			run.Do("wait 2");
			Assert.False(run.Requested("MyGuid/UpdateItem", ""));
			Assert.DoesNotContain(Object.FindObjectsOfType<PlayerCtrl>(), p => p.isRobot);
			run.Do("drag PlayerJoyStickPrefab(Clone)/playerMoveJS 100 0");
			Assert.True(run.Until(() => run.Requested("MyGuid/UpdateItem", "{}")));
			Assert.True(run.Until(() => WndReward.Instance.isOpen));
		}
	}

	// Drags the stick toward the point until within reach; true once there.
	static bool Steer(GameRun run, PlayerCtrl me, Vector3 to, float reach)
	{
		Vector3 d = to - me.transform.position;
		d.y = 0;
		if (d.magnitude <= reach) return true;
		run.Do("drag PlayerJoyStickPrefab(Clone)/playerMoveJS " + (int)(d.normalized.x * 100) + " " + (int)(d.normalized.z * 100));
		return false;
	}
}
