/*
 * Shows the single user found by an exact search, with a follow button, and closes the search
 * window after a follow request. SetInfoAndOpen shows the panel, stores the user for
 * OnFollowClick, then fills the name, level, rank and icons. Both the close button and a
 * successful follow click go through WndSearch.OnClose.
 */
using IO.Operations;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubWndSearchAccurateItem : BaseSubWndItem<WndSearchAccurateMono>
{
    private UserInfo info;
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(mono.Btn_Close, (GameObject obj) =>
        {
            WndSearch.Instance.OnClose();
        });

        CommonFunction.SetButtonClick(mono.Btn_Follow, OnFollowClick);
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SetInfoAndOpen(UserInfo _info)
    {
        Show();
        info = _info;
        CommonFunction.SetText(mono.Txt_Name, _info.RoleName);
        CommonFunction.SetText(mono.txtLvl, _info.RoleLevel.ToString());
        CommonFunction.SetText(mono.Txt_Rank, CommonFunction.GetRankShowDes(_info.PlayerRanking));
        CommonFunction.SetIcon(mono.Img_Icon, _info.RoleIcon);
        // The rank icon name comes straight from the ranking through GetRankIconName.
        CommonFunction.SetIcon(mono.Img_Rank, CommonFunction.GetRankIconName(_info.PlayerRanking));

        // Follow and followed are set as opposites from one relation check on the user's id.
        CommonFunction.SetObjActive(mono.Btn_Follow, !MgrRelation.Instance.HasIsRelationType(_info.Id, RelationType.Follow));
        CommonFunction.SetObjActive(mono.Btn_Followed, MgrRelation.Instance.HasIsRelationType(_info.Id, RelationType.Follow));
    }

    private void OnFollowClick(GameObject obj)
    {
        List<RelationInfo> list = MgrRelation.Instance.GetRelationListByType(RelationType.Follow);
        // With 80 or more followed users a hint is shown, and the search window stays open.
        if (list.Count >= 80)
        {
            CommonFunction.ShowHint("TheRelationCountIsOver");
            return;
        }
        MgrRelation.Instance.ReqRelationtypeById(info.Id, RelationType.Follow);
        WndSearch.Instance.OnClose();
    }
}
