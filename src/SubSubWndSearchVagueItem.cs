/*
 * Fills one row of a user search result list with the user's name, level, rank text and icons, and
 * lets the viewer follow that user. Init wires the follow button once; SetData must run before any
 * click, because OnClick follows the user it stores.
 */
using IO.Operations;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubSubWndSearchVagueItem : BaseSubWndItem<WndSearchVagueItemMono>
{
    private UserInfo info;
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(mono.Btn_Follow, OnClick);
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SetData(UserInfo _info)
    {
        info = _info;
        CommonFunction.SetText(mono.Txt_Name, _info.RoleName);
        CommonFunction.SetText(mono.txtLvl, _info.RoleLevel.ToString());
        CommonFunction.SetText(mono.Txt_Rank, CommonFunction.GetRankShowDes(_info.PlayerRanking));
        CommonFunction.SetIcon(mono.Img_Icon, _info.RoleIcon);

        // The rank icon comes from the rank table entry looked up for this ranking, not from
        // CommonFunction.GetRankIconName.
        RefRank curRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(_info.PlayerRanking);
        CommonFunction.SetIcon(mono.Img_Rank, curRank.rankIconName);
        // The two buttons are always set as opposites from the same relation check on the user's
        // id.
        CommonFunction.SetObjActive(mono.Btn_Follow, !MgrRelation.Instance.HasIsRelationType(_info.Id, RelationType.Follow));
        CommonFunction.SetObjActive(mono.Btn_Followed, MgrRelation.Instance.HasIsRelationType(_info.Id, RelationType.Follow));

    }

    private void OnClick(GameObject obj)
    {
        List<RelationInfo> list = MgrRelation.Instance.GetRelationListByType(RelationType.Follow);
        // With 80 or more followed users the request is refused with a hint and both buttons stay
        // as they are.
        if (list.Count >= 80)
        {
            CommonFunction.ShowHint("TheRelationCountIsOver");
            return;
        }
        MgrRelation.Instance.ReqRelationtypeById(info.Id, RelationType.Follow);
        // Only the follow button is hidden here; the followed button is shown only when SetData
        // runs again.
        CommonFunction.SetObjActive(mono.Btn_Follow, false);

    }
}
