/*
 * Wraps a child window GameObject together with one component of type T found on it; Show, Hide
 * and Discard act on the GameObject itself.
 */
using UnityEngine;

public abstract class BaseSubWndItem<T>
{

    public GameObject baseWnd;
    public T mono;

    public virtual void Init(GameObject _baseWnd)
    {
        baseWnd = _baseWnd;
        // If the component is missing, an error is logged and mono stays null, but baseWnd is
        // already assigned, so Show and Hide still work.
        mono = baseWnd.GetComponent<T>();
        if (mono == null)
        {
            DebugGame.LogError(_baseWnd.name + " mono  connot find");
            return;
        }
    }

    public virtual void Show()
    {
        baseWnd.SetActive(true);
    }
    public virtual void Hide()
    {
        baseWnd.SetActive(false);
    }
    public virtual void Discard()
    {
        GameObject.Destroy(baseWnd);
    }
}
