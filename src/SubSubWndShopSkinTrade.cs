/*
 * Fills one skin-shop cell from a RefSkinTrade record and, on click, opens either the hero detail
 * view or the skin purchase window. SetData resolves the skin's hero record and, through
 * heroAppoint, its base hero. It then decides which of the buy button, disabled button and status
 * labels show, based on trade type, ownership, a limit date and a new-item window. Later steps
 * override earlier ones, so the final state comes from the last rule that matches. The click
 * handlers use the _refSkinTrade stored there, so SetData must run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;

/// <summary>
/// 皮肤售卖的条目窗口
/// </summary>
public class SubSubWndShopSkinTrade : BaseSubWndItem<WndShopItemSubSkinTradeMono>
{

    //当前界面代表的商品信息
    private RefSkinTrade _refSkinTrade;
    /// <summary>
	/// 界面初始化
	/// 依据顺序填充一个窗格
	/// </summary>
	/// <param name="_baseWnd"></param>
	public override void Init(GameObject _baseWnd)
	{
		base.Init(_baseWnd);
        // RemoveAllListeners drops only runtime listeners, so calling Init again does not stack
        // duplicate handlers.
        mono.objPanelImage.GetComponent<Button>().onClick.RemoveAllListeners();
        mono.objPanelImage.GetComponent<Button>().onClick.AddListener(() =>
        {
            MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);
            OnClickHeroSkinIcon(mono.objPanelImage);
        });
        mono.btnBuy.GetComponent<Button>().onClick.RemoveAllListeners();
        mono.btnBuy.GetComponent<Button>().onClick.AddListener(OnClickBuy);
        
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
    /// </summary>
    /// <param name="_itemRef"></param>
    public void SetData(RefSkinTrade _itemRef)
    {

        _refSkinTrade = _itemRef;

        // The skin is itself a hero record keyed by skinTradeId, and its heroAppoint field points
        // at the base hero whose name is shown.
        RefHero skinHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_itemRef.skinTradeId);

        RefHero normalHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(skinHero.heroAppoint);

        CommonFunction.SetIcon(mono.heroSkinIcon, _itemRef.skinIcon);

        CommonFunction.SetText(mono.heroName, normalHero.heroName);

        CommonFunction.SetText(mono.heroSkinName, skinHero.heroName);

        // The crystal price text is filled only for buy type 1.
        if (_itemRef.skinBuyType == 1)
        {
            CommonFunction.SetObjActive(mono.btnBuy, true);
            CommonFunction.SetText(mono.txtBuy, _itemRef.skinBuyForCrystals.ToString());
        }

        // All optional labels start hidden so a reused cell drops the previous entry's state.
        CommonFunction.SetObjActive(mono.txtfrom.gameObject, false);
        CommonFunction.SetObjActive(mono.txtHave, false);
        CommonFunction.SetObjActive(mono.txtLimitTime, false);
        CommonFunction.SetObjActive(mono.txtLimitEvent, false);

        CommonFunction.SetObjActive(mono.objNew, false);
        
        CommonFunction.SetObjActive(mono.txtNoHero.gameObject, false);

        // HeroSkinCaiJi and event skins cannot be bought from this cell: the buy button is swapped
        // for the disabled one.
        if (_itemRef.skinTradeType == (int)HeroSkinTradeType.HeroSkinCaiJi)
        {
            CommonFunction.SetObjActive(mono.btnBuy, false);
            CommonFunction.SetObjActive(mono.btnDisable, true);
            CommonFunction.SetObjActive(mono.txtfrom.gameObject, true);
            CommonFunction.SetText(mono.txtfrom, _itemRef.skinForSaiJi);
        }
        else if (_itemRef.skinTradeType == (int)HeroSkinTradeType.HeroSkinEvent)
        {
            CommonFunction.SetObjActive(mono.btnBuy, false);
            CommonFunction.SetObjActive(mono.btnDisable, true);
            CommonFunction.SetObjActive(mono.txtLimitEvent.gameObject, true);

        }
        else
        {
            // Ownership is checked with the skin's own id, not the base hero's.
            HeroInfo info = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_itemRef.skinTradeId);
            if (info != null)
            {
                CommonFunction.SetObjActive(mono.btnBuy, false);
                CommonFunction.SetObjActive(mono.btnDisable,true);
                CommonFunction.SetObjActive(mono.txtfrom.gameObject, false);
                CommonFunction.SetObjActive(mono.txtHave.gameObject, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.btnBuy, true);
                CommonFunction.SetObjActive(mono.btnDisable, false);
            }

            if (_itemRef.skinTradeType == (int)HeroSkinTradeType.HeroSkinLimitTime)
            {
                CommonFunction.SetObjActive(mono.objType, true);
                CommonFunction.SetObjActive(mono.objLastTime, true);

                DateTime dtEnd = DateTime.Parse(_itemRef.skinLimit);
                // Today is formatted to a date and parsed back, so its time of day is midnight and
                // the difference counts whole days. A date-only limit three days ahead gives 3,
                // and today gives 0.
                DateTime dtStart = DateTime.Parse(System.DateTime.Now.ToString("yyyy-MM-dd"));

                System.TimeSpan ts = dtEnd.Subtract(dtStart);
            
                CommonFunction.SetText(mono.txtLastTime, "剩" + ts.Days+"天");

                // At zero or fewer days the skin counts as expired, so buying and the countdown
                // are turned off.
                if (ts.Days <= 0)
                {
                    CommonFunction.SetObjActive(mono.btnBuy, false);
                    CommonFunction.SetObjActive(mono.objLastTime,false);
                    CommonFunction.SetObjActive(mono.btnDisable, true);
                    //当已近到达最大购买时间的时候，当英雄还没有购买的时候才显示出来
                    if (info == null)
                    {
                        CommonFunction.SetObjActive(mono.txtLimitTime, true);
                    }
                }
            }
            else
            {
                CommonFunction.SetObjActive(mono.objType, false);
                CommonFunction.SetObjActive(mono.objLastTime, false);
            }
        }

        //得到开始时间于当前时间的差距，看看是否在新品的时间内
        DateTime dtStart1 = DateTime.Parse(_itemRef.skinStartDt);
        DateTime dtNow = DateTime.Parse(System.DateTime.Now.ToString("yyyy-MM-dd"));

        System.TimeSpan ts1 = dtStart1.Subtract(dtNow);

        // The new badge lasts skinNewDays from the start date. A skin that started 2 days ago with
        // 7 new days gives -2 + 7 = 5, so the badge shows; one that started 7 days ago gives 0, so
        // it does not.
        int day = ts1.Days+_itemRef.skinNewDays;
        
        if (day>0)
        {
            CommonFunction.SetObjActive(mono.objNew, true);

            // The new badge takes the countdown's place, hiding the countdown when both would
            // show.
            if (mono.objLastTime.activeSelf)
            {
                CommonFunction.SetObjActive(mono.objLastTime, false);
            }
        }

        //如果点击购买按钮是显示的话，那么就判断一下当前是否有这个英雄，如果还没有购买这个英雄的话，就不能购买
        //这个条件的原因是为了当英雄没有购买的时候，不能显示出预览模型出来
        if (mono.btnBuy.activeSelf&&BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(skinHero.heroAppoint) == null)
        {
            // This runs last, so it overrides every earlier branch that left the buy button on.
            CommonFunction.SetObjActive(mono.btnBuy, false);
            CommonFunction.SetObjActive(mono.btnDisable, true);
            CommonFunction.SetObjActive(mono.txtfrom.gameObject, false);
            CommonFunction.SetObjActive(mono.txtNoHero.gameObject, true);
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
	public override void Hide()
	{
		base.Hide();
	}

    /// <summary>
    /// 点击后显示英雄的详细信息
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickHeroSkinIcon(GameObject obj)
    {
        // Opens the detail window first, then passes it the heroId of the record looked up from
        // skinTradeId.
        BaseWndSingleton<SubWndHeroDetail, WndHeroDetailMono>.Instance.OnOpen();
        //得到皮肤信息
        RefHero heroBuySkin = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_refSkinTrade.skinTradeId);
        //根据皮肤信息的ID来显示皮肤
        BaseWndSingleton<SubWndHeroDetail, WndHeroDetailMono>.Instance.SetHeroInfo(heroBuySkin.heroId, false);
    }

    /// <summary>
    /// 点击购买皮肤
    /// </summary>
    private void OnClickBuy()
    {

        // Passes the skin id, not the base hero id, to the purchase window after opening it.
        BaseWndSingleton<SubWndHeroSkinBuy, WndHeroSkinBuyMono>.Instance.OnOpen();
        BaseWndSingleton<SubWndHeroSkinBuy, WndHeroSkinBuyMono>.Instance.SetData(_refSkinTrade.skinTradeId);
    }

   
}
