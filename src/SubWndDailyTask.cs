/*
 * Shows the timed day task row: task index out of the total, a countdown, a progress slider, two
 * rewards and state markers. dayTaskTime drives the state: above 0 is the remaining time, 0 means
 * claimable, and -1 turns on the all-taken marker. SetData stores the info and renders everything.
 * RefreshTime re-renders only the time-dependent parts and reads MgrTasks.curDayTaskInfo, not the
 * stored field. The claim and tips buttons act on the info stored by SetData.
 */
using UnityEngine.UI;
using UnityEngine;

public class SubWndDailyTask : BaseSubWndItem<WndDailyTaskItemMono>
{
    /// <summary>
    /// Set by SetData and used by GetReward and TipsShow. It is not updated by RefreshTime.
    /// </summary>
    public DayTaskInfo curDayTaskInfo;
    #region 生命周期
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(mono.Btn_Get, GetReward);
        CommonFunction.SetButtonClick(mono.Btn_TipsShow, TipsShow);
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
    #endregion

    public void SetData(DayTaskInfo _info)
    {
        curDayTaskInfo = _info;
        CommonFunction.SetText(mono.Txt_CurCount, _info.refDayTask.DayTaskIndex.ToString());
        // The total shown is the size of the manager's day task list.
        CommonFunction.SetText(mono.Txt_AllCount, BaseMgrSingleton<MgrTasks>.Instance.dayTaskInfoList.Count.ToString());

        CommonFunction.SetObjActive(mono.Obj_GetText, _info.dayTaskTime == 0);
        CommonFunction.SetObjActive(mono.Obj_TimeText, _info.dayTaskTime > 0);
        CommonFunction.SetText(mono.Txt_Time, CommonFunction.GetShowStrBetweenTwoTime(_info.dayTaskTime));
        // The slider shows the elapsed fraction. With DayTaskTime 600 and 150 remaining, (600 -
        // 150) / 600 = 0.75. At 0 it is full, but the slider is hidden below.
        mono.Sld_Time.value = (float)(_info.refDayTask.DayTaskTime - _info.dayTaskTime)/(float)_info.refDayTask.DayTaskTime ;
        //奖励
        string[] temp = _info.refDayTask.DayTaskRewardList[0].Split(':');
        string[] temp2 = _info.refDayTask.DayTaskRewardList[1].Split(':');
        // In the first reward, hero and skill pieces get fixed icon names instead of a lookup.
        // Gold and unmatched types leave the icon unchanged.
        switch (int.Parse(temp[0]))
        {
            case (int)RefItemTypeEnum.DropItem:
            case (int)RefItemTypeEnum.FunctionItem:
            case (int)RefItemTypeEnum.Props:
                RefItem _item = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(temp[1]));
                if (_item != null)
                {
                    CommonFunction.SetIcon(mono.Img_ItemIcon, _item.itemIcon);
                }
                break;
            case (int)RefItemTypeEnum.HeroPiece:
                CommonFunction.SetIcon(mono.Img_ItemIcon, "Icon_Hero_Piece");
                break;
            case (int)RefItemTypeEnum.SkillPiece:
                CommonFunction.SetIcon(mono.Img_ItemIcon, "Icon_Skill_Piece");
                break;
            case (int)RefItemTypeEnum.GoldItem:
            default:
                break;
        }

        CommonFunction.SetText(mono.Txt_ItemCount, temp[2]);

        // Unlike the first reward, all six types, pieces included, go through the item list lookup
        // here.
        switch (int.Parse(temp2[0]))
        {
            case (int)RefItemTypeEnum.DropItem:
            case (int)RefItemTypeEnum.FunctionItem:
            case (int)RefItemTypeEnum.Props:
            case (int)RefItemTypeEnum.HeroPiece:
            case (int)RefItemTypeEnum.SkillPiece:
            case (int)RefItemTypeEnum.GoldItem:
                RefItem _item = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(temp2[1]));
                if (_item != null)
                {
                    CommonFunction.SetIcon(mono.Img_Item2Icon, _item.itemIcon);
                }
                break;
            default:
                break;
        }
        CommonFunction.SetText(mono.Txt_Item2Count, temp2[2]);


        // These three use the same states: -1 shows the all-taken marker, 0 shows the claim
        // button, and any nonzero value keeps the slider visible.
        CommonFunction.SetObjActive(mono.Obj_AllHadGet, _info.dayTaskTime == -1);
        CommonFunction.SetObjActive(mono.Btn_Get, _info.dayTaskTime == 0);
        CommonFunction.SetObjActive(mono.Sld_Time.gameObject, _info.dayTaskTime != 0);
    }


    public void RefreshTime()
    {
        // Reads the manager's current day task, which can differ from curDayTaskInfo if SetData
        // was given another one.
        DayTaskInfo _info = BaseMgrSingleton<MgrTasks>.Instance.curDayTaskInfo;

        CommonFunction.SetObjActive(mono.Obj_GetText, _info.dayTaskTime == 0);
        CommonFunction.SetObjActive(mono.Obj_TimeText, _info.dayTaskTime > 0);
        CommonFunction.SetText(mono.Txt_Time, CommonFunction.GetShowStrBetweenTwoTime(_info.dayTaskTime));
        mono.Sld_Time.value = (float)(_info.refDayTask.DayTaskTime - _info.dayTaskTime) / (float)_info.refDayTask.DayTaskTime;

        CommonFunction.SetObjActive(mono.Obj_AllHadGet, _info.dayTaskTime == -1);
        CommonFunction.SetObjActive(mono.Btn_Get, _info.dayTaskTime == 0);
        CommonFunction.SetObjActive(mono.Sld_Time.gameObject, _info.dayTaskTime != 0);

    }


    private void GetReward(GameObject obj)
    {
        // Claims by the DayTaskId of the info last given to SetData.
        BaseMgrSingleton<MgrTasks>.Instance.GetDayTaskReward(curDayTaskInfo.refDayTask.DayTaskId);
    }

    private void TipsShow(GameObject obj)
    {
        Vector3 objpos = mono.Btn_TipsShow.transform.position;
        BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.wndGiftTips.mono.transform.position = objpos;
        BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.wndGiftTips.Show();
        // As in the daily quest row, only the first reward entry is shown in the tips panel.
        BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.wndGiftTips.SetInfo(curDayTaskInfo.refDayTask.DayTaskRewardList[0]);
    }





}
