/// <summary>
/// The shop window and its tab panels. WndShop builds each sub-panel once in OnInit, then shows one
/// tab at a time by switching every tab's select marker and panel object off and turning the chosen
/// one back on. The list tabs keep a pool of row objects: rows are reused by index, new ones are
/// made only when the data list grows, and surplus rows are hidden. SubWndBuy is a detail popup
/// shared by normal and secret trades; whichever SetData overload ran last decides which purchase
/// OnBuy sends and which tab's RefreshList it hands to the shop manager as a callback. The normal
/// and secret trade tabs register timer delegates in Show and remove them in Hide.
/// </summary>
public class SubWndBuy : BaseSubWndItem<WndShopItemBuyMono> {
	private NormalTradeInfo normalinfo;
	private SecretTradeInfo secretInfo;
	/// <summary>
	/// curType records which SetData overload ran last, so OnBuy reads only the matching info field
	/// and ignores whatever the other one still holds.
	/// </summary>
	private BuyType curType;
	public SubWndBuy () {}
	/// <summary>
	/// Close only hides the popup; Buy routes to OnBuy.
	/// </summary>
	public override void Init (UnityEngine.GameObject _baseWnd) {
		base.Init (_baseWnd);
		CommonFunction.SetButtonClick(this.mono.Btn_Close, (UnityEngine.GameObject obj) => {
			this.Hide ();
		});
		CommonFunction.SetButtonClick(this.mono.Btn_Buy, new EventTriggerListener.VoidDelegate(this.OnBuy));
	}
	
	public override void Show () {
		base.Show ();
	}
	
