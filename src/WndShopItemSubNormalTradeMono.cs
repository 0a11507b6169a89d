/*
 * Holds one trade row's name and count, a progress slider with current and maximum texts, hero and
 * skill images, price and buy button, and the bought, owned and over markers. Both the
 * normal-trade and secret-trade panels use this type as their itemMono template.
 */
using IO.Operations;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 秘密商店与限时商店的item(共用).
/// </summary>
public class WndShopItemSubNormalTradeMono : BaseMono
{
    public Text Txt_Name;
    public Text Txt_Count;
    public GameObject Obj_Full;
    public Slider Sld;
    public Image imgSkill;
    public Image imgHero;
    public Text Txt_CurCount;
    public Text Txt_CurMaxCount;
    public GameObject Obj_Count;

    public Text Txt_Price;
    public Image Img_PriceType;
    public GameObject btnBuy;
    public GameObject objBg;

    public GameObject Obj_HadBuy;
    public GameObject Obj_HadHero;
    public GameObject Obj_HadSkill;
    public GameObject Obj_Over;
}
