/*
 * Holds the battle end window's fields: rank text and icon, star object lists split by star count,
 * reward texts, protect point texts, intro and close buttons, and a circular fill image with a
 * slider.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WndBattleEndMono : BaseMono
{
    public Text Txt_Rank;
    public Image Img_RankIcon;
    public List<GameObject> Obj_StarList;
    public List<GameObject> Obj_ThreeStarList;
    public List<GameObject> Obj_FourStarList;
    public List<GameObject> Obj_FiveStarList;
    public List<GameObject> Obj_SixStarList;
    public Text Txt_NoAutoReward;
    public Text Txt_StreakingReward;

    public GameObject Btn_Intro;
    public Text Txt_CurProtectPoint;
    public Text Txt_MaxProtectPoint;
    public Text Txt_AddProtectPoint;

    public GameObject Btn_Close;

    public Image Img_Circle_Silder;
    public Slider objSlider;
}
