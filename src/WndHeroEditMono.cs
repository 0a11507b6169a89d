/*
 * Holds the scene references for the hero edit screen. These cover the skill icons with their
 * select buttons, the active and passive skill texts with their detail panels, and separate hero
 * and skin lists, each with its own grid and item prefab. The screen also has a model mount with a
 * scale value and a list of category toggles. WndHeroEditToggleInfo is serialisable, so each
 * toggle's hero type and its objects can be set per entry in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 英雄编辑界面
/// </summary>
public class WndHeroEditMono : BaseMono
{
    public GameObject Btn_Close;                                //关闭按钮

    public Text Txt_Name;                                       //英雄主动技能名称

    public Text Txt_Des;                                        //英雄主动技能描述

    public Image Img_SkillIcon1;                                //攻击技能

    public Image Img_SkillIcon2;                                //体力技能

    public Image Img_SkillIcon3;                                //技巧技能

    public GameObject Btn_Skill1;                               //主动技能选择按钮

    public GameObject Btn_Skill2;                               //主动技能选择按钮

    public GameObject Btn_Skill3;                               //主动技能选择按钮

    public GridLayoutGroup Grid_HeroList;                       //英雄编辑界面挂载节点

    public WndHeroItemMono Obj_HeroPrefabs;                     //英雄预置体

    public GameObject Obj_MoblePos;                             //英雄模型 挂载节点

    /// <summary>
    /// A plain float set in the Inspector; nothing in this class applies it.
    /// </summary>
    public float ModelScale;                                    //turn面板模型的比例

    public Image Img_SkillSelf;                                 //英雄主动技能

    public Image Img_SkillPASSIVE;                              //英雄被动技能

    public Text Txt_SkillSelfName;                              //英雄主动技能名称

    public Text Txt_SkillSelfDes;                               //英雄主动技能描述

    public Text txtSkillPassiveName;                            //被动技能文字

    public Text txtSkillPassiveDes;                             //被动技能文字描述

    public GameObject objPanelActive;                           //英雄主动技能详细

    public GameObject objPanelPassive;                          //英雄被动技能详细

    public GameObject objHeroList;                              //英雄列表节点

    public GameObject objHeroSkinList;                          //英雄皮肤节点

    public Text txtHeroSkinDes;                                 //英雄皮肤获取描述

    public GameObject btnHeroObj;

    public GameObject btnHeroSkinObj;

    public GridLayoutGroup Grid_HeroSkinList;                   //英雄编辑界面挂载节点

    /// <summary>
    /// Uses the same WndHeroItemMono type as the hero prefab, so hero and skin entries share one
    /// item layout.
    /// </summary>
    public WndHeroItemMono Obj_HeroSkinPrefabs;                 //英雄皮肤预置体

    public GameObject objPanelProperty;                         //英雄属性

    //英雄toggle列表
    public List<WndHeroEditToggleInfo> toggleList;
}

/// <summary>
/// [Serializable] lets Unity show and save these entries inside toggleList.
/// </summary>
[Serializable]
public class WndHeroEditToggleInfo
{
    /// <summary>
    /// Hero category that this toggle entry stands for.
    /// </summary>
    public HeroToggleType heroType;
    public GameObject objToggle;
    /// <summary>
    /// The selected and white-text objects are per-toggle state visuals, stored alongside the
    /// toggle itself.
    /// </summary>
    public GameObject objSelect;
    public GameObject objTxtWhite;
}
