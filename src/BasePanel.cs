/*
 * Base for UI panels on game objects: opening and closing toggle the object's active state through
 * CommonFunction, Init sets the init flag, and subclasses supply data refresh and teardown.
 */
using UnityEngine;
public abstract class BasePanel : MonoBehaviour
{
    protected bool _isInit = false;


    public virtual void Init()
    {
        _isInit = true;
    }

    public virtual void OnOpen()
    {
        CommonFunction.SetObjActive(this.gameObject, true);
    }

    public virtual void OnClose()
    {
        CommonFunction.SetObjActive(this.gameObject, false);
    }

    public abstract void RefreshData();

    public abstract void Destroy();
}