	/// <summary>
	/// Fills the popup for a normal trade. The shown price is unit price times count, e.g. price 20
	/// and count 5 shows 100. The price icon is taken from item 1 when the price type is 0 and from
	/// item 2 for any other value.
	/// </summary>
	public void SetData (NormalTradeInfo _info) {
		this.normalinfo = _info;
		this.curType = BuyType.NormalTrade;
		CommonFunction.SetText(this.mono.Txt_Name, _info.RefItem.itemName);
		CommonFunction.SetText(this.mono.txtDesc, _info.RefItem.itemDescribe);
		CommonFunction.SetText(this.mono.Txt_Count, _info.NormalTradeCount.ToString());
		CommonFunction.SetText(this.mono.Txt_Price, (_info.NormalTradePrice * _info.NormalTradeCount).ToString());
		if(_info.NormalTradePriceType == 0) {
			RefItem refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(1);
			CommonFunction.SetIcon (this.mono.Img_PriceType, refItem.itemIcon);
		} else {
			RefItem refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(2);
			CommonFunction.SetIcon (this.mono.Img_PriceType, refItem.itemIcon);
		}
		ItemInfo info = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId (_info.NormalTradeItemId);
		// A missing ItemInfo is treated as owning none, so the owned count shows 0.
		int num = info == null ? 0 : info.count;
		CommonFunction.SetText (this.mono.Txt_CurCount, num.ToString ());
		CommonFunction.SetObjActive(this.mono.objPieceHero , false);
		CommonFunction.SetObjActive(this.mono.objPieceSkill , false);
		// maxCount stays 0 unless the item is a hero or skill chip; the Obj_Over and Obj_Full
		// checks below both require maxCount > 0, so they stay hidden for other items.
		int maxCount = 0;
		if(_info.RefItem.itemType == IO.Operations.ItemType.HeroChip) {
			CommonFunction.SetObjActive(this.mono.objPieceHero , true);
			CommonFunction.SetIcon (this.mono.imgPieceHero, _info.RefItem.itemIcon);
			// The hero and skill lookups use the trade's item id directly as the hero or skill id.
			RefHero hero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_info.NormalTradeItemId);
			maxCount = hero.heroExchangeCost;
		} else if(_info.RefItem.itemType == IO.Operations.ItemType.SkillChip) {
			CommonFunction.SetObjActive(this.mono.objPieceSkill , true);
			CommonFunction.SetIcon (this.mono.imgPieceSkill, _info.RefItem.itemIcon);
			RefSkill skill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(_info.NormalTradeItemId);
			maxCount = skill.skillExchangeCost;
		}
		CommonFunction.SetText (this.mono.Txt_CurMaxCount, maxCount.ToString ());
		// Slider fill is owned over cost, e.g. 30 owned with a cost of 60 gives 0.5.
		float v = (float)num / (float)maxCount;
		this.mono.Sld.value = v;
		// A non-zero NormalTradeHasBuy shows the bought marker and hides both the buy button and
		// the price icon.
		CommonFunction.SetObjActive (this.mono.Obj_HadBuy, _info.NormalTradeHasBuy != 0);
		CommonFunction.SetObjActive (this.mono.Btn_Buy, _info.NormalTradeHasBuy == 0);
		CommonFunction.SetObjActive (this.mono.Img_PriceType.gameObject, _info.NormalTradeHasBuy == 0);
		bool isHad = false;
		// Both lookups use the same id, and owning either the hero or the skill counts as had,
		// which hides the progress slider and count group.
		HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo (_info.NormalTradeItemId);
		SkillInfo skillInfo = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo (_info.NormalTradeItemId);
		isHad = heroInfo != null || skillInfo != null;
		CommonFunction.SetObjActive (this.mono.Obj_HadHero, heroInfo != null);
		CommonFunction.SetObjActive (this.mono.Obj_HadSkill, skillInfo != null);
		CommonFunction.SetObjActive (this.mono.Sld.gameObject , !isHad);
		CommonFunction.SetObjActive (this.mono.Obj_Count, !isHad);
		// Obj_Over shows when buying would pass the cost: 55 owned, trade count 10, cost 60 gives
		// 65 > 60. It must be set before the description toggle below, which reads its activeSelf.
		CommonFunction.SetObjActive (this.mono.Obj_Over, maxCount > 0 && num + _info.NormalTradeCount > maxCount);
		CommonFunction.SetObjActive (this.mono.txtDesc.gameObject, !this.mono.Obj_Over.activeSelf);
		// Obj_Full needs not bought, not owned, a cost above 0 and an owned count already at or
		// past it, e.g. 60 owned of 60.
		CommonFunction.SetObjActive (this.mono.Obj_Full, _info.NormalTradeHasBuy == 0 && !isHad && maxCount > 0 && !(maxCount > num));
	}
	
	/// <summary>
	/// Secret trades store price and reward as colon-separated strings. Field 1 is read as an item
	/// id and field 2 as a count, and the reward's field 0 picks hero handling for 6 and skill
	/// handling for 7. For price "a:3:50" and reward "6:1001:2", the count shows 2 and the price
	/// shows 100.
	/// </summary>
	public void SetData (SecretTradeInfo _info) {
		this.secretInfo = _info;
		this.curType = BuyType.SecretTrade;
		string[] pricelist = _info.SecretTradePrice.Split (new char[1] {
			':'
		});
		string[] rewardlist = _info.SecretTradeItemReward.Split (new char[1] {
			':'
		});
		CommonFunction.SetText (this.mono.Txt_Name, _info.RefItem.itemName);
		CommonFunction.SetText (this.mono.txtDesc, _info.RefItem.itemDescribe);
		CommonFunction.SetText (this.mono.Txt_Count, rewardlist [2].ToString ());
		CommonFunction.SetText (this.mono.Txt_Price, (int.Parse (pricelist [2].ToString ()) * int.Parse (rewardlist [2].ToString ())).ToString ());
		RefItem refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID (int.Parse (pricelist [1].ToString ()));
		// When the price item is not found, the icon keeps whatever the popup showed before.
		if (refItem != null) {
			CommonFunction.SetIcon (this.mono.Img_PriceType, refItem.itemIcon);
		}
		ItemInfo info = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId (int.Parse (rewardlist [1].ToString ()));
		RefItem refCurItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID (int.Parse (rewardlist [1].ToString ()));
		int num = info == null ? 0 : info.count;
		CommonFunction.SetText (this.mono.Txt_CurCount, num.ToString ());
		int maxCount = 0;
		bool isHad = false;
		// All hero and skill markers are cleared first, so a reward type other than 6 or 7 leaves
		// them hidden and maxCount at 0.
		CommonFunction.SetObjActive (this.mono.Obj_HadHero, false);
		CommonFunction.SetObjActive (this.mono.Obj_HadSkill, false);
		CommonFunction.SetObjActive (this.mono.objPieceHero, false);
		CommonFunction.SetObjActive (this.mono.objPieceSkill, false);
		switch (int.Parse (rewardlist [0].ToString ())) {
		case 6:
			RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId (int.Parse (rewardlist [1].ToString ()));
			maxCount = refHero.heroExchangeCost;
			HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo (int.Parse (rewardlist [1].ToString ()));
			isHad = heroInfo != null;
			CommonFunction.SetObjActive (this.mono.Obj_HadHero, heroInfo != null);
			CommonFunction.SetObjActive (this.mono.objPieceHero, true);
			CommonFunction.SetIcon (this.mono.imgPieceHero, refCurItem.itemIcon);
			break;
		case 7:
			RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId (int.Parse (rewardlist [1].ToString ()));
			maxCount = refSkill.skillExchangeCost;
			SkillInfo skillInfo = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo (int.Parse (rewardlist [1].ToString ()));
			isHad = skillInfo != null;
			CommonFunction.SetObjActive (this.mono.Obj_HadSkill, skillInfo != null);
			CommonFunction.SetObjActive (this.mono.objPieceSkill, true);
			CommonFunction.SetIcon (this.mono.imgPieceSkill, refCurItem.itemIcon);
			break;
		}
		CommonFunction.SetText (this.mono.Txt_CurMaxCount, maxCount.ToString ());
		float v = (float)num / (float)maxCount;
		this.mono.Sld.value = v;
		// isBuy is fixed at false here, so for secret trades the bought marker stays hidden and
		// the buy button and price icon are always shown.
		bool isBuy = false;
		CommonFunction.SetObjActive (this.mono.Obj_HadBuy, isBuy);
		CommonFunction.SetObjActive (this.mono.Btn_Buy, !isBuy);
		// With maxCount > 0, v >= 1 is the same test as owned count >= cost used in the normal
		// trade overload.
		CommonFunction.SetObjActive (this.mono.Obj_Full, !isBuy && !isHad && maxCount > 0 && v >= 1);
		CommonFunction.SetObjActive (this.mono.Img_PriceType.gameObject, !isBuy);
		CommonFunction.SetObjActive (this.mono.Sld.gameObject, !isHad);
		CommonFunction.SetObjActive (this.mono.Obj_Count, !isHad);
		// Same overflow test as for normal trades, using the reward's count field as the amount
		// bought.
		CommonFunction.SetObjActive (this.mono.Obj_Over, maxCount > 0 && num + int.Parse (rewardlist [2].ToString ()) > maxCount);
		CommonFunction.SetObjActive (this.mono.txtDesc.gameObject, !this.mono.Obj_Over.activeSelf);
	}

	/// <summary>
	/// Sends the purchase for the trade SetData last recorded, then sets the manager's callback to
	/// the matching tab's RefreshList for the manager to invoke. The popup hides at once instead of
	/// waiting for a reply.
	/// </summary>
	private void OnBuy (UnityEngine.GameObject Obj) {
		if (this.curType == BuyType.NormalTrade) {
			BaseMgrSingleton<MgrShop>.Instance.BuyNormalTrade (this.normalinfo.NormalTradeId);
			BaseMgrSingleton<MgrShop>.Instance.NormalTradeBuyCallBack = new System.Action (BaseWndSingleton<WndShop, WndShopMono>.Instance.subWndNormalTrade.RefreshList);
		} else {
			BaseMgrSingleton<MgrShop>.Instance.BuySecretTrade (this.secretInfo.SecretTradeId);
			BaseMgrSingleton<MgrShop>.Instance.SecretTradeBuyCallBack = new System.Action (BaseWndSingleton<WndShop, WndShopMono>.Instance.subWndSecretTrade.RefreshList);
		}
		this.Hide ();
	}
	
	public override void Hide () {
		base.Hide ();
	}
}

