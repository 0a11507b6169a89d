/*
 * Scrolls a single notice string once across a strip and closes when done. Opening the window
 * starts nothing; a caller passes the text to OnData, which sets it and runs the same reset, wait
 * and linear move as the horn window. The distance is the text width plus the background width,
 * and the duration is that distance divided by loopSpeed.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class WndLoopText : BaseWndSingleton<WndLoopText, WndLoopTextMono>
{
    Vector3 StartPos;

    public WndLoopText()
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
        // Captured once at init; every OnData scroll is reset to this position first.
        StartPos = mono.txtLoopContent.transform.localPosition;
    }

    /// <summary>
    /// 窗口打开执行方法
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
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

    public void OnData(string _noticeMsg)
    {
        CommonFunction.SetText(
            mono.txtLoopContent,
            _noticeMsg
            );

        mono.StartCoroutine(UpdateTextLoop());
    }

    IEnumerator UpdateTextLoop()
    {
        //强制让跑马灯文本满屏幕  在进行下一步计算
        mono.txtLoopContent.transform.localPosition = StartPos;
        yield return new WaitForSeconds(0.1f);

        float Distance = mono.txtLoopContent.transform.GetComponent<RectTransform>().sizeDelta.x + mono.objBg.transform.GetComponent<RectTransform>().sizeDelta.x;
        float UseTime = Distance / mono.loopSpeed;
        mono.txtLoopContent.transform.DOLocalMoveX(mono.txtLoopContent.transform.localPosition.x - Distance, UseTime, false).SetEase(Ease.Linear).OnComplete(delegate {

            OnClose();

            return;
        });
    }

    #endregion Init Method
}
