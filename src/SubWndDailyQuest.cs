/*
 * Shows one daily quest row and handles its three buttons. SetData stores the TaskInfo and renders
 * the description, target count, two reward icons with counts, a progress slider, and which of the
 * claim and refresh controls are visible. The handlers wired in Init all read that stored info.
 * Claiming goes to MgrTasks, refreshing opens WndQuestTips for a task change, and the tip button
 * fills the gift tips panel owned by the WndDailyQuest window. SetData must run before any click,
 * because until then info is null.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class SubWndDailyQuest : BaseSubWndItem<WndDailyQuestItemMono>
{
    /// <summary>
    /// Set only by SetData and read by every click handler, so it always reflects the last data
    /// rendered.
    /// </summary>
    TaskInfo info;
    #region 生命周期
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);  
        CommonFunction.SetButtonClick(mono.Btn_Get, OnGetReward);
        CommonFunction.SetButtonClick(mono.Btn_Refresh, OnChangeTask);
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

    #region 事件
    private void OnGetReward(GameObject obj)
    {
        BaseMgrSingleton<MgrTasks>.Instance.GetReward(info.taskID);
    }

    private void OnChangeTask(GameObject obj)
    {
        BaseWndSingleton<WndQuestTips, WndQuestTipsMono>.Instance.OnOpen();
        BaseWndSingleton<WndQuestTips, WndQuestTipsMono>.Instance.OnTaskChange(info);
    }

    private void TipsShow(GameObject obj)
    {
        Vector3 objpos = mono.Btn_TipsShow.transform.position;
        // The shared tips panel is moved onto the pressed button before it is shown and filled.
        BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.wndGiftTips.mono.transform.position = objpos;
        BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.wndGiftTips.Show();
        // Only the first reward entry is passed to the tips panel.
        BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.wndGiftTips.SetInfo(info.refTasks.RewardItemList[0]);
    }
    #endregion


    public void SetData(TaskInfo _info)
    {
        info = _info;
        CommonFunction.SetText(mono.Txt_Des, _info.refTasks.TaskDes);
        CommonFunction.SetText(mono.Txt_MaxCount, _info.refTasks.levelList[0].ToString());
        //奖励
        string[] temp = _info.refTasks.RewardItemList[0].Split(':');
        string[] temp2 = _info.refTasks.RewardItemList[1].Split(':');
        // Only the listed item types set an icon. For any other type, or an unknown item id, the
        // image keeps whatever icon it already had.
        switch (int.Parse(temp[0]))
        {
            case (int)RefItemTypeEnum.DropItem:
            case (int)RefItemTypeEnum.FunctionItem:
            case (int)RefItemTypeEnum.Props:
            case (int)RefItemTypeEnum.HeroPiece:
            case (int)RefItemTypeEnum.SkillPiece:
            case (int)RefItemTypeEnum.GoldItem:
                RefItem _item = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(temp[1]));
                if (_item != null)
                {
                    CommonFunction.SetIcon(mono.Img_ItemIcon, _item.itemIcon);
                }
                break;
        }
        CommonFunction.SetText(mono.Txt_ItemCount, temp[2]);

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
        }
        CommonFunction.SetText(mono.Txt_Item2Count, temp2[2]);


        // taskStatus is used as the progress count, and -1 is handled as its own state that turns
        // on the mask.
        int count = _info.taskStatus;
        // 是否完成 所有任务
        CommonFunction.SetObjActive(mono.Obj_Mask, count==-1);
        // 是否完成
        bool isFinish = count >= (_info.refTasks.levelList[0]);
        // Float division gives the slider fill. For example, status 3 with target 5 gives 0.6, and
        // status 5 gives 1.0 and counts as finished.
        float a = (float)count / _info.refTasks.levelList[0];
        mono.Sld_Slider.value = a;

        //刷新按钮和领取按钮
        CommonFunction.SetObjActive(mono.Btn_Get, isFinish);
        // A finished task swaps the slider and description for the claim button and its text.
        CommonFunction.SetObjActive(mono.Sld_Slider.gameObject, !isFinish);
        CommonFunction.SetObjActive(mono.Obj_GetText, isFinish);
        CommonFunction.SetObjActive(mono.Txt_Des.gameObject, !isFinish);
        // For status -1, the displayed current count is replaced by the target, so the row reads
        // full instead of "-1".
        if (_info.taskStatus == -1)
        {
            count = _info.refTasks.levelList[0];
        }
        CommonFunction.SetText(mono.Txt_CurCount, count.ToString());

        // Refresh is offered only while the task is unfinished and the player still has refresh
        // times left. With zero times left it is always hidden.
        if (BaseMgrSingleton<MgrCommonValue>.Instance.TaskRefreshTimes > 0)
        {
            CommonFunction.SetObjActive(mono.Btn_Refresh, !isFinish);
        }
        else
        {
            CommonFunction.SetObjActive(mono.Btn_Refresh,false);
        }
    }
}
