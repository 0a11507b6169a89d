/*
 * Fills one day cell of the eight-day sign-in grid from a config record. SetData hides every
 * reward panel and name label, then shows only those that match the first reward's type. It then
 * puts a mask on days before the user's sign count. The parent window builds these cells and
 * passes its press and release handlers through the three-argument Init. It later reads back the
 * cell's visible labels, sprites and Desc to fill its tip popup, so whatever SetData leaves active
 * is what the tip shows.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubWndEvent8DayItem : BaseSubWndItem<WndEvent8dayItemMono>
{
    /// <summary>
    /// Zero-based day position in the grid. It is compared with EventEightDaySign to choose the
    /// mask and day-label state.
    /// </summary>
    int index;
    RefEventEightDay refEightDay;

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
    }

    /// <summary>
    /// The handlers are registered on the cell's root object, so the GameObject they receive
    /// carries WndEvent8dayItemMono. The parent's DownClick depends on that.
    /// </summary>
    public void Init(GameObject window, EventTriggerListener.VoidDelegate DownClick, EventTriggerListener.VoidDelegate UpClick)
    {
        base.Init(window);

        EventTriggerListener.Get(mono.gameObject).onDown = DownClick;
        EventTriggerListener.Get(mono.gameObject).onUp = UpClick;
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_itemInfo"></param>
    public void SetData(RefEventEightDay _itemInfo, int _index)
    {
        index = _index;
        refEightDay = _itemInfo;

        // Everything is reset first because the parent reuses cells. A panel left on by a previous
        // reward type would otherwise stay visible.
        CommonFunction.SetObjActive(mono.Obj_Mask, false);
        CommonFunction.SetObjActive(mono.Obj_AllPanel, false);
        CommonFunction.SetObjActive(mono.ObjPanelHero, false);
        CommonFunction.SetObjActive(mono.ObjPanelPieceHero, false);
        CommonFunction.SetObjActive(mono.ObjPanelSkill, false);
        CommonFunction.SetObjActive(mono.ObjPanelPieceSkill, false);
        CommonFunction.SetObjActive(mono.objPanelCurrency, false);
        CommonFunction.SetObjActive(mono.imgFace.gameObject, false);
        CommonFunction.SetObjActive(mono.imgSkin.gameObject, false);
        CommonFunction.SetObjActive(mono.objPanelCurrency, false);
        CommonFunction.SetObjActive(mono.ImgType.gameObject, false);

        CommonFunction.SetObjActive(mono.Txt_Discription.gameObject, true);
        CommonFunction.SetObjActive(mono.txtHeroName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkillName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkinName.gameObject, false);

        // 标题
        CommonFunction.SetText(mono.Txt_Discription, refEightDay.title);
        // All four name labels get the same title. The reward type below decides which one is
        // visible; Txt_Discription stays visible for currency-like, face and league rewards.
        CommonFunction.SetText(mono.txtHeroName, refEightDay.title);
        CommonFunction.SetText(mono.txtSkillName, refEightDay.title);
        CommonFunction.SetText(mono.txtSkinName, refEightDay.title);

        // Example: index 0 gives 第1天 and index 7 gives 第8天.
        CommonFunction.SetText(mono.Txt_Title, "第" + (_index + 1) + "天");

        // item 描述
        mono.Desc = refEightDay.Descripe;

        // The tag icon is shown only when a tag name is set, and it is loaded from that name.
        if (!string.IsNullOrEmpty(refEightDay.Tag))
        {
            CommonFunction.SetObjActive(mono.ImgType.gameObject, true);
            mono.ImgType.sprite = CommonFunction.loadSprite(refEightDay.Tag);
        }

        // 奖励列表
        List<RewardStruct> rewardList = CommonFunction.GetRewardList(refEightDay.rewardList);
        // Only the first reward decides the display, and any further entries are ignored. A null
        // or empty list leaves every reward panel hidden.
        if (rewardList != null && rewardList.Count > 0)
        {
            RewardStruct reward = rewardList[0];
            switch (reward.Type)
            {
                // These five types share the currency panel. The icon comes from the item table
                // entry with reward.ID, and the count is shown as text.
                case (int)RewardItemType.Gold: // 金币
                case (int)RewardItemType.Diamond: // 钻石
                case (int)RewardItemType.Ability: // 能力值
                case (int)RewardItemType.ActivityScore: // 签到
                case (int)RewardItemType.Item: // 道具
                    {
                        CommonFunction.SetObjActive(mono.objPanelCurrency, true);

                        RefItem item = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(reward.ID);
                        mono.imgCurrencyType.sprite = CommonFunction.loadSprite(item.itemIcon);
                        mono.txtCurrencyValue.text = reward.Count.ToString();

                    }
                    break;
                // Hero and skill rewards swap the default description label for the matching name
                // label and clear the currency count text.
                case (int)RewardItemType.Hero: // 英雄
                    {
                        CommonFunction.SetObjActive(mono.ObjPanelHero, true);
                        RefHero hero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(reward.ID);
                        mono.imgHeroIcon.sprite = CommonFunction.loadSprite(hero.heroIcon);

                        CommonFunction.SetObjActive(mono.Txt_Discription.gameObject, false);
                        CommonFunction.SetObjActive(mono.txtHeroName.gameObject, true);
                        mono.txtCurrencyValue.text = string.Empty;
                    }
                    break;
                case (int)RewardItemType.Skill: // 技能
                    {
                        CommonFunction.SetObjActive(mono.ObjPanelSkill, true);
                        RefSkill skill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(reward.ID);
                        mono.imgSkillIcon.sprite = CommonFunction.loadSprite(skill.skillIcon);

                        CommonFunction.SetObjActive(mono.Txt_Discription.gameObject, false);
                        CommonFunction.SetObjActive(mono.txtSkillName.gameObject, true);
                        mono.txtCurrencyValue.text = string.Empty;
                    }
                    break;
                // Face rewards keep Txt_Discription visible and show only the face image.
                case (int)RewardItemType.Face: // 表情
                    {
                        CommonFunction.SetObjActive(mono.imgFace.gameObject, true);
                        RefExpression expression = BaseRefDataSingleton<RefExpressionList>.Instance.GetExpressionByExpressionId(reward.ID);
                        mono.imgFace.sprite = CommonFunction.loadSprite(expression.expressionIcon);
                    }
                    break;
                case (int)RewardItemType.HeroPiece: // 英雄碎片
                    {
                        CommonFunction.SetObjActive(mono.ObjPanelPieceHero, true);
                        RefItem item = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(reward.ID);
                        CommonFunction.SetObjActive(mono.Txt_Discription.gameObject, false);
                        CommonFunction.SetObjActive(mono.txtHeroName.gameObject, true);
                        mono.imgPieceHeroIcon.sprite = CommonFunction.loadSprite(item.itemIcon);
                    }
                    break;
                case (int)RewardItemType.SkillPiece: // 技能碎片
                    {
                        CommonFunction.SetObjActive(mono.ObjPanelPieceSkill, true);
                        RefItem item = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(reward.ID);
                        mono.imgPieceSkillIcon.sprite = CommonFunction.loadSprite(item.itemIcon);

                        CommonFunction.SetObjActive(mono.Txt_Discription.gameObject, false);
                        CommonFunction.SetObjActive(mono.txtSkillName.gameObject, true);
                    }
                    break;
                // League rewards, and any type not listed, show no reward panel; only the
                // description and the day label remain.
                case (int)RewardItemType.League: // 联盟
                    break;
                case (int)RewardItemType.Skin: // 皮肤
                    {
                        CommonFunction.SetObjActive(mono.imgSkin.gameObject, true);
                        RefSkinTrade item = BaseRefDataSingleton<RefSkinTradeList>.Instance.GetRefSkinTradeById(reward.ID);
                        mono.imgSkin.sprite = CommonFunction.loadSprite(item.skinIcon);

                        CommonFunction.SetObjActive(mono.Txt_Discription.gameObject, false);
                        CommonFunction.SetObjActive(mono.txtSkinName.gameObject, true);
                    }
                    break;
            }
        }

        // The day label is shown by default, and only the current-day branch below can hide it.
        CommonFunction.SetObjActive(mono.Txt_Title.gameObject, true);

        //1 < 2+1  第二天签了  第三天 没签
        if (index < MgrLogin.Instance.UserInfo.EventEightDaySign)
        {
            CommonFunction.SetObjActive(mono.Obj_Mask, true);
        }
        else if (index == MgrLogin.Instance.UserInfo.EventEightDaySign)
        {
            // The label is hidden and then restored when IsHadSign() is false. It ends hidden only
            // when IsHadSign() is true, which is the same case in which the parent window puts its
            // highlight on this cell.
            CommonFunction.SetObjActive(mono.Txt_Title.gameObject, false);
            if (!MgrEvent.Instance.IsHadSign())
            {
                CommonFunction.SetObjActive(mono.Txt_Title.gameObject, true);
            }

        }
    }

}
