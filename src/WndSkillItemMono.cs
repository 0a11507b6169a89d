/*
 * Holds one skill row's name and icon, fragment texts and slider, a mask, free and not-free
 * markers with a countdown text, and the get and combine buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;

/// <summary>
/// 技能item
/// </summary>
public class WndSkillItemMono : BaseMono
{
    public Text skillName;
    public Image skillIcon;
    public GameObject skillTranslate;
    public GameObject skillObjCombine;
    public Text skillCurCount;
    public Text skillMaxCount;
    public Slider skillSlider;
    public GameObject skillFragSymbol;
    public GameObject Obj_Mask;
    public GameObject Obj_Free;
    public GameObject Obj_NotFree;
    public Text Text_FreeCountDownTime;

    //获取按钮
    public GameObject Obj_Get;
    public GameObject objCombine;
}