/// <summary>
/// Confirmation popup for refreshing the normal trade list: SetData opens it with the remaining
/// times and cost, and the refresh button sends the request.
/// </summary>
public class SubWndConfirm : BaseSubWndItem<WndShopItemConfirmMono> {
	public SubWndConfirm () {}

	public override void Init (UnityEngine.GameObject _baseWnd) {
		base.Init (_baseWnd);
		CommonFunction.SetButtonClick(this.mono.Btn_Close, (UnityEngine.GameObject obj) => {
			this.Hide ();
		});
		CommonFunction.SetButtonClick(this.mono.Btn_Refresh, new EventTriggerListener.VoidDelegate(this.Refresh));
	}

	public override void Show () {
		base.Show ();
	}
	
	public override void Hide () {
		base.Hide ();
	}

	/// <summary>
	/// Calls Show itself, so SetData alone opens the popup. A price of 0 swaps the price text for
	/// the free marker.
	/// </summary>
	public void SetData (int times, int price) {
		this.Show ();
		CommonFunction.SetText (this.mono.Txt_Times, times.ToString());
		CommonFunction.SetText (this.mono.Txt_price, price.ToString());
		CommonFunction.SetObjActive(this.mono.Obj_Free, price == 0);
		CommonFunction.SetObjActive(this.mono.Txt_price.gameObject, price != 0);
	}

	/// <summary>
	/// Requests a normal trade refresh, points the refresh callback at the normal trade tab's
	/// RefreshList, then closes.
	/// </summary>
	private void Refresh (UnityEngine.GameObject obj) {
		BaseMgrSingleton<MgrShop>.Instance.RefreshNormalTrade ();
		BaseMgrSingleton<MgrShop>.Instance.NormalTradeRefreshCallBack = new System.Action (BaseWndSingleton<WndShop, WndShopMono>.Instance.subWndNormalTrade.RefreshList);
		this.Hide ();
	}
}

