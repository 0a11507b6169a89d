/*
 * Asks whether to keep reconnecting. Each button passes the choice to WndMain.OnReConnectOp, true
 * for reconnect and false for cancel, and then closes the window.
 */
using UnityEngine;

public class WndReConnect : BaseWndSingleton<WndReConnect, WndReConnectMono>
{
    public WndReConnect()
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

        CommonFunction.SetButtonClick(
            mono.btnReconnect,
            OnReConnectClick
            );

        CommonFunction.SetButtonClick(
            mono.btnCancel,
            OnCancelClick
            );
    }

    /// <summary>
    /// 窗口打开执行方法
    /// </summary>
    public override void OnOpen()
    {
        // Opens and closes through the base OnMidOpen and OnMidClose instead of the plain OnOpen
        // and OnClose.
        base.OnMidOpen();
    }

    /// <summary>
    /// 窗口关闭执行方法
    /// </summary>
    public override void OnClose()
    {
        base.OnMidClose();
    }

    #endregion Base Method

    #region Click Method

    /// <summary>
    /// 继续重连
    /// </summary>
    /// <param name="obj">按钮GameObject</param>
    private void OnReConnectClick(GameObject obj)
    {
        // The choice is passed on to WndMain before this window closes.
        BaseWndSingleton<WndMain, WndMainMono>.Instance.OnReConnectOp(true);

        OnClose();
    }

    /// <summary>
    /// 取消
    /// </summary>
    /// <param name="obj">按钮GameObject</param>
    private void OnCancelClick(GameObject obj)
    {
        BaseWndSingleton<WndMain, WndMainMono>.Instance.OnReConnectOp(false);

        OnClose();
    }

    #endregion Click Method
}
