/*
 * Purchase window for one hero skin, keyed by that skin's hero id. SetData stores the id and shows
 * the skin's name, description and 3D model. It then picks a single panel from the skin's
 * RefSkinTradeList record: missing base hero, season, event, expired limited time, or the crystal
 * price with the buy button. OnClickBuy checks crystals and base-hero ownership again before
 * passing the request to MgrWalletBuy. Closing destroys the spawned model and turns the hero
 * detail window's model back on if that window is open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SubWndHeroSkinBuy : BaseWndSingleton<SubWndHeroSkinBuy, WndHeroSkinBuyMono>
{
    /// <summary>
    /// Hero id of the skin on display. SetData sets it and OnClickBuy reads it again.
    /// </summary>
    private int _curHeroSkinId;
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        CommonFunction.SetButtonClick(mono.btnClose, OnClickClose);
        CommonFunction.SetButtonClick(mono.btnBuy, OnClickBuy);
        // Clicking the background closes the window, the same as the close button.
        CommonFunction.SetButtonClick(mono.objBg, OnClickClose);
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();

        // Object.Destroy is deferred to the end of the frame, so childCount does not change while
        // the loop runs and every index stays valid.
        for (int i = 0; i < mono.objAnchors.transform.childCount; ++i)
        {
            UnityEngine.Object.Destroy(mono.objAnchors.transform.GetChild(i).gameObject);
        }
    }

    public void SetData(int _heroSkinId)
    {
        _curHeroSkinId = _heroSkinId;

        RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_curHeroSkinId);
        if (refHero != null)
        {
            CommonFunction.SetText(mono.heroSkinName, refHero.heroName);
            CommonFunction.SetText(mono.txtSkinProperty, refHero.heroSkinDescribe);
            ShowModel(refHero);
        }

        RefSkinTrade refSkinTrade = BaseRefDataSingleton<RefSkinTradeList>.Instance.GetRefSkinTradeById(_curHeroSkinId);
        if (refSkinTrade != null)
        {
            // All panels, the price icon and the buy button are hidden first. Each branch below
            // turns on only what it needs and returns, so at most one panel shows.
            CommonFunction.SetObjActive(mono.objImageIcon, false);
            CommonFunction.SetObjActive(mono.btnBuy, false);
            CommonFunction.SetObjActive(mono.objPanelLimitTime, false);
            CommonFunction.SetObjActive(mono.objPanelLimitEvent, false);
            CommonFunction.SetObjActive(mono.objPanelSeason, false);
            CommonFunction.SetObjActive(mono.objPanelNoHero, false);
            // heroAppoint is the base hero of this skin. If the player lacks the base hero, the
            // no-hero panel shows and no price is given.
            HeroInfo heroInfo = MgrHero.Instance.GetHeroInfo(refHero.heroAppoint);
            if (heroInfo == null)
            {
                CommonFunction.SetObjActive(mono.objPanelNoHero, true);
                return;
            }

            // Types 4 and 5 never show a price. Type 9 shows the limited-time panel once the limit
            // is reached and otherwise falls through to the price. Every other type goes straight
            // to the price.
            if (refSkinTrade.skinTradeType == 4)
            {
                CommonFunction.SetObjActive(mono.objPanelSeason, true);
                CommonFunction.SetText(mono.txtSeason, refSkinTrade.skinForSaiJi);
                return;
            }
            else if (refSkinTrade.skinTradeType == 5)
            {
                CommonFunction.SetObjActive(mono.objPanelLimitEvent, true);
                return;
            }
            else if (refSkinTrade.skinTradeType == 9)
            {
                DateTime skinLimitTime = DateTime.Parse(refSkinTrade.skinLimit);
                // Today is parsed back from a date-only string, so it sits at midnight and the
                // difference counts whole days. A limit on the next day gives 1 and keeps the
                // price. A limit later today gives 0 and shows the limited-time panel.
                DateTime curTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
                int days = skinLimitTime.Subtract(curTime).Days;
                if (days <= 0)
                {
                    CommonFunction.SetObjActive(mono.objPanelLimitTime, true);
                    return;
                }
            }

            // This point is reached only when none of the branches above returned, so the price
            // always appears together with the buy button.
            CommonFunction.SetObjActive(mono.objImageIcon, true);
            CommonFunction.SetText(mono.txtBuyValue, refSkinTrade.skinBuyForCrystals.ToString());
            CommonFunction.SetObjActive(mono.btnBuy, true);
        }
    }

    /// <summary>
    /// 显示英雄模型
    /// </summary>
    void ShowModel(RefHero _refItem)
    {
        // Clears any model left from an earlier SetData before the new one loads.
        for (int i = 0; i < mono.objAnchors.transform.childCount; ++i)
        {
            GameObject.Destroy(mono.objAnchors.transform.GetChild(i).gameObject);
        }

        // The model arrives through a callback. It is parented under objAnchors, centred at z -999
        // and scaled by 6.
        MgrModel.Instance.GetModelObj(_refItem.heroModel, (item) =>
        {
            //显示英雄
            GameObject objHero = GameObject.Instantiate(item.obj) as GameObject;
            ModelMono model_Mono = objHero.GetComponent<ModelMono>();
            model_Mono.enabled = true;
            objHero.transform.SetParent(mono.objAnchors.transform);
            Vector3 heroPos = objHero.transform.localPosition;
            heroPos.z = -999f;
            heroPos.y = 0;
            heroPos.x = 0;
            objHero.transform.localPosition = heroPos;
            Vector3 heroScale = Vector3.one * 6f;
            objHero.transform.localScale = heroScale;

            foreach (Transform t in objHero.GetComponentsInChildren<Transform>())
            {
                // Every transform in the hierarchy, not only the root, is moved to layer 5,
                // Unity's built-in UI layer.
                t.gameObject.layer = 5;
            }
        });
    }

    private void OnClickClose(GameObject obj)
    {
        this.OnClose();
        // Closing this window turns the hero detail model back on, but only while the detail
        // window is open.
        if (BaseWndSingleton<SubWndHeroDetail, WndHeroDetailMono>.Instance.isOpen)
        {
            BaseWndSingleton<SubWndHeroDetail, WndHeroDetailMono>.Instance.ShowModelEnable(true);
        }
    }

    private void OnClickBuy(GameObject obj)
    {
        RefSkinTrade refSkinTrade = BaseRefDataSingleton<RefSkinTradeList>.Instance.GetRefSkinTradeById(_curHeroSkinId);
        if (refSkinTrade != null)
        {
            // The crystal check comes first, so a player short of crystals sees that hint even
            // when the base hero is also missing.
            if (MgrLogin.Instance.UserInfo.Crystals < refSkinTrade.skinBuyForCrystals)
            {
                CommonFunction.ShowHint("NotEnoughCrystalCurrency");
                return;
            }

            //购买英雄皮肤之前，先判断有无英雄
            RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_curHeroSkinId);
            if (refHero != null)
            {
                HeroInfo heroInfo = MgrHero.Instance.GetHeroInfo(refHero.heroAppoint);
                if (heroInfo == null)
                {
                    RefHero originalRefHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(refHero.heroAppoint);
                    CommonFunction.ShowHit("ErrorBuyForNoHaveHero", refHero.heroName);
                    return;
                }
            }

            // The request goes out with the constant 2 and the skin id, and the window is left
            // open.
            MgrWalletBuy.Instance.ReqWalletBuyInfo(2, _curHeroSkinId);
        }
    }
}
