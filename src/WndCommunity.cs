/*
 * A window singleton whose init, open and close only call the base window behaviour and add
 * nothing of their own.
 */
using UnityEngine;

public class WndCommunity : BaseWndSingleton<WndCommunity, WndCommunityMono>
{

    #region 生命周期
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();
    }
    #endregion


}
