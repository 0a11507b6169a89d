// Matchmaking and rooms (jobs 46-52) and results (jobs 66-68) through the real classes: the menu's battle buttons,
// the lobby windows, the server's team and room events, the Photon room, the battle scene and back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("game")]
public class JobsMatchTests
{
	const string W = "Canvas/Ui_Main/", Hint = W + "wndHintMono/Txt_HintContent";

	static GameRun Login(params string[] replies)
	{
		GameRun run = new GameRun(replies.Length == 0 ? new[] { "match.json" } : replies);
		HeadlessPlayer.LogWriter = line =>
		{
			int at = line.IndexOf("[Receive] ");
			if (at >= 0) received.Add(line.Substring(at + 10).Split(' ')[0]);
			System.Console.WriteLine(line);
		};
		run.Start();
		run.Do("wait 1", "click LoginController/touristLoginButton");
		ToMenu(run);
		return run;
	}

	// The menu after a login: the notice pops up on its own (wall-clock timer) over it; wait for it and close it.
	static void ToMenu(GameRun run)
	{
		run.Do("wait 3");
		run.Until(() => WndNotice.Instance.isOpen);
		run.Do("click " + W + "wndNoticeMono/objClose");
	}

	// Frames until the condition holds (replies come over loopback TCP, in real time).
	// The server got that request (it logs on its own thread).
	static bool Sent(GameRun run, string key, string body)
	{
		return run.Until(() => run.Requested(key, body));
	}

	static bool InScene(string name)
	{
		return SceneManager.GetActiveScene().name == name;
	}

	static readonly List<string> received = new List<string>();

	// A server event, and frames until the game has taken it.
	static void Push(GameRun run, string key, string json)
	{
		int before = received.Count(k => k == key);
		run.Server.Command("event " + key + " " + json);
		run.Until(() => received.Count(k => k == key) > before);
	}

	static string Member(int id, string name, int team, int place, int robot, bool ready)
	{
		return "{\"Id\":" + id + ",\"RoomId\":1,\"TeamId\":" + team + ",\"ItemId\":" + place + ",\"UserName\":\"u" + id + "\",\"RoleName\":\"" + name
			+ "\",\"RoleIcon\":\"head_10001\",\"PlayerRanking\":0,\"HeroId\":10001,\"HeroSkinId\":10001,\"SkillOneId\":1002,\"SkillTwoId\":2002,\"SkillThreeId\":2003,\"IsRobot\":"
			+ robot + ",\"IsReady\":" + (ready ? "true" : "false") + "}";
	}

	static string Team(int type, params string[] members)
	{
		return "{\"RoomId\":1,\"RoomType\":" + type + ",\"TeamList\":[" + string.Join(",", members) + "]}";
	}

	// The room event for the player who creates the Photon room: the player (team 1) and a robot (team 2).
	static string Room(string name, int start = 1700000000)
	{
		return "{\"GameRoomName\":\"" + name + "\",\"GameRoomMasterId\":1,\"GameStartTime\":\"" + start + "\",\"PlayersList\":{\"1\":{\"UserId\":1,\"UserName\":\"Tester\",\"IsRobot\":0,\"TeamId\":1,"
			+ "\"HeroId\":10001,\"HeroSkinId\":10001,\"Skill1Id\":1002,\"Skill2Id\":2002,\"Skill3Id\":2003},\"2\":{\"UserId\":2,\"UserName\":\"r\",\"IsRobot\":1,\"TeamId\":2}}}";
	}

	static bool Open(string wnd)
	{
		GameObject go = GameObject.Find(W + wnd);
		return go != null && go.activeInHierarchy;
	}

