/*
 * Daily quest window. Opening it registers SetTasksInfo as MgrTasks' callback and requests the
 * task list. When the callback runs it refreshes the activity-score box, the pooled task rows, the
 * reset countdown and the daily sign-in sub-panel. A time delegate registered on open updates the
 * countdown and is removed on close. The box button claims the reward only once the activity score
 * reaches the target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WndDailyQuest : BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>
{
    // task项
    List<SubWndDailyQuest> list;
    // 每日签到
    SubWndDailyTask dayTask;
    // 滑动条初始长度
    float silderHeight;

    public SubWndDailyQuestGiftTips wndGiftTips;
    SubWndDailyQuestBookTips wndBookTips;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        silderHeight = mono.Sld_Slider.gameObject.GetComponent<RectTransform>().sizeDelta.x;

        list = new List<SubWndDailyQuest>();

        dayTask = new SubWndDailyTask();
        dayTask.Init(mono.Obj_DayTaskMono.gameObject);

        wndGiftTips = new SubWndDailyQuestGiftTips();
        wndGiftTips.Init(mono.Obj_GiftTips.gameObject);

        wndBookTips = new SubWndDailyQuestBookTips();
        wndBookTips.Init(mono.Obj_BookTips.gameObject);

        CommonFunction.SetButtonClick(mono.Btn_Close, (GameObject obj)
            =>
        {
            OnClose();
        });

        CommonFunction.SetButtonClick(mono.Btn_Open, GetBoxReward);

        CommonFunction.SetButtonClick(mono.Btn_Tips, (GameObject obj) =>
        {
            wndBookTips.Show();
        });

    }

    public override void OnOpen()
    {
        base.OnOpen();

        // The callback is set before the request so that the response can refresh this window.
        MgrTasks.Instance.TaskCallaback = SetTasksInfo;

        MgrTasks.Instance.RequestList2();

        // 设置倒计时
        MgrTimeDelegate.Instance.OnReginTimeDelegate(TimeDelegateType.TaskCountDownTime, RefreshTaskCountDown, 1, true);
    }

    public override void OnClose()
    {
        base.OnClose();

        // 每日任务 倒计时
        MgrTimeDelegate.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.TaskCountDownTime);
    }

    /// <summary>
    /// 播放打开动画
    /// </summary>
    public void PlayAnim()
    {
        mono.gameObject.GetComponent<Animator>().Play("Open");
    }

    public void SetTasksInfo()
    {
        RefreshActivityScore();

        RefreshTaskList();

        RefreshTaskCountDown();

        dayTask.SetData(MgrTasks.Instance.curDayTaskInfo);
    }

    /// <summary>
    /// 刷新每日签到的时间
    /// </summary>
    public void RefreshDayTaskTime()
    {
        dayTask.RefreshTime();
    }

    /// <summary>
    /// 刷新宝箱和进度条
    /// </summary>
    public void RefreshActivityScore()
    {
        CommonFunction.SetText(mono.Txt_CurBoxScore, MgrCurrency.Instance.ActivityScore.ToString());

        // Without a reward config, only the score text is updated. The slider, buttons, icons and
        // tips keep their previous state.
        if (MgrTasks.Instance.refTaskReward != null)
        {
            // 进度条
            float f = (float)MgrCurrency.Instance.ActivityScore / (float)MgrTasks.Instance.refTaskReward.TaskTagetScore;
            // Example: score 45 with target 100 gives 0.45 and shows the disabled button. Score
            // 120 gives 1.2, which is clamped to 1 and shows the open button instead. A positive
            // score against a target of 0 gives infinity, which also clamps to 1.
            if (f > 1)
            {
                f = 1f;
            }
            mono.Sld_Slider.value = f;

            CommonFunction.SetObjActive(mono.Btn_Disable, f != 1);
            CommonFunction.SetObjActive(mono.Btn_Open, f == 1);

            // 目标分数
            CommonFunction.SetText(mono.Txt_TagetBoxScore, MgrTasks.Instance.refTaskReward.TaskTagetScore.ToString());
            CommonFunction.SetText(mono.Txt_BoxName, MgrTasks.Instance.refTaskReward.TaskRewardName);

            // 刷新图标
            for (int i = 0; i < mono.Obj_BookIconList.Count; i++)
            {
                BookTypeInfo2 info = mono.Obj_BookIconList[i];
                // Only the icon whose bookId equals TaskRewardIcon is shown, and with no match
                // every icon is hidden.
                if (info.bookId == MgrTasks.Instance.refTaskReward.TaskRewardIcon)
                {
                    CommonFunction.SetObjActive(info.bookPrefab, true);
                }
                else
                {
                    CommonFunction.SetObjActive(info.bookPrefab, false);
                }
            }

            // tips
            wndBookTips.SetReward(MgrTasks.Instance.refTaskReward.TaskRewardShow);
        }
    }

    /// <summary>
    /// 刷新每日任务
    /// </summary>
    public void RefreshTaskList()
    {
        List<TaskInfo> taskList = MgrTasks.Instance.TasksList;

        int iTaskCount = taskList.Count;
        int iCurTaskCount = list.Count;
        // Rows beyond the existing count are created, existing rows are refilled, and extra rows
        // are hidden. Example: with 5 rows built and 3 tasks, rows 3 and 4 are hidden.
        for (int i = 0; i < iTaskCount; i++)
        {
            if (i > iCurTaskCount - 1)
            {
                // 创建一个任务
                GameObject obj = CommonFunction.GetItemWnd(mono.Obj_Grid.gameObject, mono.Obj_Item.gameObject);
                SubWndDailyQuest item = new SubWndDailyQuest();
                item.Init(obj);
                item.SetData(taskList[i]);
                item.Show();
                list.Add(item);
            }
            else
            {
                list[i].SetData(taskList[i]);
                list[i].Show();
            }
        }

        for (int i = iTaskCount; i < iCurTaskCount; i++)
        {
            list[i].Hide();
        }
    }

    /// <summary>
    /// 领取宝箱
    /// </summary>
    /// <param name="obj"></param>
    private void GetBoxReward(GameObject obj)
    {
        // The progress check is repeated here, so a click claims only when the score has reached
        // the target.
        if (MgrCurrency.Instance.ActivityScore >= MgrTasks.Instance.refTaskReward.TaskTagetScore)
        {
            MgrTasks.Instance.GetBoxReward();
        }
    }

    /// <summary>
    /// 刷新任务倒计时  任务倒计时和签到倒计时不是一个计时器
    /// </summary>
    private void RefreshTaskCountDown()
    {
        // Updated each time the TaskCountDownTime delegate registered in OnOpen fires.
        CommonFunction.SetText(mono.Txt_Time, CommonFunction.GetNextDayCountTime(0));
    }

}
