/*
 * Window base that tracks an open flag and registers with the UI manager. OnOpen runs OnInit the
 * first time, then activates the window and adds it to MgrUi only if it was not already open;
 * OnMidOpen always activates it and adds it. Both close methods deactivate the window, clear the
 * flag and remove it from MgrUi. When wnd is null, the open and close methods do nothing.
 */
using UnityEngine;

public class BaseWindowSingleton<T1> : BaseWnd
{
    protected bool _isInit;
    public bool IsShow
    {
        get
        {
            // Reads the GameObject's own active state rather than isOpen, so the two differ if the
            // object is toggled elsewhere.
            return wnd.activeSelf;
        }
    }

    public bool isOpen = false;

    /// <summary>
    /// 是否加入UI堆栈
    /// </summary>
    public bool isAddUiStack = true;


    public override void OnOpen()
    {
        if (wnd != null)
        {
            // A window that is already open is not added to the manager again.
            if (!isOpen)
            {
                if (!_isInit)
                {
                    // This OnInit is passed null and only resets isOpen, so wnd must already be
                    // assigned for the check above to pass.
                    this.OnInit(null);
                }
                _isInit = true;
                wnd.gameObject.SetActive(true);
                BaseMgrSingleton<MgrUi>.Instance.AddBaseWnd(this);
            }
            isOpen = true;
        }
        else
        {

        }
    }

    public override  void OnMidOpen()
    {
        if (wnd != null)
        {
            wnd.gameObject.SetActive(true);
            isOpen = true;
            BaseMgrSingleton<MgrUi>.Instance.AddBaseWnd(this);
        }
        else
        {
        }
    }

    public override  void OnClose()
    {
        if (wnd != null)
        {
            wnd.gameObject.SetActive(false);
            isOpen = false;
            BaseMgrSingleton<MgrUi>.Instance.DeleteBaseWnd(this);
        }
    }

    public override void OnMidClose()
    {
        if (wnd != null)
        {
            wnd.gameObject.SetActive(false);
            isOpen = false;
            BaseMgrSingleton<MgrUi>.Instance.DeleteBaseWnd(this);
        }
    }

    public override void OnInit(GameObject _wnd)
    {
        isOpen = false;
    }
}