public class SubWndShopBuffItem : BaseSubWndItem<WndShopItemSubBuffMono> {
	public SubWndShopBuffItem () {}

	public override void Init (UnityEngine.GameObject _baseWnd) {
		base.Init (_baseWnd);
	}

	public override void Show () {
		
	}

	public void SetData (NormalTradeInfo _info) {}

	public override void Hide () {
		base.Hide ();
	}
}

public class SubWndShopNormalTrade : BaseSubWndItem<WndShopItemNormalTradeMono> {
	/// <summary>
	/// Row pool: entry i shows normalTradeList[i], and entries past the current list length stay
	/// created but hidden.
	/// </summary>
	private System.Collections.Generic.List<SubSubWndShopNormalTrade> subList;
	/// <summary>
	/// Cost of the next refresh, cached by RefreshList and reused by ReFreshTime and Refresh. A
	/// value of 0 shows the free marker, and -1 hides the refresh button and shows the disabled
	/// marker.
	/// </summary>
	private int refreshCost;

	public SubWndShopNormalTrade () {}

	public override void Init (UnityEngine.GameObject _baseWnd) {
		base.Init (_baseWnd);
		this.subList = new System.Collections.Generic.List<SubSubWndShopNormalTrade>();
		CommonFunction.SetButtonClick(this.mono.Btn_Refresh, new EventTriggerListener.VoidDelegate(this.Refresh));
	}

	/// <summary>
	/// Draws the list and registers ReFreshTime with the time manager under UINormalTradeTime with
	/// interval 1.0, which Hide removes by the same type. It then calls ReFreshTime once so the
	/// countdown text is filled straight away.
	/// </summary>
	public override void Show () {
		base.Show ();
		RefreshList ();
		BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate (TimeDelegateType.UINormalTradeTime, new TimeDelegateItem.DelegateMethod (this.ReFreshTime), 1.0, true);
		ReFreshTime ();
	}

	public void RefreshList () {
		// The cost is looked up for refresh number times-used + 1, and the remaining count is the
		// cost table's length minus times used. With 5 entries and 2 used, it shows 3 left and the
		// cost for refresh 3.
		refreshCost = BaseRefDataSingleton<RefRefreshCostList>.Instance.GetNormalTradeRefreshCost (BaseMgrSingleton<MgrCommonValue>.Instance.NormalTradeRefreshTimes + 1);
		CommonFunction.SetText (this.mono.Txt_CurRefrshCount, (BaseRefDataSingleton<RefRefreshCostList>.Instance.refList.Count - BaseMgrSingleton<MgrCommonValue>.Instance.NormalTradeRefreshTimes).ToString ());
		CommonFunction.SetText (this.mono.Txt_MaxRefreshCount, BaseRefDataSingleton<RefRefreshCostList>.Instance.refList.Count.ToString());
		CommonFunction.SetText (this.mono.Txt_RefreshCost, refreshCost.ToString ());
		CommonFunction.SetObjActive (this.mono.Btn_Refresh, refreshCost != -1);
		CommonFunction.SetObjActive (this.mono.Txt_RefreshCost.gameObject, refreshCost != 0);
		CommonFunction.SetObjActive (this.mono.Obj_Free, refreshCost == 0);
		CommonFunction.SetObjActive (this.mono.Obj_RefreshDisable, refreshCost == -1);
		// Last toggle of the cost text, so it decides the final state: shown only when the cost is
		// neither 0 nor -1.
		CommonFunction.SetObjActive (this.mono.Txt_RefreshCost.gameObject, refreshCost != -1 && refreshCost != 0);
		// Pool sync: rows below the old pool size are reused, and only indices past it get a new
		// object from GetItemWnd with Obj_Grid and the itemMono template. With pool 4 and list 6,
		// rows 0–3 are reused and 2 are added; with pool 6 and list 3, rows 3–5 are hidden.
		int _count = BaseMgrSingleton<MgrShop>.Instance.normalTradeList.Count;
		int _curCount = this.subList.Count;
		for (int i = 0 ; i < _count ; i++) {
			if (i > _curCount - 1) {
				UnityEngine.GameObject _obj = CommonFunction.GetItemWnd (this.mono.Obj_Grid.gameObject, this.mono.itemMono.gameObject);
				SubSubWndShopNormalTrade sub = new SubSubWndShopNormalTrade ();
				sub.Init (_obj);
				sub.Show ();
				sub.SetData (BaseMgrSingleton<MgrShop>.Instance.normalTradeList [i]);
				this.subList.Add (sub);
			} else {
				this.subList [i].Show ();
				this.subList [i].SetData (BaseMgrSingleton<MgrShop>.Instance.normalTradeList [i]);
			}
		}
		for (int j = _count ; j < _curCount ; j++) {
			this.subList [j].Hide ();
		}
	}

