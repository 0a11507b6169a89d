using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 英雄详细界面
/// </summary>
public class WndHeroDetailMono : BaseMono
{
    public Text heroBackGround;               //背景名称

    public Text heroName;                     //英雄名称

    public Text heroDes;                      //英雄描述

    public Text currentFrag;                  //当前碎片

    public Text maxFrag;                      //碎片数量

    public GameObject symbolFragObj;          //碎片符号

    public Slider fragSlider;                 //碎片进度条

    public GameObject translateObj;           //英雄合成节点

    public GameObject btnClose;               //关闭按钮

    public GameObject btnGet;                 //获得按钮

    public GameObject btnUse;                 //使用按钮

    public GameObject btnBuy;                 //购买按钮

    public GameObject translateObj2;          //英雄合成节点2

    public GameObject Obj_Achors;             //英雄显示点

    public GameObject Btn_Left;               //英雄模型旋转 按钮  

    public GameObject Btn_Right;              //英雄模型旋转 按钮  

    /// <summary>
    /// Speed used by the left and right buttons to rotate the model.
    /// </summary>
    public float _modelChangeSpeed = 0.5f;    //英雄模型旋转速度

    /// <summary>
    /// The three star lists show the health, attack and skill ratings; each list is meant to be
    /// filled up to its rating.
    /// </summary>
    public List<GameObject> initHpList;       //英雄体力星星图标

    public List<GameObject> initApList;       //英雄攻击星星图标

    public List<GameObject> initSpList;       //英雄技巧星星图标


    public Image skillIcon;                   //主动技能图标

    public Text skillName;                    //主动技能名称

    public Text skillDes;                     //主动技能描述

    public Image passiveSkillIcon;            //被动技能图标

    public Text passiveSkillName;             //被动技能名称

    public Text passiveSkillDes;              //被动技能描述

    /// <summary>
    /// Scale applied to the hero model shown at Obj_Achors.
    /// </summary>
    public float modelScale;

    public GameObject objPanelHave;           //已经获得

    public GameObject objPanelSeason;         //赛季可获得

    public GameObject objPanelLimitEvent;     //限时活动

    public GameObject objPanelLimitTime;      //限时

    public GameObject objCurrency;            //钻石或者金币

    public Text txtCurrencyValue;             //钻石或者金币数值

    public GameObject objPanelUnknow;         //信息被隐藏形式             

    public GameObject objNoHero;              //不显示英雄
}
