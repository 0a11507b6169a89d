/*
 * Shows an incoming team invite and sends the player's answer back through MgrTeam. SetData stores
 * the inviter, room id and room type and fills the labels. Accept replies with 1 and reject with 0
 * using the stored values, and both then close the window. Close and ignore only close the window
 * and send no reply.
 */
using UnityEngine;

public class WndInvite : BaseWndSingleton<WndInvite, WndInviteMono>
{

    /// <summary>
    /// Inviter, room id and room type from the last SetData, echoed back unchanged in the reply.
    /// </summary>
    int __userId;
    int __roomId;
    int __roomType;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        CommonFunction.SetButtonClick(mono.closeBtn, OnBackClick);
        CommonFunction.SetButtonClick(mono.ignoreBtn, OnIgnoreClick);
        CommonFunction.SetButtonClick(mono.acceptBtn, OnAcceptClick);
        CommonFunction.SetButtonClick(mono.rejectBtn, OnRejectClick);
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();
    }
    //点击关闭按钮
    private void OnBackClick(GameObject obj)
    {
        OnClose();
    }
    //点击忽略
    private void OnIgnoreClick(GameObject obj)
    {
        OnClose();
    }
    //接收玩家邀请
    public void SetData(int _userId, string _roleName, string _roleIcon, int _playerRanking, int _inviteType, int _roomId, int _roomType)
    {
        __userId = _userId;
        __roomId = _roomId;
        __roomType = _roomType;
        CommonFunction.SetText(mono.reqUserName, _roleName);
        CommonFunction.SetIcon(mono.reqUserIcon, _roleIcon);

        RefRank curRankRef = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(_playerRanking);
        if (curRankRef != null)
        {
            CommonFunction.SetText(mono.reqUserLevel, curRankRef.rankName);
        }


        // Room and invite types outside 1 to 3 leave those labels with whatever text they had
        // before. A ranking with no RefRank entry does the same to the level label.
        switch (_roomType)
        {
            case 1:
                CommonFunction.SetText(mono.reqRoomType, "打排位");
                break;
            case 2:
                CommonFunction.SetText(mono.reqRoomType, "开房间");
                break;
            case 3:
                CommonFunction.SetText(mono.reqRoomType, "虐电脑");
                break;
        }

        switch (_inviteType)
        {
            case 1:
                CommonFunction.SetText(mono.reqReloation, "来自好友");
                break;
            case 2:
                CommonFunction.SetText(mono.reqReloation, "来自最近战斗");
                break;
            case 3:
                CommonFunction.SetText(mono.reqReloation, "来自世界");
                break;
        }
    }

    private void OnAcceptClick(GameObject obj)
    {
        // The reply uses the stored fields, so SetData must have run for this invite before either
        // answer button is used.
        BaseMgrSingleton<MgrTeam>.Instance.ResTeamInviteTo(1, __userId, __roomId, __roomType);
        OnClose();
    }
    private void OnRejectClick(GameObject obj)
    {
        BaseMgrSingleton<MgrTeam>.Instance.ResTeamInviteTo(0, __userId, __roomId, __roomType);
        OnClose();
    }
}