	// Jobs 46 and 51: ranked lobby, the all-ready rule, the queue, then the server's room events set up the Photon
	// room and load the battle scene.
	[Fact]
	public void RankedTeamQueuesAndTheServerRoomLoadsTheBattle()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndMainMono/Btn_BattleSignle", "wait 0.5");
			Assert.True(Sent(run, "MyTeam/AddItem", "{\"RoomType\":1}"));
			Push(run, "MyTeam/UpdateItem", Team(1, Member(1, "Tester", 1, 1, 0, true), Member(7, "Mate", 1, 2, 0, false)));
			Assert.Equal("Mate", run.Text(W + "wndTeamMono/Slot2/friendName"));
			run.Do("click " + W + "wndTeamMono/Tab_Lately");
			Assert.Equal("Teammate", run.Text(W + "wndTeamMono/friendGrid/friendPrefab(Clone)/friendName"));
			run.Do("click " + W + "wndTeamMono/fightBtn", "wait 0.3");
			Assert.Equal("Can not all ready", run.Text(Hint));
			Assert.True(Sent(run, "MyTeamExtend/GetList", "{}"));
			Assert.False(run.Requested("MyGameRooms/AddItem", ""));

			Push(run, "MyTeam/UpdateItem", Team(1, Member(1, "Tester", 1, 1, 0, true), Member(7, "Mate", 1, 2, 0, true)));
			run.Do("click " + W + "wndTeamMono/fightBtn");
			Assert.True(Sent(run, "MyGameRooms/AddItem", "{\"BattleType\":1}"));
			Assert.True(run.Until(() => Open("wndWaitMono")));
			Assert.Equal("music_1", GameObject.Find("SoundClip Shot").GetComponent<AudioSource>().clip.name);
			run.Do("wait 2.5");
			Assert.Equal("3", run.Text(W + "wndWaitMono/Txt_Time"));
			Assert.Contains(run.Text(W + "wndWaitMono/Txt_Value"), new[] { "Tip 2", "Tip 4" });

			Push(run, "MyGameRooms/AddItem", Room("R46"));
			Assert.True(run.Until(() => InScene("PunBasics_Room_7")));
			Assert.True(Sent(run, "MyGameRooms/UpdateItem", "{\"GameRoomName\":\"R46\"}"));
			Assert.True(Sent(run, "MyGameRooms/GetList", "{}"));
			Dictionary<int, int> teams = RoomDataExtensions.GetTeamID_Dic(PhotonNetwork.room);
			Assert.Equal(1, teams[1]);
			Assert.Equal(2, teams[2]);
			Assert.Equal("Map 1", RoomDataExtensions.GetRoomMapName(PhotonNetwork.room));
			Assert.Equal("5EEE3CFF", LaunchManager.instance.teamColor_Dic[1]);

