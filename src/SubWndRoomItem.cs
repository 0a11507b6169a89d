/*
 * Draws one seat of a room from the team entry stored in MgrTeam, and handles clicks on that seat.
 * SetData keeps the seat's team and item ids. Each click handler uses those ids to look the seat
 * up again, so it acts on the current occupant and not on a copy taken when the seat was drawn. An
 * occupied seat shows name, ready and host markers, hero and skill icons. Robots get a placeholder
 * in place of skills. An empty seat shows its empty markers. When the seat belongs to the
 * logged-in user, the room window's button list is refreshed too.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWndRoomItem : BaseSubWndItem<WndRoomItemMono>
{
    /// <summary>
    /// Holds only the team and item ids that the click handlers need for a fresh lookup. It stays
    /// null until SetData runs.
    /// </summary>
    private RoomItemInfo _itemInfo;
    #region [Override]
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(mono.playerItem, OnClickEdit);
        CommonFunction.SetButtonClick(_baseWnd, OnClickEmpty);
    }
    #endregion
    #region [Event]
    public void SetData(RoomItemInfo _info)
    {
        _itemInfo = _info;
        TeamItemInfo info = BaseMgrSingleton<MgrTeam>.Instance.GetTeamItemInfoById(_info.teamId, _info.itemId);
        // All four state objects are turned off first, so a seat reused for a different occupant
        // keeps nothing from its earlier state.
        CommonFunction.SetObjActive(mono.emptyIcon, false);
        CommonFunction.SetObjActive(mono.emptyTxt, false);
        CommonFunction.SetObjActive(mono.playerItem, false);
        CommonFunction.SetObjActive(mono.objTxtUnknow, false);
        if (info == null)
        {
            CommonFunction.SetObjActive(mono.emptyIcon, true);
            CommonFunction.SetObjActive(mono.emptyTxt, true);
        }
        else
        {

            // Only the local user's seat drives the room buttons. The first flag is true when the
            // user is the host, because the user id equals the room id. The second is the ready
            // state.
            if (info.userId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
            {
                BaseWndSingleton<WndRoom, WndRoomMono>.Instance.ShowBtnList(info.userId == info.roomId, info.IsReady);
            }

            CommonFunction.SetObjActive(mono.playerItem, true);
            CommonFunction.SetText(mono.playerName, info.roleName);
            CommonFunction.SetObjActive(mono.playerSkill_1.gameObject, !info.IsRobot);
            CommonFunction.SetObjActive(mono.playerSkill_2.gameObject, !info.IsRobot);
            CommonFunction.SetObjActive(mono.playerSkill_3.gameObject, !info.IsRobot);
            CommonFunction.SetObjActive(mono.playerSkill_tf.gameObject, !info.IsRobot);
            CommonFunction.SetObjActive(mono.Obj_Ready, info.IsReady);


            CommonFunction.SetObjActive(mono.objTxtReady, info.IsReady);
            CommonFunction.SetObjActive(mono.objTxtCancelReady, !info.IsReady);
            CommonFunction.SetObjActive(mono.Obj_RoomMaster, info.userId == info.roomId);

            //英雄icon
            if (info.heroId != null)
            {
                // The icon is taken from the hero entry that heroSkinId points to, parsed as an
                // int.
                CommonFunction.SetIcon(mono.playerIcon, BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(int.Parse(info.heroSkinId)).heroIcon);
            }
            if (info.skillId1 != null)
            {
                CommonFunction.SetIcon(mono.playerSkill_1, BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(int.Parse(info.skillId1)).skillIcon);
            }
            if (info.skillId2 != null)
            {
                CommonFunction.SetIcon(mono.playerSkill_2, BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(int.Parse(info.skillId2)).skillIcon);
            }
            if (info.skillId3 != null)
            {
                CommonFunction.SetIcon(mono.playerSkill_3, BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(int.Parse(info.skillId3)).skillIcon);
            }
            // This is a second lookup by heroId. It supplies the hero's own skill, whose icon goes
            // in playerSkill_tf. If either the hero or its skill is missing, that icon is left as
            // it was.
            RefHero curHero = info.heroId != null ? BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(int.Parse(info.heroId)) : null;
            if (curHero != null)
            {
                RefSkill curSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId((int)curHero.heroSkillId);
                if (curSkill != null)
                    CommonFunction.SetIcon(mono.playerSkill_tf, curSkill.skillIcon);
            }


            // Robots have no shown loadout, so the skill grid is swapped for the unknown text.
            if (info.IsRobot)
            {//如果是机器人
                CommonFunction.SetObjActive(mono.objGridSkill, false);
                CommonFunction.SetObjActive(mono.objTxtUnknow, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.objGridSkill, true);
                CommonFunction.SetObjActive(mono.objTxtUnknow, false);
            }

        }
    }
    /// <summary>
    /// Robot seat: a click asks for the robot to be removed. Own seat: a click opens the hero
    /// editor and fills it. Another player's seat, or a seat now empty: nothing happens.
    /// </summary>
    private void OnClickEdit(GameObject obj)
    {
        TeamItemInfo info = BaseMgrSingleton<MgrTeam>.Instance.GetTeamItemInfoById(_itemInfo.teamId, _itemInfo.itemId);
        if (info == null) return;
        if (info.IsRobot)
        {
            BaseMgrSingleton<MgrRobot>.Instance.ReqDelRobotToTeam(info.userId);
            return;
        }
        if (info.userId != BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id) return;
        BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.OnOpen();
        BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.SetInfo();
    }
    /// <summary>
    /// Acts only when the seat is still empty. It asks the team manager to move the local player
    /// into this team and slot.
    /// </summary>
    private void OnClickEmpty(GameObject obj)
    {
        TeamItemInfo info = BaseMgrSingleton<MgrTeam>.Instance.GetTeamItemInfoById(_itemInfo.teamId, _itemInfo.itemId);
        if (info != null) return;
        BaseMgrSingleton<MgrTeam>.Instance.ReqSendPositionInfoToRoom(_itemInfo.teamId, _itemInfo.itemId);
    }
    #endregion
    #region [Method]

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Discard()
    {
        base.Discard();
    }

    #endregion
}
