/*
 * Hides the object and all its children at Start, then shows them again after delayTime seconds
 * through DelayFunc.
 */
using UnityEngine;

/// <summary>
/// 延迟出现的功能?
/// </summary>
public class Delay : MonoBehaviour
{
    public float delayTime = 1f;
    void Start()
    {
        transform.gameObject.SetActiveRecursively(false);
        Invoke("DelayFunc", delayTime);
    }

    void DelayFunc()
    {
        transform.gameObject.SetActiveRecursively(true);
    }
}
