/*
 * Fills one secret-shop cell, reusing the normal-trade prefab, from a SecretTradeInfo whose price
 * and reward are colon-separated strings. SetData parses those strings, asks MgrShop whether the
 * entry is bought, compares owned and required counts into a slider value and sets hadSkillOrHero.
 * OnClick checks that state and then opens the shop's buy sub-window with the stored info.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


/// <summary>
/// 秘密商店 里面窗口..
/// </summary>
public class SubSubWndShopSecretTrade : BaseSubWndItem<WndShopItemSubNormalTradeMono>
{
	private SecretTradeInfo info;
    private bool hadSkillOrHero;
    /// <summary>
    /// Comes from MgrShop.SecretTradeIsBuy rather than from a field on the info.
    /// </summary>
    private bool isBuy;

	public override void Init(GameObject _baseWnd)
	{
		base.Init(_baseWnd);
		// Removes runtime listeners from the cell's own Button so only the buy button handles
		// clicks.
		_baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        CommonFunction.SetButtonClick(mono.btnBuy, OnClick);
	}

	public override void Show()
	{
		base.Show();
	}

    public void SetData(SecretTradeInfo _info)
    {
        info = _info;
        isBuy = BaseMgrSingleton<MgrShop>.Instance.SecretTradeIsBuy(_info.SecretTradeId);
	    CommonFunction.SetText(mono.Txt_Name, _info.RefItem.itemName);

	    // Both strings need at least three colon-separated integer fields, or the indexing and
	    // int.Parse calls below throw. In the price, index 1 is the item id whose icon marks the
	    // price and index 2 is the unit price. In the reward, index 0 is the kind, index 1 the
	    // item id and index 2 the quantity.
	    string[] secretTradeCostStr = _info.SecretTradePrice.Split(':');
        string[] secretTradeFitParamSplit = _info.SecretTradeItemReward.Split(':');

        CommonFunction.SetText(mono.Txt_Count, secretTradeFitParamSplit[2]);
        // Total price is unit price times quantity: a price ending in 30 and a reward quantity of
        // 5 show 150.
        CommonFunction.SetText(mono.Txt_Price, (int.Parse(secretTradeCostStr[2]) * int.Parse(secretTradeFitParamSplit[2])).ToString());

        RefItem refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(secretTradeCostStr[1]));
        // An unknown price item id leaves the previous icon in place.
        if (refItem != null)
        {
            CommonFunction.SetIcon(mono.Img_PriceType, refItem.itemIcon);
        }

        ItemInfo itemInfo = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(int.Parse(secretTradeFitParamSplit[1]));
        int itemCount2 = itemInfo == null ? 0 : itemInfo.count;
        CommonFunction.SetText(mono.Txt_CurCount, itemCount2.ToString());

        int maxItemCount = 0;

        // Status objects and chip images are reset first because the cell can be refilled with
        // another entry.
        CommonFunction.SetObjActive(mono.Obj_HadSkill, false);
        CommonFunction.SetObjActive(mono.Obj_HadHero, false);
        CommonFunction.SetObjActive(mono.imgSkill.gameObject, false);
        CommonFunction.SetObjActive(mono.imgHero.gameObject, false);

        // Kind 6 is handled as a hero and 7 as a skill; other kinds keep max 0 and leave
        // hadSkillOrHero false.
        hadSkillOrHero = false;
        switch (int.Parse(secretTradeFitParamSplit[0]))
        {
            case 6:
                RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(int.Parse(secretTradeFitParamSplit[1]));
                maxItemCount = refHero.heroExchangeCost;
                HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(int.Parse(secretTradeFitParamSplit[1]));
                hadSkillOrHero = heroInfo != null;
                CommonFunction.SetObjActive(mono.Obj_HadHero, !isBuy && heroInfo != null);

                CommonFunction.SetObjActive(mono.imgHero.gameObject, true);
                CommonFunction.SetIcon(mono.imgHero, _info.RefItem.itemIcon);
                break;
            case 7:
                RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(int.Parse(secretTradeFitParamSplit[1]));
                maxItemCount = refSkill.skillExchangeCost;
                SkillInfo skillInfo = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(int.Parse(secretTradeFitParamSplit[1]));
                hadSkillOrHero = skillInfo != null;
                CommonFunction.SetObjActive(mono.Obj_HadSkill, !isBuy && skillInfo != null);

                CommonFunction.SetObjActive(mono.imgSkill.gameObject, true);
                CommonFunction.SetIcon(mono.imgSkill, _info.RefItem.itemIcon);
                break;
        }


        CommonFunction.SetText(mono.Txt_CurMaxCount, maxItemCount.ToString());


        // A zero required count makes the float division produce NaN or infinity, which is
        // replaced by 0 below. Owning 20 of 40 gives 0.5.
        float value = ((float)itemCount2) / (float)maxItemCount;
        if (maxItemCount == 0)
        {
            value = 0f;
        }
        mono.Sld.value = value;

        CommonFunction.SetObjActive(mono.Obj_HadBuy, isBuy);

        CommonFunction.SetObjActive(mono.Obj_Full, !isBuy && !hadSkillOrHero && value >= 1.0f);
        CommonFunction.SetObjActive(mono.btnBuy, !isBuy && !hadSkillOrHero && value < 1.0f);
        // Unlike the buy button, the background ignores isBuy and depends only on the entry being
        // not owned and below full.
        CommonFunction.SetObjActive(mono.objBg, !hadSkillOrHero && value < 1.0f);

        CommonFunction.SetObjActive(mono.Sld.gameObject, !isBuy && !hadSkillOrHero && value < 1.0f);
        CommonFunction.SetObjActive(mono.Obj_Count, !isBuy && !hadSkillOrHero && value < 1.0f);
        // Shows when owned plus the reward quantity would exceed the requirement, for example 38
        // owned plus 5 against a requirement of 40.
        CommonFunction.SetObjActive(mono.Obj_Over, maxItemCount > 0 && (itemCount2 + int.Parse(secretTradeFitParamSplit[2])) > maxItemCount && value < 1.0f && !isBuy);
    }

	public override void Hide()
	{
		base.Hide();
	}

    /// <summary>
    /// 点击购买
    /// </summary>
    /// <param name="go"></param>
    private void OnClick(GameObject go)
    {
        MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);

        // Same order as the normal cell: owned, then bought, then full progress read back from the
        // slider.
        if (hadSkillOrHero)
        {
            CommonFunction.ShowHint("CanNotBuy");
            return;
        }

        // 不可购买
        if (isBuy)
        {
            CommonFunction.ShowHint("SoldOut");
            return;
        }

        // 进度已满
        if (mono.Sld.value >= 1f)
        {
            CommonFunction.ShowHint("CanNotBuy");
            return;
        }

        WndShop wndShop = BaseWndSingleton<WndShop, WndShopMono>.Instance;
        wndShop.subWndBuy.Show();
        wndShop.subWndBuy.SetData(info);
    }
}
