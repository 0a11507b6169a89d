// Social jobs 31-35 through the real classes: world chat and horn, private chat, team chat and invites, relations,
// finding players (search, shake).
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class JobsSocialTests
{
	const string W = "Canvas/Ui_Main/", C = W + "wndChatMono/", R = W + "wndRelationMono/", P = W + "wndPlayerMono/Obj_Main/";

	// Logged in on the menu, the notice (it opens on a wall-clock timer) closed.
	static GameRun Login()
	{
		GameRun run = new GameRun("social.json");
		run.Start();
		run.Do("wait 1", "click LoginController/touristLoginButton", "wait 2");
		Until(run, () => WndNotice.Instance.isOpen);
		run.Do("click " + W + "wndNoticeMono/objClose");
		return run;
	}

	// Frames run until done (replies come over loopback TCP in real time) or 6 s pass.
	static void Until(GameRun run, Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++) { Thread.Sleep(5); run.Do("wait 0.02"); }
	}

	static void Push(GameRun run, string key, string json)
	{
		run.Server.Command("event " + key + " " + json);
		for (int i = 0; i < 25; i++) { Thread.Sleep(5); run.Do("wait 0.02"); }
	}

	static string Msg(int type, int user, string name, string text)
	{
		return "{\"Id\":" + user + ",\"SendType\":" + type + ",\"UserId\":" + user + ",\"RoleName\":\"" + name + "\",\"SendMsg\":\"" + text
			+ "\",\"PlayerRanking\":0,\"UserSex\":2,\"RoleIcon\":\"head_10001\",\"RoomId\":7,\"RoomType\":1}";
	}

	static string Pm(int to, int from, string user, string role, int sex, string text)
	{
		return "{\"toUserId\":" + to + ",\"sendUserId\":" + from + ",\"sendUserName\":\"" + user + "\",\"sendRoleName\":\"" + role
			+ "\",\"sendRoleIcon\":\"head_10001\",\"sendUserRank\":0,\"sendUserSex\":" + sex + ",\"sendContent\":\"" + text + "\"}";
	}

	static bool Active(string path)
	{
		GameObject g = Commands.Find(path);
		return g != null && g.activeInHierarchy;
	}

	// The texts of one field of the shown rows under a list.
	static string[] Rows(string list, string field)
	{
		return Commands.Find(list).GetComponentsInChildren<Transform>().Where(t => t.name == field && t.gameObject.activeInHierarchy)
			.Select(t => t.GetComponent<Text>().text).ToArray();
	}

	static void Sent(GameRun run, string key, string body)
	{
		Until(run, () => run.Requested(key, body));
		Assert.True(run.Requested(key, body), key + " " + body);
	}

	// Job 31: empty text is refused; own bubbles right, others left, a blacklisted sender dropped; the last message on
	// the menu; a horn costs item 108 and scrolls over the menu and in the chat's horn panel.
	[Fact]
	public void WorldChatAndHornBroadcast()
	{
		using (GameRun run = Login())
		{
			run.Do("click " + W + "wndMainMono/Btn_Chat", "wait 0.3", "click " + C + "Btn_Chat");
			Assert.Equal("Chat content cannot null", run.Text(W + "wndHintMono/Txt_HintContent"));
			run.Do("type " + C + "Input_Chat hello all", "click " + C + "Btn_Chat");
			Sent(run, "MyChats/AddItem", "{\"sendType\":0,\"sendMsg\":\"hello all\",\"toName\":\"\"}");
			Push(run, "MyChats/AddItem", Msg(0, 1, "Tester", "hello all"));
			Push(run, "MyChats/AddItem", Msg(0, 4, "Troll", "spam"));
			Push(run, "MyChats/AddItem", Msg(0, 9, "Stranger", "yo"));
			Assert.Equal(new[] { "hello all", "yo" }, Rows(C + "Obj_ChatParents", "Tex_Content"));
			Assert.Equal("Tester", run.Text(C + "Obj_ChatParents/Obj_RightPrefab(Clone)/Tex_Name"));
			Assert.Equal("yo", run.Text(W + "wndMainMono/Txt_ChatContent"));

			Assert.Equal("1", run.Text(C + "txtHornCount"));
			run.Do("click " + C + "btnHornDisable", "type " + C + "Input_Chat horn call", "click " + C + "Btn_Chat");
			Sent(run, "MyChats/UpdateItem", "{\"sendMsg\":\"horn call\"}");
			Until(run, () => run.Text(C + "txtHornCount") == "0");
			Assert.True(Active(C + "btnBuyHorn"));
			Push(run, "MyChats/UpdateItem", "{\"UserId\":1,\"UserName\":\"tester\",\"UserSex\":1,\"RoleName\":\"Tester\",\"RoleIcon\":\"head_10001\",\"PlayerRanking\":0,\"SendMsg\":\"horn call\",\"SendTime\":0}");
			run.Do("wait 1.2");
			Assert.Equal("Tester:horn call", run.Text(W + "wndLoopHornTextMono/txtLoopContent"));
			Assert.True(Active(W + "wndLoopHornTextMono"));
			Assert.Equal("horn call", run.Text(C + "hornShowInfoItemmono/Tex_Content"));
		}
	}

	// Job 32: an unread message lights the menu's chat dot and its friend's row; the friend tab lists the chat
	// friends; opening the conversation reads it; a message to the friend comes back as own bubble.
	[Fact]
	public void PrivateChatWithAFriend()
	{
		using (GameRun run = Login())
		{
			const string F = C + "chatFriendMono/", Row = F + "objGrid/objItem(Clone)/";
			Push(run, "MyPrivateChat/UpdateItem", Pm(1, 2, "friend", "Friend", 2, "hey"));
			run.Do("wait 1");
			Assert.True(Active(W + "wndMainMono/Obj_RedTogChat"));
			run.Do("click " + W + "wndMainMono/Btn_Chat", "wait 0.3", "click " + C + "Tab_Friend");
			Assert.Equal("Friend", run.Text(Row + "txtUserName"));
			Assert.True(Active(Row + "objOnLine") && Active(Row + "objNewMessage"));
			run.Do("click " + Row.TrimEnd('/'));
			Assert.Equal(new[] { "hey" }, Rows(F + "objChatParents", "Tex_Content"));
			Assert.False(Active(Row + "objNewMessage"));
			run.Do("type " + C + "Input_Chat hi friend", "click " + C + "Btn_Chat");
			Sent(run, "MyPrivateChat/AddItem", Pm(2, 1, "tester", "Tester", 1, "hi friend"));
			Until(run, () => run.Text(F + "objChatParents/objRightPrefab(Clone)/Tex_Content") == "hi friend");
			Assert.Equal(new[] { "hey", "hi friend" }, Rows(F + "objChatParents", "Tex_Content"));
			run.Do("wait 1");
			Assert.False(Commands.Find(W + "wndMainMono/Obj_RedTogChat").activeSelf);
		}
	}

	// Job 33: an invite message shows on the menu and in the chat's team tab; clicking it accepts; the team lobby's
	// chat sends on the room channel and shows the room's messages.
	[Fact]
	public void InviteMessageAndTeamChat()
	{
		using (GameRun run = Login())
		{
			Push(run, "MyChats/AddItem", Msg(3, 7, "Mate", ""));
			Assert.Equal("Mate", run.Text(W + "wndMainMono/Txt_ChatName"));
			Assert.Equal("Battle invite", run.Text(W + "wndMainMono/Txt_ChatContent"));
			run.Do("click " + W + "wndMainMono/Btn_Chat", "wait 0.3", "click " + C + "Tab_Team");
			Assert.Equal("Battle invite", run.Text(C + "Obj_InviteParents/Obj_LeftPrefab(Clone)/Tex_Content"));
			run.Do("click " + C + "Obj_InviteParents/Obj_LeftPrefab(Clone)");
			Sent(run, "MyTeamInvite/UpdateItem", "{\"Result\":1,\"InviteUserId\":7,\"RoomId\":7,\"RoomType\":1}");

			const string T = W + "wndTeamMono/";
			string member = ",\"RoomId\":7,\"TeamId\":1,\"RoleIcon\":\"head_10001\",\"PlayerRanking\":0,\"HeroId\":10001,\"HeroSkinId\":10001,\"SkillOneId\":1002,\"SkillTwoId\":2002,\"SkillThreeId\":2003,\"IsRobot\":0,\"IsReady\":true}";
			Push(run, "MyTeam/UpdateItem", "{\"RoomId\":7,\"RoomType\":1,\"TeamList\":[{\"Id\":7,\"ItemId\":1,\"UserName\":\"mate\",\"RoleName\":\"Mate\"" + member
				+ ",{\"Id\":1,\"ItemId\":2,\"UserName\":\"tester\",\"RoleName\":\"Tester\"" + member + "]}");
			Assert.True(Active(T));
			run.Do("type " + T + "chatInput gl hf", "click " + T + "sendBtn");
			Sent(run, "MyChats/AddItem", "{\"sendType\":2,\"sendMsg\":\"gl hf\",\"toName\":\"\"}");
			Push(run, "MyChats/AddItem", Msg(2, 7, "Mate", "you too"));
			Assert.Equal(new[] { "you too" }, Rows(T + "chatGrid", "Tex_Content"));
		}
	}

	// Job 34: the follows, fans and blacklist tabs with their marks and the new-fan dot (cleared by the server's read
	// mark); a followed player's profile (read mark sent): unfollow, blacklist, chat.
	[Fact]
	public void RelationListsAndFollowBlacklist()
	{
		using (GameRun run = Login())
		{
			run.Do("wait 1");
			Assert.True(Active(W + "wndMainMono/Obj_RedTogRelation"));
			run.Do("click " + W + "wndMainMono/Btn_Relation", "wait 0.5");
			Until(run, () => Rows(R + "Grid_Parent", "Txt_Name").Length > 0);
			Assert.Equal(new[] { "Friend" }, Rows(R + "Grid_Parent", "Txt_Name"));
			Assert.True(Active(R + "Grid_Parent/Obj_Item(Clone)/Obj_Both"));
			Assert.True(Active(R + "Obj_FollowerRedTog"));

			run.Do("click " + R + "Tab_Fan");
			Assert.Equal(new[] { "Friend", "Fan" }, Rows(R + "Grid_Parent", "Txt_Name"));
			Assert.Single(Commands.Find(R + "Grid_Parent").GetComponentsInChildren<Transform>(), t => t.name == "Obj_NewFollower" && t.gameObject.activeInHierarchy);
			Sent(run, "MyRelations/UpdateItem", "{}");
			Until(run, () => !Active(R + "Obj_FollowerRedTog"));
			Assert.False(Active(R + "Obj_FollowerRedTog"));
			run.Do("click " + R + "Tab_Blacklist");
			Assert.Equal(new[] { "Troll" }, Rows(R + "Grid_Parent", "Txt_Name"));
			Assert.True(Active(R + "Grid_Parent/Obj_Item(Clone)/Obj_BlackList"));

			run.Do("click " + R + "Tab_Follow", "wait 1", "click " + R + "Grid_Parent/Obj_Item(Clone)");
			Sent(run, "MyUsers/GetMyUsersItemInfo", "{\"RoleName\":\"2\",\"RoleType\":3}");
			Until(run, () => run.Text(P + "Txt_Name") == "Friend");
			Sent(run, "MyRelations/DeleteItem", "{\"OtherUserId\":2}");
			Assert.True(Active(P + "Btn_CancelFollow") && Active(P + "Btn_Black") && Active(P + "btnChat"));
			Assert.False(Active(P + "Btn_Follow") || Active(P + "Btn_CancelBlack"));
			run.Do("click " + P + "Btn_CancelFollow", "click " + P + "Btn_Black");
			Sent(run, "MyRelations/AddItem", "{\"OtherUserId\":2,\"RelationType\":255}");
			Sent(run, "MyRelations/AddItem", "{\"OtherUserId\":2,\"RelationType\":0}");
			run.Do("click " + P + "btnChat", "wait 0.5");
			Assert.Equal("Friend", run.Text(C + "chatFriendMono/curSelectUserName"));
		}
	}

	// Job 35: the make-friend panel shows the own id; a name search lists the matches with follow for the ones not
	// followed yet; a shake finds a player whose head opens the profile.
	[Fact]
	public void FindPlayersBySearchAndShake()
	{
		using (GameRun run = Login())
		{
			const string M = R + "wndMF/";
			run.Do("click " + W + "wndMainMono/Btn_Relation", "wait 0.5");
			Assert.False(Active(M));
			run.Do("click " + R + "Btn_MakeFriend");
			Assert.False(Active(M + "Shake_Panel") || Active(M + "CheckQR_Panel"));
			Assert.Equal("1", run.Text(M + "myID_Text"));
			run.Do("click " + M + "Btn_Search");
			Assert.Equal("NameCanNotNull", run.Text(W + "wndHintMono/Txt_HintContent"));
			run.Do("type " + M + "Ipt_Content ne", "click " + M + "Btn_Search");
			Sent(run, "MyUsers/GetMyUsersItemInfo", "{\"RoleName\":\"ne\",\"RoleType\":2}");
			const string V = W + "wndSearchMono/VagueMono/Grid_Parents";
			Until(run, () => Active(V));
			Assert.Equal(new[] { "Friend", "Newbie" }, Rows(V, "Txt_Name"));
			Transform newbie = Commands.Find(V).transform.GetChild(Commands.Find(V).transform.childCount - 1);
			Assert.True(newbie.Find("Btn_Follow").gameObject.activeSelf);
			Assert.True(Commands.Find(V + "/Obj_Item(Clone)/Btn_Followed").activeSelf);
			HeadlessUi.Click(newbie.Find("Btn_Follow").gameObject);
			Sent(run, "MyRelations/AddItem", "{\"OtherUserId\":5,\"RelationType\":1}");
			run.Do("click " + W + "wndSearchMono/VagueMono/Btn_Close");

			run.Do("click " + M + "Btn_Shake", "wait 0.1");
			Assert.True(Active(M + "Shake_Panel/UnShake_Text"));
			run.Do("accel 0 4 0", "wait 0.04", "accel 0 0 0");
			Sent(run, "MyShake/AddItem", "{}");
			Until(run, () => run.Text(M + "Shake_Panel/ShakeNameText") == "Shaker");
			Assert.True(Active(M + "Shake_Panel/Shake_Female_Obj"));
			run.Do("click " + M + "Shake_Panel/ShakeHeadImage");
			Sent(run, "MyUsers/GetMyUsersItemInfo", "{\"RoleName\":\"6\",\"RoleType\":3}");
		}
	}
}