			// Job 52: the connection drops (the game leaves the room) and the battle is rejoined in the same run, as the
			// rank battle it is: its mode has started, so the robots' AI runs.
			Push(run, "MyTeam/CancelTeamWait", "{}");
			Assert.True(run.Until(() => InScene("Scene_Ui")));
			run.Do("click " + W + "wndMainMono/Btn_BattleSignle", "click " + W + "wndReConnectMono/btnReconnect");
			Assert.True(run.Until(() => InScene("PunBasics_Room_7") && Object.FindObjectsOfType<PlayerCtrl>().Any(p => p.isRobot && p.InitDown)));
			Assert.Equal(GameModeBase.ModeState.Start, GameModeManager.Instance.GameMode.ModeState1);
			// After its first basic attack a robot goes back to collecting beans.
			PlayerCtrl robot = Object.FindObjectsOfType<PlayerCtrl>().First(p => p.isRobot && p.InitDown);
			Assert.True(run.Until(() => robot.SkillComponent.InSkillCD(robot.ppData.SkillIDList[3])));
			int score = robot.ppData.PlayerScore;
			Assert.True(run.Until(() => robot.ppData.PlayerScore > score));
		}
	}

	// Jobs 47 and 50: custom room with a robot, a change of place, the queue, and the cancel of the wait.
	[Fact]
	public void CustomRoomTakesRobotsAndPlacesAndTheWaitCanBeCancelled()
	{
		using (GameRun run = Login())
		{
			const string Room = W + "wndRoomMono/";
			run.Do("click " + W + "wndMainMono/Btn_BattleTeam");
			Assert.True(Sent(run, "MyTeam/AddItem", "{\"RoomType\":2}"));
			Push(run, "MyTeam/UpdateItem", Team(2, Member(1, "Tester", 1, 1, 0, true)));
			Assert.Equal("Tester", run.Text(Room + "Place11/playerItem/playerName"));
			Assert.True(Open("wndRoomMono/Place11/playerItem/Obj_RoomMaster") && Open("wndRoomMono/Place21/emptyIcon"));
			run.Do("click " + Room + "Tab_Lately");
			Assert.Equal("Teammate", run.Text(Room + "friendGrid/friendPrefab(Clone)/friendName"));
			run.Do("click " + Room + "friendGrid/friendPrefab(Clone)/inviteBtn");
			Assert.True(Sent(run, "MyTeamInvite/AddItem", "{\"InviteUserId\":\"9\",\"InviteType\":1,\"RoomType\":2}"));

			run.Do("click " + Room + "btnAddRobot_2");
			Assert.True(Sent(run, "MyRobotOp/AddItem", "{\"TeamId\":2,"));
			Push(run, "MyTeam/UpdateItem", Team(2, Member(1, "Tester", 1, 1, 0, true), Member(900, "", 2, 1, 1, true)));
			Assert.Equal("Robot name", run.Text(Room + "Place21/playerItem/playerName"));
			Assert.True(Open("wndRoomMono/Place21/playerItem/objTxtUnknow"));
			run.Do("click " + Room + "Place21/playerItem");
			Assert.True(Sent(run, "MyRobotOp/DeleteItem", "{\"Id\":900}"));
			run.Do("click " + Room + "Place32");
			Assert.True(Sent(run, "MyTeam/UpdateItem", "{\"TeamId\":3,\"ItemId\":2}"));
			Assert.True(run.Until(() => run.Text(Room + "Place32/playerItem/playerName") == "Tester"));
			Assert.True(Open("wndRoomMono/Place11/emptyIcon") && Open("wndRoomMono/Place32/playerItem") && !Open("wndRoomMono/Place11/playerItem/playerName"));

			run.Do("click " + Room + "fightBtn");
			Assert.True(Sent(run, "MyGameRooms/AddItem", "{\"BattleType\":2}"));
			Assert.True(run.Until(() => Open("wndWaitMono/btn_Cancel")));
			run.Do("click " + W + "wndWaitMono/btn_Cancel");
			Assert.True(Sent(run, "MyGameRooms/DeleteItem", "{}"));
			Assert.True(run.Until(() => !Open("wndWaitMono") && !Open("wndRoomMono") && Open("wndMainMono")));

			// The room's chat keeps ten rows, the newest message last.
			run.Do("click " + W + "wndMainMono/Btn_BattleTeam");
			Push(run, "MyTeam/UpdateItem", Team(2, Member(1, "Tester", 1, 1, 0, true)));
			for (int i = 1; i <= 11; i++)
				Push(run, "MyChats/AddItem", "{\"Id\":7,\"SendType\":2,\"UserId\":7,\"RoleName\":\"Mate\",\"SendMsg\":\"m" + i + "\",\"PlayerRanking\":0,\"UserSex\":2,\"RoleIcon\":\"head_10001\",\"RoomId\":1,\"RoomType\":2}");
			Assert.Equal(Enumerable.Range(2, 10).Select(i => "m" + i), GameObject.Find(Room + "chatGrid").GetComponentsInChildren<WndChatItemMono>().Select(c => c.Tex_Content.text));
		}
	}

	// Job 48: the robot (lava) match: the hero panel of the loadout, then a room of the lava type on the lava map.
	[Fact]
	public void RobotMatchShowsTheLoadoutAndStartsTheLavaBattle()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndMainMono/Btn_battleRobot");
			Assert.True(Sent(run, "MyTeam/AddItem", "{\"RoomType\":9}"));
			Push(run, "MyTeam/UpdateItem", Team(9, Member(1, "Tester", 1, 1, 0, true)));
			Assert.Equal("Hero 10001", run.Text(W + "wndRobotMatchMono/Txt_Name"));
			Assert.True(Open("wndRobotMatchMono/objHeroList/Grid_HeroList/Obj_HeroPrefabs(Clone)") && !Open("wndRobotMatchMono/objPanelProperty"));
			Assert.False(Open("wndRobotMatchMono/objHeroSkinList/Grid_HeroSkinList/Obj_HeroSkinPrefabs(Clone)"));
			run.Do("click " + W + "wndRobotMatchMono/btnHeroSkinObj");
			Assert.True(Open("wndRobotMatchMono/objPanelProperty") && Open("wndRobotMatchMono/btnHeroSkinObj/Select") && !Open("wndRobotMatchMono/objHeroList"));
			Assert.Equal("Hero 20001", run.Text(W + "wndRobotMatchMono/objHeroSkinList/Grid_HeroSkinList/Obj_HeroSkinPrefabs(Clone)#2/heroName"));
			run.Do("click " + W + "wndRobotMatchMono/objHeroSkinList/Grid_HeroSkinList/Obj_HeroSkinPrefabs(Clone)#2");
			Assert.True(Sent(run, "MyHeros/UpdateItem", "{\"HeroId\":20001}"));

			run.Do("click " + W + "wndRobotMatchMono/btnFight");
			Assert.True(Sent(run, "MyGameRooms/AddItem", "{\"BattleType\":9}"));
			Push(run, "MyGameRooms/AddItem", Room("R48"));
			Assert.True(run.Until(() => InScene("PunBasics_Room_10001")));
			Assert.Equal(1, new PlayerPrivateData(JsonUtility.ToObjectFromJS(RoomDataExtensions.GetJson(PhotonNetwork.room, 2))).TeamID);
			Assert.NotNull(RoomDataExtensions.GetModeDeadCount(PhotonNetwork.room));
			// After the robot's first attack the player and the robot are knocked off the areas into the lava: the robot
			// heads back to an area (its way to land) rather than after the player.
			PlayerCtrl robot = null;
			Assert.True(run.Until(() => (robot = Object.FindObjectsOfType<PlayerCtrl>().FirstOrDefault(p => p.isRobot && p.InitDown)) != null
				&& (robot.SkillComponent.InSkillCD(robot.ppData.SkillIDList[3]) || robot.SkillComponent.InSkillCD(2001))));
			PlayerCtrl.LocalPlayerInstance.transform.position = new Vector3(0, 0, 40);
			robot.transform.position = new Vector3(0, 0, 16);
			Assert.True(run.Until(() => robot.InUnsafeArea));
			Assert.True(run.Until(() => !robot.InUnsafeArea && !robot.HasDead));
		}
	}

	// Job 49: an invite comes in and is accepted (the server puts the player in the inviter's team); the player
	// invites a friend from the lobby and hears the refusal.
	[Fact]
	public void InvitesAreAcceptedAndSent()
	{
		using (GameRun run = Login())
		{
			const string Invite = W + "wndInviteMono/";
			Push(run, "MyTeamInvite/AddItem", "{\"Id\":5,\"RoleName\":\"Inviter\",\"RoleIcon\":\"head_10001\",\"PlayerRanking\":1,\"InviteType\":1,\"RoomId\":5,\"RoomType\":1}");
			Assert.Equal("Inviter", run.Text(Invite + "reqUserName"));
			Assert.Equal("Rank 1", run.Text(Invite + "reqUserLevel"));
			Assert.Equal("打排位", run.Text(Invite + "reqRoomType"));
			run.Do("click " + Invite + "acceptBtn");
			Assert.True(Sent(run, "MyTeamInvite/UpdateItem", "{\"Result\":1,\"InviteUserId\":5,\"RoomId\":5,\"RoomType\":1}"));
			Assert.True(run.Until(() => run.Text(W + "wndTeamMono/Slot1/friendName") == "Inviter"));
			Assert.False(Open("wndInviteMono"));
			Assert.True(Open("wndTeamMono/btnReady") && !Open("wndTeamMono/fightBtn"));
			Push(run, "MyTeamInvite/AddItem", "{\"Id\":6,\"RoleName\":\"Other\",\"RoleIcon\":\"\",\"PlayerRanking\":0,\"InviteType\":1,\"RoomId\":6,\"RoomType\":1}");
			Assert.False(Open("wndInviteMono"));

			const string Friend = W + "wndTeamMono/friendGrid/friendPrefab(Clone)/";
			Assert.True(run.Until(() => Open("wndTeamMono/friendGrid/friendPrefab(Clone)/inviteBtn")));
			Assert.Equal("在线", run.Text(Friend + "friendStatus"));
			run.Do("click " + Friend + "inviteBtn");
			Assert.True(Sent(run, "MyTeamInvite/AddItem", "{\"InviteUserId\":\"8\",\"InviteType\":1,\"RoomType\":1}"));
			Assert.Equal("Had invite", run.Text(Hint));
			Push(run, "MyTeamInvite/UpdateItem", "{\"Result\":0}");
			Assert.Equal("Refuse invite", run.Text(Hint));
			// Refreshing the friend list during the invite's countdown keeps the button hidden and the countdown shown.
			run.Do("click " + W + "wndTeamMono/Tab_Friend");
			Assert.False(Open("wndTeamMono/friendGrid/friendPrefab(Clone)/inviteBtn"));
			Assert.True(Open("wndTeamMono/friendGrid/friendPrefab(Clone)/Obj_Invited"));
		}
	}

	// Job 52: the last battle is still running: rejoining a room that is gone opens a new lobby; after a restart in
	// the middle of the next battle, rejoining takes the player straight back into its room and map, with its robot.
	[Fact]
	public void RunningBattleIsRejoinedAfterARestart()
	{
		using (GameRun run = Login("match.json", "match-rejoin.json"))
		{
			run.Do("click " + W + "wndMainMono/Btn_BattleSignle");
			Assert.True(Open("wndReConnectMono"));
			run.Do("click " + W + "wndReConnectMono/btnReconnect");
			Assert.True(Sent(run, "MyTeam/AddItem", "{\"RoomType\":1}"));
			Assert.Equal("The game is over", run.Text(Hint));
			Push(run, "MyTeam/UpdateItem", Team(1, Member(1, "Tester", 1, 1, 0, true)));
			run.Do("click " + W + "wndTeamMono/fightBtn");
			Push(run, "MyGameRooms/AddItem", Room("R52"));
			Assert.True(run.Until(() => InScene("PunBasics_Room_7")));

			lock (run.ServerLog) run.ServerLog.Clear();
			PhotonNetwork.KeepRoomsOnReset = true;
			run.Start();
			PhotonNetwork.KeepRoomsOnReset = false;
			ToMenu(run);
			run.Do("click " + W + "wndMainMono/Btn_BattleSignle", "click " + W + "wndReConnectMono/btnReconnect");
			Assert.True(run.Until(() => InScene("PunBasics_Room_7")));
			Assert.Equal("R52", PhotonNetwork.room.Name);
			Assert.False(run.Requested("MyTeam/AddItem", "") || run.Requested("MyGameRooms/AddItem", ""));
			PlayerCtrl robot = null;
			Assert.True(run.Until(() => (robot = Object.FindObjectsOfType<PlayerCtrl>().FirstOrDefault(p => p.isRobot && p.InitDown)) != null));
			Vector3 at = robot.transform.position;
			run.Do("wait 2");
			Assert.NotEqual(at, robot.transform.position);
			Assert.Single(Object.FindObjectsOfType<PlayerCtrl>(), p => !p.isRobot);
		}
	}

	// Jobs 66 and 67: a ranked battle (started 25 s before, so 5 s are left) ends; back in the menu the tier window
	// sends the rank change and shows the server's new tier, then the result table sends the result and shows the reward.
	[Fact]
	public void RankedBattleEndShowsTierChangeThenResultTable()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndMainMono/Btn_BattleSignle");
			Push(run, "MyTeam/UpdateItem", Team(1, Member(1, "Tester", 1, 1, 0, true)));
			run.Do("click " + W + "wndTeamMono/fightBtn");
			Push(run, "MyGameRooms/AddItem", Room("R66", BaseMgrSingleton<MgrLogin>.Instance.serverTime - 25));
			Assert.True(run.Until(() => InScene("PunBasics_Room_7")));
			Assert.True(run.Until(() => InScene("Scene_Ui") && Open("wndBattleEndMono")));
			Assert.True(Sent(run, "MyBattleRoom/DeleteItem", "{}"));
			Assert.True(Sent(run, "MyBattleResult/UpdateItem", "\"CombatHero\":10001"));
			Assert.True(run.Until(() => run.Text(W + "wndBattleEndMono/Txt_Rank") == "Rank 1"));
			Assert.Equal("3", run.Text(W + "wndBattleEndMono/Txt_CurProtectPoint"));

			run.Do("click " + W + "wndBattleEndMono/Btn_Close");
			Assert.True(Open("wndBattleResultMono/selfItem"));
			Assert.True(Sent(run, "MyBattleResult/AddItem", "{\"FightSeason\":1,\"FightType\":1,"));
			Assert.True(run.Until(() => run.Text(W + "wndBattleResultMono/Txt_RewardCount") == "100"));
			Assert.Equal("20", run.Text(W + "wndBattleResultMono/Txt_BaseExp"));
			Assert.False(Open("wndBattleResultMono/objBuffReward"));
			Assert.True(run.Until(() => run.Text(W + "wndCommonMono/Txt_Gold") == "1300"));
		}
	}

	// Job 68: the lava battle is over (its game mode's end, as when the player falls); back in the menu the warlock
	// result shows the player's place and sends the record; the server's reward fills the exp and gold.
	[Fact]
	public void WarlockBattleEndShowsItsResult()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndMainMono/Btn_battleRobot");
			Push(run, "MyTeam/UpdateItem", Team(9, Member(1, "Tester", 1, 1, 0, true)));
			run.Do("click " + W + "wndRobotMatchMono/btnFight");
			Push(run, "MyGameRooms/AddItem", Room("R68"));
			Assert.True(run.Until(() => InScene("PunBasics_Room_10001") && GameModeManager.Instance != null && GameModeManager.Instance.GameMode != null));
			run.Do("wait 1");
			GameModeManager.Instance.GameMode.GameOver();
			Assert.True(run.Until(() => InScene("Scene_Ui") && Open("wndBattleResult2Mono/Root")));
			Assert.Equal("Tester", run.Text(W + "wndBattleResult2Mono/Txt_Name"));
			Assert.True(Sent(run, "MyBattleResult/AddWarlockRecord", "{\"FightSeason\":1,\"FightType\":9,"));
			Assert.True(run.Until(() => run.Text(W + "wndBattleResult2Mono/GoldCount") == "150"));
			Assert.Equal("4", run.Text(W + "wndBattleResult2Mono/Txt_Lvl"));
			Assert.Equal("1", run.Text(W + "wndBattleResult2Mono/RankCount"));
		}
	}
}
