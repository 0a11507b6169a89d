using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds the controls of the item detail popup; the name texts and panels match the reward types
/// that WndEventRewardItem shows.
/// </summary>
public class WndItemDetailMono : BaseMono
{
    /// <summary>
    /// 物品名称
    /// </summary>
    public Text txtItemName;

    /// <summary>
    /// 英雄名称
    /// </summary>
    public Text txtHeroName;

    /// <summary>
    /// 技能名称
    /// </summary>
    public Text txtSkillName;

    /// <summary>
    /// 皮肤名称
    /// </summary>
    public Text txtSkinName;

    /// <summary>
    /// 描述
    /// </summary>
    public Text Txt_Des;

    /// <summary>
    /// 关闭
    /// </summary>
    public GameObject objBgClose;

    /// <summary>
    /// 英雄物品
    /// </summary>
    public GameObject objPanelHero;

    /// <summary>
    /// 英雄物品图片
    /// </summary>
    public Image imgHero;

    /// <summary>
    /// 技能物品
    /// </summary>
    public GameObject objPanelSkill;

    /// <summary>
    /// The image shown inside the panel above.
    /// </summary>
    public Image imgSkill;

    /// <summary>
    /// 英雄碎片物品
    /// </summary>
    public GameObject objPanelPieceHero;

    public Image imgPieceHero;

    /// <summary>
    /// 技能碎片
    /// </summary>
    public GameObject objPanelPieceSkill;

    public Image imgPieceSkill;

    /// <summary>
    /// 表情
    /// </summary>
    public Image imgFace;

    /// <summary>
    /// 货币
    /// </summary>
    public Image imgCoin;

    /// <summary>
    /// 英雄皮肤
    /// </summary>
    public Image imgSkin;

    /// <summary>
    /// 其他物品
    /// </summary>
    public Image imgOtherItem;

}
