/*
 * Static helpers that turn one JSON record from the server into a MailInfo, ItemInfo, HeroInfo,
 * TeamFriendInfo, TeamItemInfo or SkillInfo. Each reads fixed key names and passes the values to
 * the matching constructor. Each helper returns null when the given JsonValue reports IsNull, so
 * callers must handle a null result.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CommomJsonToObj
{

    public CommomJsonToObj()
    {

    }

    /// <summary>
    /// 获取邮件信息
    /// </summary>
    public static MailInfo GetMailInfo(JsonValue _json) {
        MailInfo mailInfo = null;
        if (!_json.IsNull()) {
            int id = (int)_json.Get("Id").GetInt();
            int userId = (int)_json.Get("UserId").GetInt();
            string mailTitle = (string)_json.Get("MailTitle").GetString();
            string mailContent = (string)_json.Get("MailContent").GetString();
            string mailRewardString = (string)_json.Get("MailRewardString").GetString();
            string mailSenderName = (string)_json.Get("MailSenderName").GetString();
            int mailSendTime = (int)_json.Get("MailSendTime").GetInt();
            string mailSenderIcon = (string)_json.Get("MailSenderIcon").GetString();
            // MailHasRead arrives as an int: 0 gives false, and any other value, such as 1 or 2,
            // gives true.
            bool mailHasRead = _json.Get("MailHasRead").GetInt() == 0 ? false : true;
            mailInfo = new MailInfo(id, mailTitle, mailContent, mailRewardString, mailSenderName, mailSendTime, mailSenderIcon, mailHasRead);
        }
        return mailInfo;
    }

    /// <summary>
    /// 获取道具信息
    /// </summary>
    public static ItemInfo GetItemInfo(JsonValue _json) {
        ItemInfo itemInfo = null;
        if (!_json.IsNull()) {
            // 抽出json中数据赋值
            int id = (int)_json.Get("Id").GetInt();
            int itemID = (int)_json.Get("ItemId").GetInt();
            int itemCount = (int)_json.Get("ItemCount").GetInt();
            int itemGetTime = (int)_json.Get("ItemGetTime").GetInt();
            itemInfo = new ItemInfo(id, itemID, itemCount, itemGetTime);
        }
        return itemInfo;
    }

    /// <summary>
    /// 获取英雄信息
    /// </summary>
	public static HeroInfo GetHeroInfo(JsonValue _json){
		HeroInfo heroInfo = null;
		if (!_json.IsNull()) {
			int id = (int)_json.Get("Id").GetInt();
			int userId = (int)_json.Get("UserId").GetInt();
			int heroId = (int)_json.Get("HeroId").GetInt();
			int created = (int)_json.Get("Created").GetInt();
			int heroSkinId = (int)_json.Get("HeroSkinId").GetInt();
			heroInfo = new HeroInfo(heroId, userId, created, heroSkinId);
		}
		return heroInfo;
	}

    /// <summary>
    /// Reads Id, UserName, RoleName, RoleIcon, PlayerRanking and PlayerStatus, and passes them to
    /// the constructor in that order.
    /// </summary>
    public static TeamFriendInfo GetTeamFriendInfo(JsonValue _json) { 
        TeamFriendInfo teamFriendInfo = null;
        if (!_json.IsNull()) {
            int id = _json.Get("Id").GetInt();
            string userName = (string)_json.Get("UserName").GetString();
            string roleName = (string)_json.Get("RoleName").GetString();
            string roleIcon = (string)_json.Get("RoleIcon").GetString();
            int playerRanking = _json.Get("PlayerRanking").GetInt();
            int playerStatus = _json.Get("PlayerStatus").GetInt();
            teamFriendInfo = new TeamFriendInfo(id, userName, roleName, roleIcon, playerRanking, playerStatus);
        }
        return teamFriendInfo;
    }
    /// <summary>
    /// Builds one team seat from room and team ids, the player's profile, the chosen hero, skin and
    /// three skills, plus robot and ready flags.
    /// </summary>
    public static TeamItemInfo GetTeamItemInfo(JsonValue _json) { 
        TeamItemInfo teamItemInfo = null;
        if (!_json.IsNull()) {
            int id = _json.Get("Id").GetInt();
            int roomId = _json.Get("RoomId").GetInt();
            string roomName = _json.Get("RoomName").GetString();
            int teamId = _json.Get("TeamId").GetInt();
            int itemId = _json.Get("ItemId").GetInt();
            string userName = (string)_json.Get("UserName").GetString();
            string roleName = (string)_json.Get("RoleName").GetString();
            string roleIcon = (string)_json.Get("RoleIcon").GetString();
            int playerRanking = _json.Get("PlayerRanking").GetInt();
            // Hero, skin and skill ids are kept as strings here, while the other helpers read such
            // ids as ints.
            string heroId = _json.Get("HeroId").GetString();
            string heroSkinId = _json.Get("HeroSkinId").GetString();
            string skillOneId = _json.Get("SkillOneId").GetString();
            string skillTwoId = _json.Get("SkillTwoId").GetString();
            string skillThreeId = _json.Get("SkillThreeId").GetString();
            // IsRobot may arrive as a blank string. Blank or whitespace gives false; otherwise
            // only an int value of 1 gives true, so 0 or 2 give false.
            bool isRobot = (_json.Get("IsRobot").GetString().Trim() == string.Empty) ? false : (_json.Get("IsRobot").GetInt() == 1 ? true : false);
            // IsReady is read as a boolean, not as the 0/1 int used for IsRobot and MailHasRead.
            bool isReady = _json.Get("IsReady").GetBoolean();
            if (isRobot)
            {
                // Robot seats show the localized text under the "robotName" key instead of the
                // RoleName sent by the server.
                roleName = BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("robotName");
            }
            teamItemInfo = new TeamItemInfo(id, roomId, roomName, teamId, itemId, userName, roleName, roleIcon, playerRanking, heroId, heroSkinId, skillOneId, skillTwoId, skillThreeId, isRobot, isReady);
        }
        return teamItemInfo;
    }
	

    /// <summary>
    /// 获取技能信息
    /// </summary>
	public static SkillInfo GetSkillInfo(JsonValue _json){
		SkillInfo skillInfo = null;
		if (!_json.IsNull()) {
			int id = (int)_json.Get("Id").GetInt();
			int userId = (int)_json.Get("UserId").GetInt();
			int skillId = (int)_json.Get("SkillId").GetInt();
			int created = (int)_json.Get("Created").GetInt();
			skillInfo = new SkillInfo(id, skillId,userId, created);
			// When the constructed SkillInfo has no refSkill, its skillId is logged as an error
			// and the object is still returned.
			if (skillInfo.refSkill == null) {
				Debug.LogError(skillInfo.skillId);
			}
		}
		return skillInfo;
	}
}
