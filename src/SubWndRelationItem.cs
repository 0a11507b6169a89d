/*
 * Shows one entry of a relation list (follow, blacklist or fans) and opens that player's profile
 * when clicked. SetData stores the entry and the list type. The list type decides whether the
 * other side or the owning side of the RelationInfo is shown, and a separate MgrRelation lookup
 * picks which relation badge is lit. On click the same stored list type picks the user id to
 * request, and an unread follow or blacklist entry is marked read after the profile is set.
 */
using IO.Operations;
using UnityEngine;
using UnityEngine.UI;

public class SubWndRelationItem : BaseSubWndItem<WndRelationItemMono>
{
    private RelationInfo _curRelationInfo;
    private RelationType _curRelationType;

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);


        // Clearing listeners first keeps re-initialisation from stacking handlers. Clicks count
        // only when WndRelation's animator has run past one full length or is in "New State".
        _baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        _baseWnd.GetComponent<Button>().onClick.AddListener(() => {

            var state = WndRelation.Instance.Anim.GetCurrentAnimatorStateInfo(0);

            if (state.normalizedTime > 1 || state.IsName("New State"))
            {
                MgrMusic.Instance.SoundPlayShot(3, 1f);
                OnShowPlayerInfo(_baseWnd);

            }
        });
    }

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

    public void SetData(RelationInfo _info, RelationType _wndType)
    {
        _curRelationInfo = _info;
        _curRelationType = _wndType;
        // All four badges are turned off first, so at most one is lit after the second switch.
        CommonFunction.SetObjActive(mono.Obj_BlackList, false);
        CommonFunction.SetObjActive(mono.Obj_Both, false);
        CommonFunction.SetObjActive(mono.Obj_Follow, false);
        CommonFunction.SetObjActive(mono.Obj_Follower, false);
        switch (_wndType)
        {
            // Follow and blacklist lists describe the other user (OtherRoleName, OtherPlayerRank,
            // OtherRoleIcon).
            case RelationType.Follow:
            case RelationType.BlackList:
                CommonFunction.SetText(mono.Txt_Name, _info.OtherRoleName);
                CommonFunction.SetText(mono.Txt_Rank, CommonFunction.GetRankShowDes(_info.OtherPlayerRank));
                CommonFunction.SetIcon(mono.Img_Icon, _info.OtherRoleIcon);
                CommonFunction.SetObjActive(mono.Obj_NewFollower, false);
                break;
            case RelationType.Fans:
                CommonFunction.SetText(mono.Txt_Name, _info.RoleName);
                CommonFunction.SetText(mono.Txt_Rank, CommonFunction.GetRankShowDes(_info.PlayerRank));
                CommonFunction.SetIcon(mono.Img_Icon, _info.RoleIcon);
                // Only fans entries can show the new-follower marker, which is lit for any IsRead
                // value other than 1.
                CommonFunction.SetObjActive(mono.Obj_NewFollower, _info.IsRead == 1 ? false:true);
                break;
        }

        // The badge follows the relation MgrRelation reports for this entry, which can differ from
        // the list type; for example, EachFollow lights the both badge.
        switch (MgrRelation.Instance.GetRelationTypeByInfo(_info))
        {
            case RelationType.Follow:
                CommonFunction.SetObjActive(mono.Obj_Follow, true);
                break;
            case RelationType.Fans:
                CommonFunction.SetObjActive(mono.Obj_Follower, true);
                break;
            case RelationType.EachFollow:
                CommonFunction.SetObjActive(mono.Obj_Both, true);
                break;
            case RelationType.BlackList:
                CommonFunction.SetObjActive(mono.Obj_BlackList, true);
                break;
        }
    }
    
    private void OnShowPlayerInfo(GameObject obj)
    {
        switch (_curRelationType)
        {
            case RelationType.Follow:
            case RelationType.BlackList:
                MgrUser.Instance.RequestUserInfo(_curRelationInfo.OtherUserId.ToString(), 3, () =>
                {
                    WndPlayer.Instance.SetInfo(MgrUser.Instance.curSearchUserInfo);
                    // The read request goes out only for an entry with IsRead 0, and only after
                    // the profile has been handed to WndPlayer.
                    if (_curRelationInfo.IsRead == 0)
                    {
                        MgrRelation.Instance.RequestRelationsReadByOtherUserId(_curRelationInfo.OtherUserId);
                    }
                    
                });
                break;
            case RelationType.Fans:
                // Fans entries are requested by UserId and never send a read request here.
                MgrUser.Instance.RequestUserInfo(_curRelationInfo.UserId.ToString(), 3, () =>
                {
                    WndPlayer.Instance.SetInfo(MgrUser.Instance.curSearchUserInfo);
                });
                break;
        }
    }
}