	/// <summary>
	/// Opens the confirm popup with the remaining refresh count and the cached refreshCost, so the
	/// cost shown is the one from the latest RefreshList.
	/// </summary>
	private void Refresh (UnityEngine.GameObject obj) {
		BaseWndSingleton<WndShop, WndShopMono>.Instance.subWndConfirm.SetData (BaseRefDataSingleton<RefRefreshCostList>.Instance.refList.Count - BaseMgrSingleton<MgrCommonValue>.Instance.NormalTradeRefreshTimes,refreshCost);
	}

	/// <summary>
	/// Timer tick: updates the countdown text and reapplies the refresh controls from the cached
	/// refreshCost without looking the cost up again.
	/// </summary>
	private void ReFreshTime () {
		CommonFunction.SetText (this.mono.Txt_Time, CommonFunction.GetNextDayCountTime (0));
		CommonFunction.SetObjActive (this.mono.Btn_Refresh, refreshCost != -1);
		CommonFunction.SetObjActive (this.mono.Obj_Free, refreshCost == 0);
		CommonFunction.SetObjActive (this.mono.Obj_RefreshDisable, refreshCost == -1);
		CommonFunction.SetObjActive (this.mono.Txt_RefreshCost.gameObject, refreshCost != -1 && refreshCost != 0);
	}

	/// <summary>
	/// Removes the timer that Show registered; the type is cast to int for the unregister call.
	/// </summary>
	public override void Hide () {
		base.Hide ();
		BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate ((int)TimeDelegateType.UINormalTradeTime);
	}
}

/// <summary>
/// Rows come from the recharge reference table rather than a manager list, and they are rebuilt on
/// each Show with the same reuse-and-hide pool.
/// </summary>
public class SubWndShopPurchase : BaseSubWndItem<WndShopItemPurchaseMono> {
	public System.Collections.Generic.List<SubSubWndShopPurchase> purchaseItemList;

	public SubWndShopPurchase () {
	}
	
	public override void Init (UnityEngine.GameObject _baseWnd) {
		base.Init (_baseWnd);
		this.purchaseItemList = new System.Collections.Generic.List<SubSubWndShopPurchase> ();
	}
	
	public override void Show () {
		base.Show ();
		int _count = BaseRefDataSingleton<RefReChargeList>.Instance.refList.Count;
		int _curCount = this.purchaseItemList.Count;
		for (int i = 0 ; i < _count ; i++) {
			if (i > _curCount - 1) {
				UnityEngine.GameObject _obj = CommonFunction.GetItemWnd (this.mono.Obj_Grid.gameObject, this.mono.itemMono.gameObject);
				SubSubWndShopPurchase sub = new SubSubWndShopPurchase ();
				sub.Init (_obj);
				sub.Show ();
				sub.SetData(BaseRefDataSingleton<RefReChargeList>.Instance.refList[i]);
				this.purchaseItemList.Add (sub);
			} else {
				this.purchaseItemList [i].Show ();
				this.purchaseItemList [i].SetData(BaseRefDataSingleton<RefReChargeList>.Instance.refList[i]);
			}
		}
		for (int i = _count ; i < _curCount ; i++) {
			this.purchaseItemList [i].Hide ();
		}
	}
	
	public override void Hide () {
		base.Hide ();
	}
}

/// <summary>
/// Secret trade tab: the list comes from the shop manager, and a countdown to
/// SecretTradeRefreshTime runs while the tab is shown.
/// </summary>
public class SubWndShopSecretTrade : BaseSubWndItem<WndShopItemSecretTradeMono> {
	private System.Collections.Generic.List<SubSubWndShopSecretTrade> subList;

	public SubWndShopSecretTrade () {
	}
	
	public override void Init (UnityEngine.GameObject _baseWnd) {
		base.Init (_baseWnd);
		this.subList = new System.Collections.Generic.List<SubSubWndShopSecretTrade>();
	}
	
	/// <summary>
	/// Sets the countdown text immediately, then registers ReFreshTime under UISecretTradeTime with
	/// interval 1.0 so it is updated afterwards.
	/// </summary>
	public override void Show () {
		base.Show ();
		RefreshList ();
		int time = 0;
		CommonFunction.SetText (this.mono.Txt_Time, CommonFunction.GetTimeEndTwoTime (BaseMgrSingleton<MgrCommonValue>.Instance.SecretTradeRefreshTime, out time));
		BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate (TimeDelegateType.UISecretTradeTime, new TimeDelegateItem.DelegateMethod (this.ReFreshTime), 1.0, true);
	}

