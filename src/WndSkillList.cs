/*
 * Skill picker for one combat slot (1 to 3), with tag filter toggles, a pooled list of
 * SubWndSkillListItem rows, and name and description of the current choice. SetInfo records the
 * slot and the starting skill, builds the filtered and sorted list, and reuses or creates rows.
 * Row clicks come back through SetCurRefSkillInfo. Save sends the choice to MgrHeroCombatConfig
 * only when it differs from the starting skill, and then closes. On close, the models in the hero
 * edit or robot match windows are shown again if those windows are open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using IO.Operations;
public class WndSkillList : BaseWndSingleton<WndSkillList, WndSkillListMono>
{
    /// <summary>
    /// Row pool. It only grows, and rows past the current result count are hidden.
    /// </summary>
    private List<SubWndSkillListItem> list;
    private RefSkill curRefSkill;
    /// <summary>
    /// The combat slot being edited. SaveSkill uses it to pick which update call to make.
    /// </summary>
    private int index;
    private SkillInfo curSkillInfo;
    /// <summary>
    /// The skill that was current when the picker opened. SaveSkill compares against it by
    /// reference.
    /// </summary>
    private SkillInfo rememberSkillInfo;
    /// <summary>
    /// The active tag filter. It lasts across openings because only OnInit resets it.
    /// </summary>
    private SkillTag _currSkillType;

    #region [Override]
    public override void OnInit(UnityEngine.GameObject _wnd)
    {
        base.OnInit(_wnd);
        _currSkillType = SkillTag.All;
        list = new List<SubWndSkillListItem>();
        CommonFunction.SetButtonClick(mono.Btn_Close, (GameObject obj) =>
        {
            OnClose(); ;
        });
        // The skill is saved before the window closes.
        CommonFunction.SetButtonClick(mono.Btn_Save, (GameObject obj) =>
        {
            SaveSkill();
            OnClose();
        });
        foreach (skillToggleInfo _toggle in mono.toggleList)
        {
            if (_toggle == null || _toggle.skillObj == null) continue;
            // A filter click rebuilds the list around the current choice. rememberSkillInfo is
            // saved and put back because SetInfo overwrites it. Without that, save would see the
            // current choice as unchanged and skip the update.
            CommonFunction.SetButtonClick(_toggle.skillObj, (GameObject _go) =>
            {
                _currSkillType = (SkillTag)_toggle.skillType;
                SkillInfo remembered = rememberSkillInfo;
                SetInfo(curSkillInfo, index);
                rememberSkillInfo = remembered;
            });
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();

        if (BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.IsShow)
        {
            BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.ShowModel(true);
        }

        if (BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.IsShow)
        {
            BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.ShowModel(true);
        }
    }

    #endregion

    /// <summary>
    /// Nothing is sent if the choice is the same object it was at opening. Slot values outside 1 to
    /// 3 send nothing.
    /// </summary>
    private void SaveSkill()
    {
        if (rememberSkillInfo == curSkillInfo)
        {
            return;
        }

        if (curSkillInfo != null)
        {
            if (index == 1)
            {
                BaseMgrSingleton<MgrHeroCombatConfig>.Instance.UpdateCombatSkill1(curSkillInfo.skillId);
            }
            else if(index == 2)
            {
                BaseMgrSingleton<MgrHeroCombatConfig>.Instance.UpdateCombatSkill2(curSkillInfo.skillId);
            }
            else if (index == 3)
            {
                BaseMgrSingleton<MgrHeroCombatConfig>.Instance.UpdateCombatSkill3(curSkillInfo.skillId);
            }
        }
    }

    /// <summary>
    /// _curInfo卡片对应的信息，_index，出战位置，1代表位置1，2代表位置2 ，3代表位置3
    /// </summary>
    /// <param name="_curInfo"></param>
    /// <param name="_index"></param>
    public void SetInfo(SkillInfo _curInfo, int _index)
    {


        // Only the toggle whose type matches the filter shows its highlight object.
        foreach (skillToggleInfo _toggle in mono.toggleList)
        {
            if (_toggle == null || _toggle.skillObj == null) continue;
            if (_toggle.skillType == _currSkillType)
            {
                CommonFunction.SetObjActive(_toggle.toggleObj, true);
            }
            else
            {
                CommonFunction.SetObjActive(_toggle.toggleObj, false);
            }
        }

        index = _index;
        CommonFunction.SetObjActive(mono.Obj_Title1, index == 1);
        CommonFunction.SetObjActive(mono.Obj_Title2, index == 2);
        CommonFunction.SetObjActive(mono.Obj_Title3, index == 3);
        // Rows are rebuilt from the skill manager's sorted list, passed through
        // MgrRandomHeroAndSkill.
        List<SkillInfo> newList = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillList(BaseMgrSingleton<MgrSkill>.Instance.GetSortList());
        List<SkillInfo> tmpList = new List<SkillInfo>();

        for (int i = 0; i < newList.Count; i++)
        {
            SkillInfo skillInfo = newList[i];
            if (skillInfo == null)
            {
                continue;
            }
            RefSkill curRef = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skillInfo.skillId);
            if (curRef == null)
            {
                continue;
            }
            // A tag matches when the skill's tag string contains the tag's name. All skips the
            // check.
            if (_currSkillType == SkillTag.All || curRef.tag.Contains(_currSkillType.ToString()))
            {
                skillInfo.SortNum = BaseRefDataSingleton<RefSkillList>.Instance.GetSortNum(curRef);
                tmpList.Add(skillInfo);
            }
        }

        // Sorted by SortNum, highest first. For example, 5 comes before 2.
        tmpList.Sort(delegate(SkillInfo RefSkill1, SkillInfo RefSkill2){return RefSkill2.SortNum.CompareTo(RefSkill1.SortNum);});
        int size = tmpList.Count;

        // _curInfo is dereferenced here, so it must not be null.
        rememberSkillInfo = _curInfo;
        SetCurRefSkillInfo(_curInfo.refSkill, _curInfo);

        int curSize = list.Count;
        // Existing rows are refreshed. New rows are made only past the pool's end. For example,
        // with a pool of 6 and 4 results, rows 0 to 3 are filled and rows 4 and 5 are hidden.
        for (int i = 0; i < size; i++)
        {
            if (i > curSize - 1)
            {
                GameObject go = CommonFunction.GetItemWnd(mono.Grid_Parents.gameObject, mono.Item_Prefabs.gameObject);
                SubWndSkillListItem item = new SubWndSkillListItem();
                item.Init(go);
                item.SetData(tmpList[i], _curInfo.refSkill.skillId);
                item.Show();
                list.Add(item);
            }
            else
            {
                list[i].SetData(tmpList[i], _curInfo.refSkill.skillId);
                list[i].Show();
            }
        }

        for (int i = size; i < curSize; i++)
        {
            list[i].Hide();
        }
    }

    /// <summary>
    /// Called by rows on click and by SetInfo. It updates the text and re-marks every pooled row,
    /// including hidden ones.
    /// </summary>
    public void SetCurRefSkillInfo(RefSkill _refSkill, SkillInfo _info)
    {
        curRefSkill = _refSkill;
        curSkillInfo = _info;
        CommonFunction.SetText(mono.Txt_Name, curRefSkill.skillName);
        CommonFunction.SetText(mono.Txt_Des, curRefSkill.skillDescribe);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetTog(curRefSkill.skillId);
        }
    }
}
