/*
 * Skill window that lists active skills for one skill tag at a time. OnInit hooks each tab button
 * to set _currSkillType and rebuild the list. OnOpen subscribes to the skill refresh broadcast and
 * a countdown timer and builds the list once, and OnClose removes both. SetSkillList reuses a pool
 * of SubWndSkillItem rows that persists across calls.
 */
using UnityEngine;
using System.Collections.Generic;
using IO.Operations;

public class WndSkill : BaseWndSingleton<WndSkill, WndSkillMono>
{
    private List<SubWndSkillItem> list;
    private SkillTag _currSkillType;
    #region [Override]

    public override void OnInit(GameObject _wnd)
    {
        // Set before base.OnInit runs.
        isAddUiStack = false;

        base.OnInit(_wnd);
        foreach (skillToggleInfo _toggle in mono.toggleList)
        {
            if (_toggle == null || _toggle.skillObj == null) continue;
            // Each foreach iteration has its own _toggle variable, so every button's handler
            // captures its own tab.
            CommonFunction.SetButtonClick(_toggle.skillObj, (GameObject _go) =>
            {
                _currSkillType = (SkillTag)_toggle.skillType;
                SetSkillList();
            
            });
        }

        list = new List<SubWndSkillItem>();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshSkillInfo, RefreshInfo);

        // Drives RefreshCountDown until OnClose unregisters the same UIFreeSkillTime timer.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIFreeSkillTime, this.RefreshCountDown, 1, true);

        SetSkillList();
    }

    public override void OnClose()
    {
        base.OnClose();

        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshSkillInfo);

        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.UIFreeSkillTime);

    }
    #endregion
    #region [Method]

    public void SetSkillList()
    {
        foreach (skillToggleInfo _toggle in mono.toggleList)
        {
            if (_toggle == null || _toggle.skillObj == null) continue;
            // Only the selected tab's highlight object is shown. Until a tab is clicked,
            // _currSkillType keeps its default enum value.
            if (_toggle.skillType == _currSkillType)
            {
                CommonFunction.SetObjActive(_toggle.toggleObj, true);
            }
            else
            {
                CommonFunction.SetObjActive(_toggle.toggleObj, false);
            }
        }
        List<RefSkill> listInfo = BaseRefDataSingleton<RefSkillList>.Instance.GetSortList(MySkillType.ACTIVE, _currSkillType);
        int size = listInfo.Count;
        int curSize = list.Count;
        for (int i = 0; i < size; i++)
        {
            // Rows beyond the current pool are created under mono.grid, and earlier ones are
            // reused. With 5 pooled rows and 3 skills, rows 0–2 are refilled and rows 3–4 hidden
            // below; with 7 skills, 2 new rows are added.
            if (i > curSize - 1)
            {
                GameObject go = CommonFunction.GetItemWnd(mono.grid.gameObject, mono.prefab.gameObject);
                SubWndSkillItem item = new SubWndSkillItem();
                item.Init(go);
                item.SetData(listInfo[i]);
                item.Show();
                list.Add(item);
            }
            else
            {
                list[i].Show();
                list[i].SetData(listInfo[i]);
            }
        }
        for (int i = size; i < curSize; i++)
        {
            list[i].Hide();
        }
    }

    void RefreshInfo(params object[] _obj)
    {
        SetSkillList();
    }
    /// <summary>
    /// Runs on each timer tick and forwards to every pooled row, hidden ones included.
    /// </summary>
    void RefreshCountDown()
    {
        for(int i = 0; i < list.Count; i++)
        {
            list[i].RefreshCountDown();  
        }
    }
    #endregion
}