	public void RefreshList () {
		int _count = BaseMgrSingleton<MgrShop>.Instance.secretTradeList.Count;
		int _curCount = this.subList.Count;
		for (int i = 0 ; i < _count ; i++) {
			if (i > _curCount - 1) {
				UnityEngine.GameObject _obj = CommonFunction.GetItemWnd (this.mono.Obj_Grid.gameObject, this.mono.itemMono.gameObject);
				SubSubWndShopSecretTrade sub = new SubSubWndShopSecretTrade ();
				sub.Init (_obj);
				sub.Show ();
				sub.SetData (BaseMgrSingleton<MgrShop>.Instance.secretTradeList [i]);
				this.subList.Add (sub);
			} else {
				this.subList [i].Show ();
				this.subList [i].SetData (BaseMgrSingleton<MgrShop>.Instance.secretTradeList [i]);
			}
		}
		for (int i = _count ; i < _curCount ; i++) {
			this.subList [i].Hide ();
		}
	}

	/// <summary>
	/// Each tick recomputes the countdown, and once the out value is 0 or below it asks the manager
	/// to refresh the secret list. It asks again on every tick for as long as the out value stays
	/// at or below 0.
	/// </summary>
	private void ReFreshTime () {
		int time = 0;
		CommonFunction.SetText (this.mono.Txt_Time, CommonFunction.GetTimeEndTwoTime (BaseMgrSingleton<MgrCommonValue>.Instance.SecretTradeRefreshTime, out time));
		if (time <= 0) {
			BaseMgrSingleton<MgrShop>.Instance.RefreshSecretTrade ();
		}
	}

	/// <summary>
	/// WndShop calls this on close and before every tab switch, so the secret countdown is
	/// unregistered whenever the tab is left.
	/// </summary>
	public override void Hide () {
		base.Hide ();
		BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate ((int)TimeDelegateType.UISecretTradeTime);
	}
}

public class SubWndShopSkinTrade : BaseSubWndItem<WndShopItemSkinTradeMono> {
	private System.Collections.Generic.List<SubSubWndShopSkinTrade> subList;

	public SubWndShopSkinTrade () {
	}
	
	/// <summary>
	/// Each tab's click handler passes that tab's own _skinType, because a foreach variable is
	/// captured per iteration.
	/// </summary>
	public override void Init (UnityEngine.GameObject _baseWnd) {
		base.Init (_baseWnd);
		this.subList = new System.Collections.Generic.List<SubSubWndShopSkinTrade> ();
		foreach (WndShopSkinTabItem _tog in this.mono.togList) {
			CommonFunction.SetButtonClick(_tog.Tog, (UnityEngine.GameObject obj) => {				
				OnClickTogChange(_tog._skinType);
			});
		}
	}
	
	public override void Show () {
		base.Show ();
		// Every Show resets the filter to ALL, whatever tab was chosen before.
		OnClickTogChange(ShopSkinType.ALL);
	}

	public override void Hide () {
		base.Hide ();
	}

	private void RefreshList (ShopSkinType _shopSkinType) {
		// Rows are filled from GetSortList for the chosen type, using the same reuse-and-hide pool
		// as the other tabs.
		System.Collections.Generic.List<RefSkinTrade> _list = BaseRefDataSingleton<RefSkinTradeList>.Instance.GetSortList (_shopSkinType);
		int _count = _list.Count;
		int _curCount = this.subList.Count;
		for (int i = 0 ; i < _count ; i++) {
			RefSkinTrade _listTmp = _list[i];
			if (i > _curCount - 1) {
				UnityEngine.GameObject _obj = CommonFunction.GetItemWnd (this.mono.objGrid.gameObject, this.mono.itemMono.gameObject);
				SubSubWndShopSkinTrade sub = new SubSubWndShopSkinTrade ();
				sub.Init (_obj);
				sub.Show ();
				sub.SetData (_listTmp);
				this.subList.Add (sub);
			} else {
				this.subList [i].Show ();
				this.subList [i].SetData (_listTmp);
			}
		}
		for (int i = _count ; i < _curCount ; i++) {
			this.subList [i].Hide ();
		}
	}

	/// <summary>
	/// Marks only the tab whose type matches the argument, clears the rest, then redraws the rows
	/// for that type.
	/// </summary>
	public void OnClickTogChange (ShopSkinType _skinType) {
		foreach (WndShopSkinTabItem _tog in this.mono.togList) {
			if (_skinType == _tog._skinType) {
				CommonFunction.SetObjActive(_tog.Obj_Select,true);
			} else {
				CommonFunction.SetObjActive(_tog.Obj_Select,false);
			}
		}
		RefreshList(_skinType);
	}
}

