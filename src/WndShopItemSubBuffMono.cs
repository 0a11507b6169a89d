/*
 * Holds a buff shop row's name, info, icon, price with currency icon, and buy and time panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndShopItemSubBuffMono : BaseMono
{
    public Text Txt_Name;
    public Text Txt_Info;
    public Image Img_Icon;
    public Text Txt_Price;
    public Image Img_PriceType;

    public GameObject Panel_Buy;
    public GameObject Panel_Time;
}
