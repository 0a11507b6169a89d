/*
 * Holds references for one mail attachment: chip and non-chip icons, count and name texts, and
 * frame and chip panels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邮箱物品
/// </summary>
public class WndMailDetailItemMono : BaseMono
{
    public Image Img_ChipIcon;

    public Image Img_NotChipIcon;

    public Text Txt_Count;

    public GameObject Obj_AllPanel;

    public GameObject Obj_HeroFrame;

    public GameObject Obj_SkillFrame;

    public GameObject Obj_ChipPanel;

    public Text Txt_Name;
}
