/*
 * Renders a single reward entry as one icon-and-name panel. InitData first hides every name text
 * and icon panel, then parses the reward string with CommonFunction.GetRewardList. It keeps only
 * the first parsed reward and, by that reward's type, looks up the matching reference record. It
 * then turns on just the panel and name text for that kind of reward. The kept reward can be read
 * back through GetRewardItem. Because everything is reset at the start, one instance can be
 * re-initialised with a different reward, as SeasonRewardItem does with its pooled items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 事件奖励/活动奖励  控制   与Season奖励控件共用
/// </summary>
public class WndEventRewardItem : MonoBehaviour
{
    public Text txtName;                 //物品名称
    public Text txtHeroName;             //英雄名称
    public Text txtSkillName;            //技能名称
    public Text txtSkinName;             //皮肤名称

    public GameObject objPanelSkill;     //技能奖励
    /// <summary>
    /// Filled for Skill rewards; it is made visible through objPanelSkill, not toggled itself.
    /// </summary>
    public Image imgSkillIcon;

    public GameObject objPanelHero;      //英雄奖励
    public Image imgHeroIcon;

    public GameObject objPanelSkillPiece;//技能碎片
    /// <summary>
    /// Filled for skill-chip items; it is made visible through objPanelSkillPiece.
    /// </summary>
    public Image imgSkillPieceIcon;

    public GameObject objPanelHeroPiece; //英雄碎片
    public Image imgHeroPieceIcon;

    public Image FaceIcon;               //表情碎片图标
    public Image SkinIcon;               //皮肤图标
    public Image CoinImage;              //金币png图片
    public Text txtCount;                //物品数量


    //数据结构
    private RewardStruct _rewardItem;

    /// <summary>
    /// Returns the reward kept by the last InitData call that parsed at least one entry; a call
    /// that parses nothing leaves the earlier value in place.
    /// </summary>
    public RewardStruct GetRewardItem()
    {
        return _rewardItem;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="rewardStr"></param>
    public void InitData(string rewardStr)
    {
        // Every name text and icon panel is hidden so nothing from a previous reward survives;
        // txtCount is the only element not reset here.
        CommonFunction.SetObjActive(txtName.gameObject, false);
        CommonFunction.SetObjActive(txtHeroName.gameObject, false);
        CommonFunction.SetObjActive(txtSkillName.gameObject, false);
        CommonFunction.SetObjActive(txtSkinName.gameObject, false);
        CommonFunction.SetObjActive(objPanelSkill, false);
        CommonFunction.SetObjActive(objPanelHero, false);
        CommonFunction.SetObjActive(objPanelSkillPiece, false);
        CommonFunction.SetObjActive(objPanelHeroPiece, false);
        CommonFunction.SetObjActive(FaceIcon.gameObject, false);
        CommonFunction.SetObjActive(SkinIcon.gameObject, false);
        CommonFunction.SetObjActive(CoinImage.gameObject, false);
        // Only the first parsed entry is used, and any further entries in the same string are
        // ignored. A null or empty result leaves every panel hidden and txtCount showing its old
        // value.
        List<RewardStruct> rewardList = CommonFunction.GetRewardList(rewardStr);
        if (rewardList != null && rewardList.Count > 0)
        {
            RewardStruct rewardItem = rewardList[0];
            _rewardItem = rewardItem;
            // The count is written before the type switch, so it shows even when the lookup below
            // finds no record.
            CommonFunction.SetText(txtCount, rewardItem.Count.ToString());
            // Type is compared as an int against the RewardItemType values; an unlisted type leaves
            // only the count text visible.
            switch (rewardItem.Type)
            {
                // These currency-like types share the coin image and the generic name text, both
                // filled from the item table by ID.
                case (int)RewardItemType.Diamond:
                case (int)RewardItemType.Gold:
                case (int)RewardItemType.NameCardChageNum:
                case (int)RewardItemType.Key:
                case (int)RewardItemType.Charm:
                    RefItem refItemCoin = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(rewardItem.ID);
                    // If the item ID has no record, the reward shows only its count.
                    if (refItemCoin != null)
                    {
                        CommonFunction.SetObjActive(CoinImage.gameObject, true);
                        CommonFunction.SetObjActive(txtName.gameObject, true);
                        CommonFunction.SetIcon(CoinImage, refItemCoin.itemIcon);
                        CommonFunction.SetText(txtName, refItemCoin.itemName);
                    }
                    break;
                case (int)RewardItemType.Hero:
                    // Hero rewards use the hero table; a missing hero leaves only the count
                    // visible.
                    RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(rewardItem.ID);
                    if (refHero != null)
                    {
                        CommonFunction.SetObjActive(objPanelHero, true);
                        CommonFunction.SetObjActive(txtHeroName.gameObject, true);
                        CommonFunction.SetIcon(imgHeroIcon, refHero.heroIcon);
                        CommonFunction.SetText(txtHeroName, refHero.heroName);
                    }
                    break;
                case (int)RewardItemType.Skill:
                    RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(rewardItem.ID);
                    if (refSkill != null)
                    {
                        CommonFunction.SetObjActive(objPanelSkill, true);
                        CommonFunction.SetObjActive(txtSkillName.gameObject, true);
                        CommonFunction.SetIcon(imgSkillIcon, refSkill.skillIcon);
                        CommonFunction.SetText(txtSkillName, refSkill.skillName);
                    }
                    break;
                case (int)RewardItemType.Face:
                    RefExpression refExpression = BaseRefDataSingleton<RefExpressionList>.Instance.GetExpressionByExpressionId(rewardItem.ID);
                    if (refExpression != null)
                    {
                        CommonFunction.SetObjActive(FaceIcon.gameObject, true);
                        CommonFunction.SetObjActive(txtName.gameObject, true);
                        CommonFunction.SetIcon(FaceIcon, refExpression.expressionIcon);
                        CommonFunction.SetText(txtName, refExpression.expressionName);
                    }
                    break;
                // The three piece types are resolved through the item table, and the item's own
                // itemType picks the panel. HeroChip uses the hero piece panel and hero name text,
                // and SkillChip uses the skill piece panel and skill name text. Any other itemType
                // shows no panel.
                case (int)RewardItemType.HeroPiece:
                case (int)RewardItemType.SkillPiece:
                case (int)RewardItemType.FacePiece:
                    RefItem refItemPiece = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(rewardItem.ID);
                    if (refItemPiece != null)
                    {
                        if (refItemPiece.itemType == IO.Operations.ItemType.HeroChip)
                        {
                            //英雄碎片
                            CommonFunction.SetObjActive(objPanelHeroPiece, true);
                            CommonFunction.SetObjActive(txtHeroName.gameObject, true);
                            CommonFunction.SetIcon(imgHeroPieceIcon, refItemPiece.itemIcon);
                            CommonFunction.SetText(txtHeroName, refItemPiece.itemName);
                        }
                        else if(refItemPiece.itemType == IO.Operations.ItemType.SkillChip)
                        {
                            //技能碎片
                            CommonFunction.SetObjActive(objPanelSkillPiece, true);
                            CommonFunction.SetObjActive(txtSkillName.gameObject, true);
                            CommonFunction.SetIcon(imgSkillPieceIcon, refItemPiece.itemIcon);
                            CommonFunction.SetText(txtSkillName, refItemPiece.itemName);
                        }
                    }
                    break;
                case (int)RewardItemType.Skin:
                    // Skin rewards are resolved through the hero table by ID and show that hero's
                    // icon and name in the skin slots.
                    RefHero refHeroSkin = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(rewardItem.ID);
                    if (refHeroSkin != null)
                    {
                        CommonFunction.SetObjActive(SkinIcon.gameObject, true);
                        CommonFunction.SetObjActive(txtSkinName.gameObject, true);
                        CommonFunction.SetIcon(SkinIcon, refHeroSkin.heroIcon);
                        CommonFunction.SetText(txtSkinName, refHeroSkin.heroName);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 隐藏 从对象池拿出
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
