/*
 * Holds the shop purchase panel's references. These are the name, description and count texts, a
 * slider with current and maximum texts, and price with currency icon. It also holds the buy and
 * close buttons, markers for bought, owned hero, owned skill and over, and separate hero and skill
 * fragment views.
 */
using UnityEngine.UI;
using IO.Operations;
using UnityEngine;

/// <summary>
/// 购买物品界.
/// </summary>
public class WndShopItemBuyMono : BaseMono
{
    public Text Txt_Name;
    public Text txtDesc;
    public Text Txt_Count;
    public Text Txt_CurCount;
    public Text Txt_CurMaxCount;
    public GameObject Obj_Full;
    public Slider Sld;

    public GameObject Btn_Buy;
    public Text Txt_Price;
    public Image Img_PriceType;

    public GameObject Obj_HadBuy;
    public GameObject Btn_Close;//隐藏

    public GameObject Obj_Count;
    public GameObject Obj_HadHero;
    public GameObject Obj_HadSkill;
    public GameObject Obj_Over;

    #region 英雄碎片购买界面
    public GameObject objPieceHero;
    public Image imgPieceHero;
    #endregion

    #region 技能碎片购买界面
    public GameObject objPieceSkill;
    public Image imgPieceSkill;
    #endregion
}
