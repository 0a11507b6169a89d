/*
 * Holds the wait screen's time and value texts, normal and guide loading objects with the guide
 * progress text, and a cancel button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 等待界面.
/// </summary>
public class WndWaitMono : BaseMono
{
    public Text Txt_Time;
    public Text Txt_Value;
    public GameObject objNormalLoading;
    public GameObject Obj_GuideLoading;
    public Text Txt_GuideLoadingValue;
    public GameObject btn_Cancel;
}
