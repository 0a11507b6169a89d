using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 英雄皮肤购买界面
/// </summary>
public class WndHeroSkinBuyMono : BaseMono
{
    public GameObject btnClose;               //关闭按钮

    public Text heroSkinName;                 //英雄皮肤名称

    public GameObject objAnchors;             //英雄模型挂点  

    public Text txtSkinProperty;              //英雄皮肤获取描述

    public GameObject btnBuy;                 //购买按钮

    public GameObject objImageIcon;           //价格显示

    public Text txtBuyValue;                  //购买数值

    public GameObject objBg;                  //背景

    public GameObject objPanelLimitTime;      //限时

    public GameObject objPanelLimitEvent;     //限时活动

    public GameObject objPanelSeason;         //赛季英雄

    public Text txtSeason;                    //赛季英雄文字描述

    public GameObject objPanelNoHero;         //没有英雄
}
