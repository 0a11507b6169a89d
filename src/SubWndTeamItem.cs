/*
 * Fills one member slot of the team screen with the member's name, rank text and icon, room-master
 * mark, ready state, three skill icons and a 3D hero model loaded through MgrModel. The row for
 * the logged-in player also shows the edit button and tells WndTeam which team buttons to show.
 * Only that row reacts to the ready and cancel handler the two buttons share. Each loaded model
 * destroys and replaces the one from the previous load, so refreshing the row does not stack
 * models under the anchor.
 */
using UnityEngine;
using IO.Operations;

public class SubWndTeamItem : BaseSubWndItem<WndTeamItemMono>
{
    int _userId;
    TeamItemInfo _itemInfo;

    /// <summary>
    /// Model instance created by the load callback in SetData; destroyed and replaced each time a
    /// new model arrives.
    /// </summary>
    GameObject model = null;

    public int GetUserId
    {
        get
        {
            return _userId;
        }
    }

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);

        CommonFunction.SetButtonClick(mono.editBtn, OnClickEdit);
        CommonFunction.SetButtonClick(mono.isReadyObj, OnClickReadyObj);
        CommonFunction.SetButtonClick(mono.isReadyCancelObj, OnClickReadyObj);
    }

    public void SetData(TeamItemInfo _info)
    {
        _itemInfo = _info;
        _userId = _info.userId;

        CommonFunction.SetText(mono.friendName, _info.roleName);
        CommonFunction.SetText(mono.friendLevel, CommonFunction.GetRankShowDes(_info.playerRanking));
        CommonFunction.SetText(mono.Txt_Rank, CommonFunction.GetRankShowDes(_info.playerRanking));
        CommonFunction.SetIcon(mono.Img_rank, CommonFunction.GetRankIconName(_info.playerRanking));

        // The member whose user id equals the room id is shown as room master. The same test
        // supplies the first argument to ShowBtnList for the local player.
        CommonFunction.SetObjActive(mono.Obj_RoomMaster, _info.userId == _info.roomId);

        if (_info.userId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
        {
            CommonFunction.SetObjActive(mono.editBtn, true);
            BaseWndSingleton<WndTeam, WndTeamMono>.Instance.ShowBtnList(_info.userId == _info.roomId, _info.IsReady);
        }
        else
        {
            CommonFunction.SetObjActive(mono.editBtn, false);
        }
        CommonFunction.SetObjActive(mono.Obj_Ready, _info.IsReady);
        CommonFunction.SetObjActive(mono.objTxtReady, _info.IsReady);
        CommonFunction.SetObjActive(mono.objTxtCancelReady, !_info.IsReady);

        SetSkillInfo();
        // The callback centres the model on the anchor at z -999 and scales it uniformly by
        // WndTeam's modelScale. It then moves every child to layer 5, Unity's built-in UI layer,
        // so the model renders with the interface. Its ModelMono component is disabled.
        BaseMgrSingleton<MgrModel>.Instance.GetModelObj(_info.heroModel, (UiModelItem item) =>
        {
            GameObject.Destroy(model);
            model = GameObject.Instantiate(item.obj) as GameObject;
            ModelMono modelScript = model.GetComponent<ModelMono>();
            modelScript.enabled = false;

            //播放动画
            modelScript.playerAni.SetTrigger("Attack");

            //改变父物体
            model.transform.SetParent(mono.Obj_ModelAnchors.transform);

            //改变位置与大小
            Vector3 v = model.transform.localPosition;
            v.z = -999;
            v.x = 0;
            v.y = 0;
            model.transform.localPosition = v;
            Vector3 tpV = model.transform.localScale;
            tpV.x = BaseWndSingleton<WndTeam, WndTeamMono>.Instance.mono.modelScale;
            tpV.y = BaseWndSingleton<WndTeam, WndTeamMono>.Instance.mono.modelScale;
            tpV.z = BaseWndSingleton<WndTeam, WndTeamMono>.Instance.mono.modelScale;
            model.transform.localScale = tpV;

            //处理层级
            Transform[] tempTransform = model.GetComponentsInChildren<Transform>();
            foreach (Transform item_ in tempTransform)
            {
                item_.gameObject.layer = 5;
            }
        });
    }

    public void SetSkillInfo()
    {
        // Skill ids are strings parsed with int.Parse, which throws on a non-numeric id. A null id
        // skips its slot and leaves that icon as it was.
        if (_itemInfo.skillId1 != null)
        {
            CommonFunction.SetIcon(mono.itemSkill_1, BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(int.Parse(_itemInfo.skillId1)).skillIcon);
        }
        if (_itemInfo.skillId2 != null)
        {
            CommonFunction.SetIcon(mono.itemSkill_2, BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(int.Parse(_itemInfo.skillId2)).skillIcon);
        }
        if (_itemInfo.skillId3 != null)
        {
            CommonFunction.SetIcon(mono.itemSkill_3, BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(int.Parse(_itemInfo.skillId3)).skillIcon);
        }
    }

    private void OnClickEdit(GameObject obj)
    {
        BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.OnOpen();
        BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.SetInfo();
        // The team models are hidden while the hero edit window is open.
        BaseWndSingleton<WndTeam, WndTeamMono>.Instance.ShowModel(false);
    }

    private void OnClickReadyObj(GameObject obj)
    {
        // Both ready buttons share this handler; clicks on another player's row send nothing.
        if (_itemInfo.userId != BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
        {
            return;
        }

        // The two buttons are told apart by GameObject name, so any other name sends no request.
        if (obj.name == "Button_ready")
        {
            BaseMgrSingleton<MgrTeam>.Instance.ReqSendReadyInfoToUser(true);
        }
        else if (obj.name == "Button_ready_cancel")
        {
            BaseMgrSingleton<MgrTeam>.Instance.ReqSendReadyInfoToUser(false);
        }

    }

    public void SetInfoReadyVisible()
    {
        // Hides the ready button only; the cancel button and the ready texts are left as they are.
        CommonFunction.SetObjActive(mono.isReadyObj, false);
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

    public void ShowModel(bool _isShow)
    {
        CommonFunction.SetObjActive(mono.Obj_ModelAnchors, _isShow);
    }

}
