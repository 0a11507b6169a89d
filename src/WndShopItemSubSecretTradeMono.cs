/*
 * Holds one limited shop row's name and count, a progress slider with current and maximum texts,
 * an icon, price with currency icon, and a bought marker.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 限时商店的item.
/// </summary>
public class WndShopItemSubSecretTradeMono : BaseMono
{
    public Text Txt_Name;
    public Text Txt_Count;
    public GameObject Obj_Full;
    public Slider Sld;
    public Image Img_Icon;
    public Text Txt_CurCount;
    public Text Txt_CurMaxCount;

    public Text Txt_Price;
    public Image Img_PriceType;

    public GameObject Obj_HadBuy;
}