public class WndShop : BaseWndSingleton<WndShop, WndShopMono> {
	public SubWndShopPurchase subWndPurchase;
	public SubWndShopNormalTrade subWndNormalTrade;
	public SubWndShopSecretTrade subWndSecretTrade;
	public SubWndShopSkinTrade subWndSkinTrade;
	public SubWndBuy subWndBuy;
	public SubWndConfirm subWndConfirm;
	public UnityEngine.Animator Anim;
	/// <summary>
	/// Set only through OpenToSecret. OnClose copies it, clears the field, then invokes the copy,
	/// so it runs once, and a callback that opens the shop again can set a new one.
	/// </summary>
	private System.Action closeAction;

	public WndShop () {}

	public override void OnInit (UnityEngine.GameObject _wnd) {
		base.OnInit (_wnd);
		
		CommonFunction.SetButtonClick(this.mono.Btn_Close, (UnityEngine.GameObject obj) => {
			this.OnClose ();
		});
		// Each toggle passes its own GameObject, and OnRankValueChanged picks the panel by that
		// object's name.
		foreach (WndShopTabItemMono tog in this.mono.Tog_List) {
			tog.Tog.onValueChanged.AddListener ((bool isOn) => {
				this.OnRankValueChanged(isOn, tog.gameObject);
			});
		}
		// Sub-panels are created once here and reached through the singleton elsewhere; OnBuy and
		// Refresh call subWndNormalTrade.RefreshList this way, so these must exist before those
		// run.
		this.subWndPurchase = new SubWndShopPurchase();
		this.subWndPurchase.Init (this.mono.PurchaseMono.gameObject);
		this.subWndNormalTrade = new SubWndShopNormalTrade ();
		this.subWndNormalTrade.Init (this.mono.NormalTradeMono.gameObject);
		this.subWndSecretTrade = new SubWndShopSecretTrade ();
		this.subWndSecretTrade.Init (this.mono.SecretTradeMono.gameObject);
		this.subWndSkinTrade = new SubWndShopSkinTrade ();
		this.subWndSkinTrade.Init (this.mono.skinTradeMono.gameObject);
		this.subWndBuy = new SubWndBuy ();
		this.subWndBuy.Init (this.mono.BuyMono.gameObject);
		this.subWndConfirm = new SubWndConfirm ();
		this.subWndConfirm.Init (this.mono.confirmMono.gameObject);
		this.Anim = this.mono.gameObject.GetComponent<UnityEngine.Animator> ();
	}

