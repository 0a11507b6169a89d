/*
 * Fills one normal-shop cell from a NormalTradeInfo and sends its buy button to the shop's
 * purchase sub-window. SetData compares owned and required chip counts into a progress value, sets
 * hadSkillOrHero, and then switches each status object on or off from those values. OnClick relies
 * on that stored state, so SetData must run before a click is handled.
 */
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;


/// <summary>
/// ConsumableTrade 将类型分开
/// 普通商店里面不同类型的窗口
/// 多个窗口适应同一套预制
/// </summary>
public class SubSubWndShopNormalTrade : BaseSubWndItem<WndShopItemSubNormalTradeMono>
{
	/// <summary>
/// 信息，用来保存每个正在显示着的窗口信息
/// </summary>
	private NormalTradeInfo info;
    /// <summary>
    /// 表示是否已拥有该英雄或技能
    /// </summary>
    private bool hadSkillOrHero;

	/// <summary>
    /// 界面初始化
	/// 依据顺序填充一个窗格
	/// </summary>
	/// <param name="_baseWnd"></param>
	public override void Init(GameObject _baseWnd)
	{
		base.Init(_baseWnd);
		// Clears the runtime listeners on the cell's own Button, so only the buy button reacts,
		// through the handler registered next.
		_baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();

	    CommonFunction.SetButtonClick(mono.btnBuy, OnClick);
	}
    /// <summary>
    /// 显示
    /// </summary>
	public override void Show()
	{
		base.Show();
	}

    /// <summary>
    /// 设置数据
    /// 按照类型显示不同的列表
    /// </summary>
    /// <param name="_info">信息</param>
    public void SetData(NormalTradeInfo _info)
	{
        info = _info;
		CommonFunction.SetText(mono.Txt_Name, _info.RefItem.itemName);

        CommonFunction.SetText(mono.Txt_Count, _info.NormalTradeCount.ToString());

        // Shows the total cost as unit price times quantity: a price of 20 with a count of 5
        // displays 100.
        CommonFunction.SetText(mono.Txt_Price, (_info.NormalTradePrice * _info.NormalTradeCount).ToString());

        // Price type 0 takes its icon from item record 1, and every other value uses item record
        // 2.
        if (_info.NormalTradePriceType == 0)
        {
			RefItem refPriceItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(1);
			CommonFunction.SetIcon(mono.Img_PriceType, refPriceItem.itemIcon);
        }
        else
        {
			RefItem refPriceItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(2);
			CommonFunction.SetIcon(mono.Img_PriceType, refPriceItem.itemIcon);
        }

        ItemInfo itemInfo = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_info.NormalTradeItemId);
        int itemCount = itemInfo == null ? 0 : itemInfo.count;
        CommonFunction.SetText(mono.Txt_CurCount, itemCount.ToString());

	    int itemMaxCount = 0;
        // Both chip images are hidden first so a reused cell does not keep the previous entry's
        // icon; only the matching branch below turns one back on.
        CommonFunction.SetObjActive(mono.imgSkill.gameObject, false);
        CommonFunction.SetObjActive(mono.imgHero.gameObject, false);
        // Skill and hero chips look up their exchange cost with the same NormalTradeItemId, and
        // any other item type leaves the required count at 0.
        if (_info.RefItem.itemType == ItemType.SkillChip)
        {
            RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(_info.NormalTradeItemId);
            itemMaxCount = refSkill.skillExchangeCost;
            CommonFunction.SetObjActive(mono.imgSkill.gameObject, true);
            CommonFunction.SetIcon(mono.imgSkill, _info.RefItem.itemIcon);
        }
        else if (_info.RefItem.itemType == ItemType.HeroChip)
        {
            RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_info.NormalTradeItemId);
            itemMaxCount = refHero.heroExchangeCost;
            CommonFunction.SetObjActive(mono.imgHero.gameObject, true);
            CommonFunction.SetIcon(mono.imgHero, _info.RefItem.itemIcon);
        }

	    CommonFunction.SetText(mono.Txt_CurMaxCount, itemMaxCount.ToString());


	    // Float division does not throw on a zero divisor but yields NaN or infinity, so the zero
	    // case is overwritten right after. Owning 30 of a required 50 gives 0.6.
	    float value = ((float) itemCount)/(float) itemMaxCount;
	    if (itemMaxCount == 0)
	    {
	        value = 0f;
	    }

        mono.Sld.value = value;
        CommonFunction.SetObjActive(mono.Obj_HadBuy, _info.NormalTradeHasBuy != 0);
        HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_info.NormalTradeItemId);
        SkillInfo skillInfo = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_info.NormalTradeItemId);
        // Both managers are queried with the same id, and finding either record counts as already
        // owned.
        hadSkillOrHero = (heroInfo != null || skillInfo != null);

        CommonFunction.SetObjActive(mono.Obj_HadHero, _info.NormalTradeHasBuy == 0 && heroInfo != null);
        CommonFunction.SetObjActive(mono.Obj_HadSkill, _info.NormalTradeHasBuy == 0 && skillInfo != null);

        CommonFunction.SetObjActive(mono.Sld.gameObject, _info.NormalTradeHasBuy == 0 && !hadSkillOrHero && value < 1.0f);
        CommonFunction.SetObjActive(mono.Obj_Count, _info.NormalTradeHasBuy == 0 && !hadSkillOrHero && value < 1.0f);
        // Warns that the purchase would overshoot the requirement: owning 45 of 50 and buying 10
        // gives 55 > 50 while progress is still 0.9.
        CommonFunction.SetObjActive(mono.Obj_Over, itemMaxCount > 0 && itemCount + _info.NormalTradeCount > itemMaxCount && value < 1.0f && _info.NormalTradeHasBuy == 0);
		CommonFunction.SetObjActive(mono.Obj_Full, value >= 1.0f && _info.NormalTradeHasBuy == 0 && !hadSkillOrHero);
        CommonFunction.SetObjActive(mono.objBg, _info.NormalTradeHasBuy != 0 || (!hadSkillOrHero && value < 1.0f));
        // The buy button appears only when the entry is unbought, not owned and below full
        // progress, which matches the checks OnClick repeats.
        CommonFunction.SetObjActive(mono.btnBuy, _info.NormalTradeHasBuy == 0 && !hadSkillOrHero && value < 1.0f);
	}

    private void OnClick(GameObject obj)
    {
        MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);

        // Checks run in order: owned, then already bought, then full progress read back from the
        // slider. The first match shows its hint and stops.
        if (hadSkillOrHero)
        {
            CommonFunction.ShowHint("CanNotBuy");
            return;
        }

        // 不可购买
        if (info.NormalTradeHasBuy == 1)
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

    /// <summary>
    /// 隐藏
    /// </summary>
	public override void Hide()
	{
		base.Hide();
	}
}
