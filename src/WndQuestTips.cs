/*
 * Confirmation popup for swapping a task. OnTaskChange stores the task and shows its description.
 * Confirm sends that task's id to MgrTasks.ChangeTask and closes, while close and cancel only
 * close.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndQuestTips : BaseWndSingleton<WndQuestTips, WndQuestTipsMono>
{
    TaskInfo info;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        mono.isALLWnd = false;

        CommonFunction.SetButtonClick(mono.Btn_Close, (GameObject obj)
            =>
        {
            OnClose();
        });

        CommonFunction.SetButtonClick(mono.Btn_Cancel, (GameObject obj)
            =>
        {
            OnClose();
        });

        CommonFunction.SetButtonClick(mono.Btn_Confirm, (GameObject obj)
            =>
        {
            OnConfirm();
        });
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public void OnTaskChange(TaskInfo _info)
    {
        info = _info;
        CommonFunction.SetText(mono.Txt_TaskName, _info.refTasks.TaskDes);
    }

    /// <summary>
    /// 确认换任务
    /// </summary>
    private void OnConfirm()
    {
        // OnTaskChange must run first, because info is set only there.
        MgrTasks.Instance.ChangeTask(info.taskID);

        OnClose();
    }
}