	/// <summary>
	/// The default open selects tab 1, the normal trade tab, and registers the currency and
	/// hero-info broadcasts that OnClose removes.
	/// </summary>
	public override void OnOpen () {
		base.OnOpen ();
		this.UpdateCurrency ();
		for (int i = 0 ; i < this.mono.Tog_List.Count ; i++) {
			CommonFunction.SetObjActive(this.mono.Tog_List[i].Obj_Select,false);
			CommonFunction.SetObjActive(this.mono.Tog_List[i].Obj_MonoPanel,false);
		}
		// Tog_List indexes follow the switch in OnRankValueChanged: 0 purchase, 1 trade, 2 secret,
		// 3 skin, 4 other.
		CommonFunction.SetObjActive(this.mono.Tog_List[1].Obj_Select,true);
		CommonFunction.SetObjActive(this.mono.Tog_List[1].Obj_MonoPanel,true);
		this.subWndNormalTrade.Show ();
		MgrBroadCast.ReginBroadCast (BroadCastType.UIRefreshShopCurrency, new BroadCastItem.DelegateMethod (UpdateCurrency));
		MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshHeroInfo, new BroadCastItem.DelegateMethod(this.RefreshInfo));
	}

	/// <summary>
	/// The secret trade panel is hidden here so its timer is unregistered when the window closes.
	/// </summary>
	public override void OnClose () {
		base.OnClose ();
		this.subWndSecretTrade.Hide ();
		MgrBroadCast.UnReginBroadCast (BroadCastType.UIRefreshShopCurrency);
		MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshHeroInfo);
		if (this.closeAction != null) {
			System.Action ac = this.closeAction;
			this.closeAction = null;
			ac ();
		}
	}
	/// <summary>
	/// On a hero-info broadcast, re-runs the skin tab's Show, which resets its filter to ALL and
	/// redraws.
	/// </summary>
	private void RefreshInfo(params object[] _obj){
		this.subWndSkinTrade.Show ();
	}

	/// <summary>
	/// Plays the Open state on the Animator fetched in OnInit.
	/// </summary>
	public void PlayAnim () {
		this.Anim.Play ("Open");
	}

	/// <summary>
	/// Opens straight onto the secret tab. The close action is added with +=; OnClose runs it once
	/// and clears it. Only the currency broadcast is registered on this path.
	/// </summary>
	public void OpenToSecret (System.Action closeAc) {
		base.OnOpen ();
		this.closeAction += closeAc;
		this.UpdateCurrency ();
		for (int i = 0 ; i < this.mono.Tog_List.Count ; i++) {
			CommonFunction.SetObjActive(this.mono.Tog_List[i].Obj_Select,false);
			CommonFunction.SetObjActive(this.mono.Tog_List[i].Obj_MonoPanel,false);
		}
		CommonFunction.SetObjActive(this.mono.Tog_List[2].Obj_Select,true);
		CommonFunction.SetObjActive(this.mono.Tog_List[2].Obj_MonoPanel,true);
		this.subWndSecretTrade.Show ();
		MgrBroadCast.ReginBroadCast (BroadCastType.UIRefreshShopCurrency, new BroadCastItem.DelegateMethod (UpdateCurrency));
	}

	/// <summary>
	/// Selects tab 4 without showing any sub-panel and without registering any broadcast.
	/// </summary>
	public void OpenToOther () {
		base.OnOpen ();
		this.UpdateCurrency ();
		for (int i = 0 ; i < this.mono.Tog_List.Count ; i++) {
			CommonFunction.SetObjActive (this.mono.Tog_List [i].Obj_Select, false);
			CommonFunction.SetObjActive (this.mono.Tog_List [i].Obj_MonoPanel, false);
		}
		CommonFunction.SetObjActive (this.mono.Tog_List [4].Obj_Select, true);
		CommonFunction.SetObjActive (this.mono.Tog_List [4].Obj_MonoPanel, true);
	}

	/// <summary>
	/// Only a toggle turning on acts. The secret panel is hidden first so its timer stops when it
	/// is left, and Show registers the timer again if Tab_Secret is the one chosen.
	/// </summary>
	private void OnRankValueChanged (bool _isOn, UnityEngine.GameObject _obj) {
		if(_isOn) {
			MgrMusic.Instance.SoundPlayShot (3,1f);
			for (int i = 0 ; i < this.mono.Tog_List.Count ; i++) {
				CommonFunction.SetObjActive(this.mono.Tog_List[i].Obj_Select,false);
				CommonFunction.SetObjActive(this.mono.Tog_List[i].Obj_MonoPanel,false);
			}
			this.subWndSecretTrade.Hide ();
			switch(_obj.name) {
			case "Tab_purchase":
				CommonFunction.SetObjActive(this.mono.Tog_List[0].Obj_Select,true);
				CommonFunction.SetObjActive(this.mono.Tog_List[0].Obj_MonoPanel,true);
				this.subWndPurchase.Show ();
				break;
			case "Tab_trade":
				CommonFunction.SetObjActive(this.mono.Tog_List[1].Obj_Select,true);
				CommonFunction.SetObjActive(this.mono.Tog_List[1].Obj_MonoPanel,true);
				this.subWndNormalTrade.Show ();
				break;
			case "Tab_Secret":
				CommonFunction.SetObjActive(this.mono.Tog_List[2].Obj_Select,true);
				CommonFunction.SetObjActive(this.mono.Tog_List[2].Obj_MonoPanel,true);
				this.subWndSecretTrade.Show ();
				break;
			case "Tab_skin":
				CommonFunction.SetObjActive(this.mono.Tog_List[3].Obj_Select,true);
				CommonFunction.SetObjActive(this.mono.Tog_List[3].Obj_MonoPanel,true);
				this.subWndSkinTrade.Show ();
				break;
			case "Tab_other":
				CommonFunction.SetObjActive(this.mono.Tog_List[4].Obj_Select,true);
				CommonFunction.SetObjActive(this.mono.Tog_List[4].Obj_MonoPanel,true);
				break;
			}
		}
	}

	/// <summary>
	/// Marks tab 3 and redraws the skin panel without clearing the markers or panels of other tabs.
	/// </summary>
	public void RefreshSkinShop () {
		CommonFunction.SetObjActive(this.mono.Tog_List[3].Obj_Select,true);
		CommonFunction.SetObjActive(this.mono.Tog_List[3].Obj_MonoPanel,true);
		this.subWndSkinTrade.Show ();
	}

	/// <summary>
	/// params lets this serve as a broadcast handler, and any arguments are ignored. Crystal and
	/// gold come from the login user info, and the third value comes from the currency manager for
	/// type 4.
	/// </summary>
	public void UpdateCurrency (params object[] _temp) {
		CommonFunction.SetText (this.mono.Txt_Crystal, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals.ToString ());
		CommonFunction.SetText (this.mono.Txt_GoldCoin, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin.ToString ());
		CommonFunction.SetText (this.mono.Txt_Ticket, BaseMgrSingleton<MgrCurrency>.Instance.GetCurrencyValueByCurrencyType (4).ToString ());
	}
}
