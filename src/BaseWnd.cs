/*
 * Abstract window contract: holds the window GameObject and declares init, open and close, plus
 * the mid-open and mid-close variants that subclasses implement.
 */
using UnityEngine;

public abstract class BaseWnd
{
    public GameObject wnd;

    public abstract void OnInit(GameObject _wnd);

    public abstract void OnOpen();

    public abstract void OnClose();

    public abstract void OnMidOpen();

    public abstract void OnMidClose();
}
