/*
 * Window base with a lazily created singleton and a typed component T2 fetched from the window's
 * GameObject. OnInit must run first: it stores the GameObject and looks up the component. Opening
 * and closing toggle the GameObject and track isOpen. The window is added to or removed from MgrUi
 * only when the component's isALLWnd flag is set. OnOpen skips activation when the window is
 * already open, while OnMidOpen always activates it.
 */
using UnityEngine;

public abstract class BaseWndSingleton<T1, T2> : BaseWnd where T2 : BaseMono
{
    #region  单例模式不在维护

    private static T1 instance;
    public static T1 Instance
    {
        get
        {
            if (instance == null)
            {
                // Created with T1's parameterless constructor on first access; the same object is
                // returned afterward.
                instance = System.Activator.CreateInstance<T1>();
            }

            return instance;
        }
    }

    #endregion  单例模式不在维护

    public T2 mono;

    public bool IsShow
    {
        get
        {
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
            if (!isOpen)
            {
                wnd.gameObject.SetActive(true);
                // Only windows whose component sets isALLWnd take part in the UI manager's list.
                if (mono.isALLWnd)
                {
                    BaseMgrSingleton<MgrUi>.Instance.AddBaseWnd(this);
                }
                
            }
            isOpen = true;
        }
        else
        {
            // The warning names the type of the static singleton instance.
            Debug.LogWarning("未初始化" + BaseWndSingleton<T1, T2>.instance.GetType());
        }
    }

    public override  void OnMidOpen()
    {
        if (wnd != null)
        {
            wnd.gameObject.SetActive(true);
            isOpen = true;
            if (mono.isALLWnd)
            {
                BaseMgrSingleton<MgrUi>.Instance.AddBaseWnd(this);
            }
            
        }
        else
        {
            Debug.LogWarning("未初始化" + BaseWndSingleton<T1, T2>.instance.GetType());
        }
    }

    public override  void OnClose()
    {
        if (wnd != null)
        {
            wnd.gameObject.SetActive(false);
            isOpen = false;
            if (mono.isALLWnd)
            {
                BaseMgrSingleton<MgrUi>.Instance.DeleteBaseWnd(this);
            }
        }
    }

    public override void OnMidClose()
    {
        if (wnd != null)
        {
            wnd.gameObject.SetActive(false);
            isOpen = false;
            if (mono.isALLWnd)
            {
                BaseMgrSingleton<MgrUi>.Instance.DeleteBaseWnd(this);
            }
        }
    }

    public override void OnInit(GameObject _wnd)
    {
        wnd = _wnd;
        isOpen = false;
        // The open and close methods read mono.isALLWnd, so they depend on this lookup succeeding.
        mono = wnd.gameObject.GetComponent<T2>();
        if (mono == null)
        {
            DebugGame.LogError(wnd.name + "cannot find MonoScript");
            return;
        }
    }
}
