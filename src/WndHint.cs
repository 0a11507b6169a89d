/*
 * Short-lived hint window: opening it registers a one-shot two-second timer that closes it, and
 * closing unregisters that timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndHint : BaseWndSingleton<WndHint, WndHintMono>
{
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
    }


    public override void OnOpen()
    {
        base.OnOpen();

        MgrTimeDelegate.Instance.OnReginTimeDelegate(TimeDelegateType.UIHintShow, this.OnClose, 2, false);
    }

    /// <summary>
    /// Opening comes first, which starts the close timer, and the text is set afterwards.
    /// </summary>
    public void OpenAndShow(string _content)
    {
        OnOpen();
        CommonFunction.SetText(mono.Txt_HintContent, _content);
    }

    public override void OnClose()
    {
        base.OnClose();
        MgrTimeDelegate.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.UIHintShow);
    }
}
