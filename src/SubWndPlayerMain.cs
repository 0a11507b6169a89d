/*
 * Drives the main panel of a player profile. RefreshInfo stores the viewed UserInfo in
 * curUserInfo, fills in the name, signature, sex, rank and icon, and asks MgrRelation and MgrLike
 * for data. Their callbacks fill in the follow, fan and like counts and hand the like list to
 * wndMainList. Every click handler reads curUserInfo, so RefreshInfo must run before any of them.
 * Comparing curUserInfo.Id with the logged-in user's Id splits the panel into a self view (edit,
 * set icon, switch) and an other-player view (like, chat, follow, blacklist), where CheckBtnStatue
 * recomputes the relation buttons after each server reply.
 */
using System.Collections.Generic;
using UnityEngine;
using IO.Operations;
public class SubWndPlayerMain : BaseSubWndItem<SubPlayerMainMono>
{
    /// <summary>
    /// Paged list of likers. RefreshInfo and LikeRefresh push like data into it, and OnLikeClick
    /// swaps this panel for it.
    /// </summary>
    public SubWndPlayerMainList wndMainList;
    /// <summary>
    /// Player whose profile is shown. Only RefreshInfo sets it, and every click handler reads it,
    /// so it stays null until the first RefreshInfo.
    /// </summary>
    public UserInfo curUserInfo;

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(mono.Btn_Edit, OnEditClick);
        CommonFunction.SetButtonClick(mono.Btn_Like, OnLikeClick);
        CommonFunction.SetButtonClick(mono.Btn_Follow, OnFollowClick);
        CommonFunction.SetButtonClick(mono.Btn_Black, OnBlackClick);
        // Both cancel buttons share one handler, which requests RelationType.None.
        CommonFunction.SetButtonClick(mono.Btn_CancelFollow, OnCancelClick);
        CommonFunction.SetButtonClick(mono.Btn_CancelBlack, OnCancelClick);
        CommonFunction.SetButtonClick(mono.Btn_Switch, OnSwitchClick);
        CommonFunction.SetButtonClick(mono.Btn_Lock, OnLockClick);
        CommonFunction.SetButtonClick(mono.Btn_LikeBtn, OnSendLikeClick);
        CommonFunction.SetButtonClick(mono.btnChat, OnChatClick);
        // btnSetIcon and objBtnIcon both lead to the same icon picker.
        CommonFunction.SetButtonClick(mono.btnSetIcon, OnClickIcon);
        CommonFunction.SetButtonClick(mono.objBtnIcon, OnClickIcon);


    }

    public override void Show()
    {
        base.Show();
    }

    private void OnClickIcon(GameObject obj)
    {
        // Only the logged-in user may change the icon; when another player's profile is shown, the
        // click does nothing.
        if(curUserInfo.Id != BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
        {
            return;
        }

        BaseWndSingleton<WndIcon, WndIconMono>.Instance.OnOpen();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void RefreshInfo(UserInfo _info)
    {
        curUserInfo = _info;
        // Lock and Switch start hidden; Switch is turned back on below only in the self view.
        CommonFunction.SetObjActive(mono.Btn_Lock, false);
        CommonFunction.SetObjActive(mono.Btn_Switch, false);
        CommonFunction.SetObjActive(mono.Btn_Edit, _info.Id == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id);
        CommonFunction.SetText(mono.Txt_Name, _info.RoleName);
        // A null or empty signature clears the text and hides its container, so an earlier
        // player's signature is not left behind.
        if (string.IsNullOrEmpty(_info.RoleSign))
        {
            CommonFunction.SetText(mono.Txt_Signature, string.Empty);
            CommonFunction.SetObjActive(mono.objSignature,false);
        }
        else
        {
            CommonFunction.SetText(mono.Txt_Signature, _info.RoleSign);
            CommonFunction.SetObjActive(mono.objSignature, true);
        }
        CommonFunction.SetText(mono.Txt_ID, _info.UserName);
        CommonFunction.SetIcon(mono.icon, _info.RoleIcon);
        CommonFunction.SetObjActive(mono.Obj_Male, _info.userSex == UserSexType.Man);
        CommonFunction.SetObjActive(mono.Obj_Female, _info.userSex == UserSexType.Women);
        CommonFunction.SetObjActive(mono.Obj_Secret, _info.userSex == UserSexType.Unknown);
        // PlayerRanking is mapped through the RefRankList table to the RefRank whose name and icon
        // are shown.
        RefRank mRankInfo = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(_info.PlayerRanking);
        CommonFunction.SetText(mono.Txt_RankName, mRankInfo.rankName);
        CommonFunction.SetIcon(mono.Img_RankIcon, mRankInfo.rankIconName);
        // The counts arrive asynchronously: this callback runs after MgrRelation has answered for
        // this Id, and it counts the Follow and Fans lists MgrRelation then holds.
        BaseMgrSingleton<MgrRelation>.Instance.RequestRelations(_info.Id, () =>
        {
            CommonFunction.SetText(mono.Txt_FollowCount, BaseMgrSingleton<MgrRelation>.Instance.GetRelationListByType(RelationType.Follow).Count.ToString());
            CommonFunction.SetText(mono.Txt_FollowerCount, BaseMgrSingleton<MgrRelation>.Instance.GetRelationListByType(RelationType.Fans).Count.ToString());
        });
        // The like list for this Id is read in the callback, both for the count and for
        // wndMainList.SetData, which resets the list to page 1.
        BaseMgrSingleton<MgrLike>.Instance.RequestLikeInfo(_info.Id, () =>
        {
            CommonFunction.SetText(mono.Txt_LikeCount, BaseMgrSingleton<MgrLike>.Instance.GetLikeList(_info.Id).Count.ToString());
            wndMainList.SetData(BaseMgrSingleton<MgrLike>.Instance.GetLikeList(_info.Id));
        });

        // Other-player view: all four relation buttons are shown first, then CheckBtnStatue
        // narrows them to the valid follow and blacklist pair and decides whether chat is shown.
        if(_info.Id != BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
        {
            CommonFunction.SetObjActive(mono.Btn_LikeBtn, true);
            CommonFunction.SetObjActive(mono.btnChat,true);
            CommonFunction.SetObjActive(mono.btnSetIcon, false);
            CommonFunction.SetObjActive(mono.Btn_Switch, false);
            SetBtnActive(true);
            CheckBtnStatue();
        }
        else
        {
            CommonFunction.SetObjActive(mono.btnChat, false);
            CommonFunction.SetObjActive(mono.Btn_LikeBtn, false);
            CommonFunction.SetObjActive(mono.btnSetIcon, true);
            CommonFunction.SetObjActive(mono.Btn_Switch, true);
            // Self view: no follow or blacklist buttons at all.
            SetBtnActive(false);
        }
    }

    public void LikeRefresh()
    {
        // Re-reads the like list MgrLike already holds without a new request; the null check skips
        // it when no profile has been shown yet.
        if(curUserInfo != null)
        {
            CommonFunction.SetText(mono.Txt_LikeCount, BaseMgrSingleton<MgrLike>.Instance.GetLikeList(curUserInfo.Id).Count.ToString());
            wndMainList.SetData(BaseMgrSingleton<MgrLike>.Instance.GetLikeList(curUserInfo.Id));
        }
    }

    public void IconRefresh()
    {
        // Uses the logged-in user's icon rather than curUserInfo's, which matches the shown player
        // only in the self view.
        CommonFunction.SetIcon(mono.icon, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleIcon);
    }

    void OnEditClick(GameObject obj)
    {
        BaseWndSingleton<WndInfo, WndInfoMono>.Instance.OnOpen();
    }

    void OnFollowClick(GameObject obj)
    {
        List<RelationInfo> self = BaseMgrSingleton<MgrRelation>.Instance.GetRelationListByType(RelationType.Follow);
        // Following is refused once the Follow list held by MgrRelation has 80 or more entries: at
        // 79 the request is sent, at 80 the hint key is shown and nothing is sent.
        if (self.Count >= 80)
        {
            CommonFunction.ShowHint("TheRelationCountIsOver");
            return;
        }
        // The button state is recomputed only after the server answers the Follow request.
        BaseMgrSingleton<MgrRelation>.Instance.ReqRelationtypeById(curUserInfo.Id, RelationType.Follow, () =>
        {
            CheckBtnStatue();
        });
    }

    void OnBlackClick(GameObject obj)
    {
        BaseMgrSingleton<MgrRelation>.Instance.ReqRelationtypeById(curUserInfo.Id, RelationType.BlackList, () =>
        {
            CheckBtnStatue();
        });
    }

    void OnCancelClick(GameObject obj)
    {
        // Requests relation None for the shown player; this serves both unfollow and unblock,
        // since both cancel buttons land here.
        BaseMgrSingleton<MgrRelation>.Instance.ReqRelationtypeById(curUserInfo.Id, RelationType.None, () =>
        {
            CheckBtnStatue();
        });
    }

    void CheckBtnStatue()
    {
        // Each pair is complementary: if the player is followed, Btn_Follow hides and
        // Btn_CancelFollow shows. The blacklist pair works the same way, independently.
        CommonFunction.SetObjActive(mono.Btn_Follow, !BaseMgrSingleton<MgrRelation>.Instance.HasIsRelationType(curUserInfo.Id, RelationType.Follow));
        CommonFunction.SetObjActive(mono.Btn_Black, !BaseMgrSingleton<MgrRelation>.Instance.HasIsRelationType(curUserInfo.Id, RelationType.BlackList));
        CommonFunction.SetObjActive(mono.Btn_CancelFollow,BaseMgrSingleton<MgrRelation>.Instance.HasIsRelationType(curUserInfo.Id, RelationType.Follow));
        CommonFunction.SetObjActive(mono.Btn_CancelBlack, BaseMgrSingleton<MgrRelation>.Instance.HasIsRelationType(curUserInfo.Id, RelationType.BlackList));
        // The counts are refreshed through a new relation request and read from GetFollowsCount
        // and GetFansCount, whereas RefreshInfo counts the lists instead.
        BaseMgrSingleton<MgrRelation>.Instance.RequestRelations(curUserInfo.Id, () =>
        {
            CommonFunction.SetText(mono.Txt_FollowCount, BaseMgrSingleton<MgrRelation>.Instance.GetFollowsCount().ToString());
            CommonFunction.SetText(mono.Txt_FollowerCount, BaseMgrSingleton<MgrRelation>.Instance.GetFansCount().ToString());
        });


        // Chat shows only when MgrChat has a private-friend entry for this player and the player
        // is followed and not blacklisted; every other combination hides it.
        if(BaseMgrSingleton<MgrChat>.Instance.PrivateFriendInfoHasByUserId(curUserInfo.Id) )
        {
            if (BaseMgrSingleton<MgrRelation>.Instance.HasIsRelationType(curUserInfo.Id, RelationType.BlackList))
            {
                CommonFunction.SetObjActive(mono.btnChat, false);
            }
            else if(BaseMgrSingleton<MgrRelation>.Instance.HasIsRelationType(curUserInfo.Id, RelationType.Follow))
            {
                CommonFunction.SetObjActive(mono.btnChat, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.btnChat, false);
            }
        }
        else
        {
            CommonFunction.SetObjActive(mono.btnChat, false);
        }
     
    }

    /// <summary>
    /// 设置关注,黑名单,取消操作
    /// </summary>
    void SetBtnActive(bool isShow)
    {
        // Shows or hides all four relation buttons together; in the other-player view,
        // CheckBtnStatue then hides the wrong half of each pair.
        CommonFunction.SetObjActive(mono.Btn_Follow, isShow);
        CommonFunction.SetObjActive(mono.Btn_Black, isShow);
        CommonFunction.SetObjActive(mono.Btn_CancelFollow, isShow);
        CommonFunction.SetObjActive(mono.Btn_CancelBlack, isShow);
    }

    void OnLikeClick(GameObject obj)
    {
        // Swaps this panel for the liker list, whose own like button swaps back.
        Hide();
        wndMainList.Show();
    }

    void OnSwitchClick(GameObject obj)
    {

    }

    void OnLockClick(GameObject obj)
    {

    }

    void OnSendLikeClick(GameObject obj)
    {
        // Sends a like to the shown player without changing the displayed count here; LikeRefresh
        // re-reads it.
        BaseMgrSingleton<MgrLike>.Instance.SendLikeInfo(curUserInfo.Id);
    }

    void OnChatClick(GameObject obj)
    {
        // The chat window is opened first and only then given the player's Id to chat with.
        BaseWndSingleton<WndChat, WndChatMono>.Instance.OnOpen();
        BaseWndSingleton<WndChat, WndChatMono>.Instance.OnChatSetCurUserInfo(curUserInfo.Id);
    }
}
