using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 皮肤商店item.
/// </summary>
public class WndShopItemSubSkinTradeMono : BaseMono
{
    public Image heroSkinIcon;
    public GameObject objPanelImage;
    public Text heroName;
    public Text heroSkinName;
    public GameObject objNew;
    public GameObject objLastTime;
    public Text txtLastTime;
    public GameObject objType;
    /// <summary>
    /// 可以购买
    /// </summary>
    public GameObject btnBuy;
    /// <summary>
    /// 显示字
    /// </summary>
    public Text txtBuy;
    /// <summary>
    /// 不可以购买
    /// </summary>
    public GameObject btnDisable;
    /// <summary>
    /// 就哪里可以获取
    /// </summary>
    public Text txtfrom;
    /// <summary>
    /// 已经拥有
    /// </summary>
    public GameObject txtHave;
    /// <summary>
    /// 限时
    /// </summary>
    public GameObject txtLimitTime;
    /// <summary>
    /// 限时活动
    /// </summary>
    public GameObject txtLimitEvent;
    /// <summary>
    /// 没有英雄
    /// </summary>
    public GameObject txtNoHero;
}
