/*
 * Holds references for one hero entry: name and icon, fragment progress with its counts and
 * symbol, a selection toggle and mask, a free-today display with its countdown, and obtained,
 * combinable and not-obtained markers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 英雄ITEM
/// </summary>
public class WndHeroItemMono : BaseMono 
{
    public Text heroName;

    public Image heroIcon;

    public GameObject heroTranslate;

    public GameObject heroObjCombine;

    public Text heroCurCount;

    public Text heroMaxCount;

    public Slider heroSlider;

    public GameObject heroFragSymbol;

    public GameObject Tog_Select;

    public GameObject Obj_Mask;          //英雄蒙板

    public GameObject Obj_Free;          //今日免费显示

    public GameObject Obj_NotFree;       //不显示今日英雄

    public Text Text_FreeCountDownTime;

    public GameObject Obj_Get;           //已经获得显示

    public GameObject objCombine;          //可以合成

    public GameObject objNoHave;          //没有获得

}
