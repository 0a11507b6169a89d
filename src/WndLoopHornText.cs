/*
 * Scrolls one queued horn message across a strip and then closes itself. Each OnOpen reads the
 * first entry of MgrChat's _chatHornInfoList. It either drops the entry and closes, or counts one
 * more send, shows "roleName:sendMsg" and starts a coroutine. The coroutine moves the text left
 * until it has fully passed the background and closes the window when the tween completes.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class WndLoopHornText : BaseWndSingleton<WndLoopHornText, WndLoopHornTextMono>
{
    /// <summary>
    /// Text position captured at OnInit; every scroll starts from here.
    /// </summary>
    Vector3 StartPos;

    public WndLoopHornText()
    {
    }

    #region Base Method

    /// <summary>
    /// 窗口初始化
    /// </summary>
    /// <param name="_wnd"></param>
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        StartPos = mono.txtLoopContent.transform.localPosition;
    }

    /// <summary>
    /// 窗口打开执行方法
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
        
        OnData();
    }

    /// <summary>
    /// 窗口关闭执行方法
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
    }

    #endregion Base Method

    #region Init Method

    private void OnData()
    {
        if (BaseMgrSingleton<MgrChat>.Instance._chatHornInfoList.Count > 0)
        {
            ChatHornInfo temp = BaseMgrSingleton<MgrChat>.Instance._chatHornInfoList[0];

            if (temp == null)
            {
                BaseMgrSingleton<MgrChat>.Instance._chatHornInfoList.Remove( temp );
                OnClose();
            }
            else
            {
                //如果喇叭里面的内容发送次数超过远航限制次数  并且不是最后一条数据就从列表中直接移除
                if (BaseMgrSingleton<MgrChat>.Instance._chatHornInfoList.Count > 1 && temp.sendCount >= mono.loopLimitCount)
                {
                    // An entry at or past loopLimitCount is dropped without being shown, but only
                    // while another entry waits behind it. A lone entry keeps playing until
                    // loopMaxCount.
                    BaseMgrSingleton<MgrChat>.Instance._chatHornInfoList.Remove(temp);
                    OnClose();
                    return;
                }

                //发送次数<最大发送次数限制 就+1
                if (temp.sendCount < mono.loopMaxCount)
                {
                    // Example with loopMaxCount 3: a lone entry is shown on the opens where
                    // sendCount is 0, 1 and 2, and it is removed on the fourth open.
                    temp.sendCount++;

                    string text = temp.roleName + ":" + temp.sendMsg;
                    
                    CommonFunction.SetText(
                        mono.txtLoopContent,
                        text
                        );

                    mono.StartCoroutine(UpdateTextLoop());
                }
                else //大于最大发送远航限制次数则移除
                {
                    BaseMgrSingleton<MgrChat>.Instance._chatHornInfoList.Remove( temp );
                    // 没东西执行默认关闭执行
                    OnClose();
                }
            }
        }
        else
        {
            // 没东西执行默认关闭执行
            OnClose();
        }
    }

    IEnumerator UpdateTextLoop()
    {
        //强制让跑马灯文本满屏幕  在进行下一步计算
        mono.txtLoopContent.transform.localPosition = StartPos;
        yield return new WaitForSeconds(0.1f);

        // Distance is the text width plus the background width, read after the 0.1-second wait.
        // For example, text 600 and background 800 give 1400 units, and at loopSpeed 200 the
        // linear move takes 7 seconds.
        float Distance = mono.txtLoopContent.transform.GetComponent<RectTransform>().sizeDelta.x + mono.objBg.transform.GetComponent<RectTransform>().sizeDelta.x;
        float UseTime = Distance / mono.loopSpeed;
        // The text moves left by the full distance from its start position. The window closes when
        // the tween completes.
        mono.txtLoopContent.transform.DOLocalMoveX(mono.txtLoopContent.transform.localPosition.x - Distance, UseTime, false).SetEase(Ease.Linear).OnComplete(delegate {

            OnClose();

            return;
        });
    }

    #endregion Init Method
}
