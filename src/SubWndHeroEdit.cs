/*
 * Drives one entry in the hero-edit and robot-match lists, used either for a hero (NORMAL) or for
 * a skin (SKIN). SetData looks the hero up first in MgrHero and then in MgrRandomHeroAndSkill, and
 * uses the result to set the name, icon, selection mark and the owned, free or not-owned badges.
 * The selection mark is compared against whichever of WndHeroEdit or WndRobotMatch is showing. A
 * click on the entry either switches the combat hero through MgrHeroCombatConfig or asks MgrHero
 * for a skin change. A click on the not-owned badge opens SubWndHeroSkinBuy for skins that have a
 * trade record. Both click handlers read the reference and type that SetData stores.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;


public class SubWndHeroEdit : BaseSubWndItem<WndHeroItemMono>
{
    /// <summary>
    /// Hero record from the two-source lookup in SetData. It is null when neither MgrHero nor
    /// MgrRandomHeroAndSkill has the hero. WndHeroEdit.SetHeroTogList reads it to mark the selected
    /// entry.
    /// </summary>
    public HeroInfo curHeroInfo;
    public RefHero curRefHero;

    /// <summary>
    /// Whether this entry stands for a hero or a skin. It selects the branches in OnClick and
    /// OnClickBuy.
    /// </summary>
    HeroType curHeroType;

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);

        // Listeners are cleared first, so a repeated Init on the same object leaves a single click
        // handler. Each click plays a sound and then runs OnClick.
        _baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        _baseWnd.GetComponent<Button>().onClick.AddListener(() =>
        {
            MgrMusic.Instance.SoundPlayShot(3, 1f);
            OnClick(_baseWnd);
        });
            
        // The not-owned badge doubles as a buy button, but OnClickBuy acts only for skin entries.
        CommonFunction.SetButtonClick(mono.objNoHave, OnClickBuy);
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
    /// Redraws from the stored reference and type, so SetData must have run at least once before
    /// this.
    /// </summary>
    public void RefreshData()
    {
        SetData(curRefHero, curHeroType);
    }

    public void SetData(RefHero _info, HeroType _heroType)
    {
        // Owned heroes are looked up first. MgrRandomHeroAndSkill is consulted only when MgrHero
        // has no record.
        curHeroInfo = MgrHero.Instance.GetHeroInfo(_info.heroId);
        if (curHeroInfo == null)
        {
            curHeroInfo = MgrRandomHeroAndSkill.Instance.GetHeroInfo(_info.heroId);
        }

        curRefHero = _info;
        curHeroType = _heroType;

        // The name is trimmed of surrounding whitespace before display.
        CommonFunction.SetText(mono.heroName, curRefHero.heroName.Trim() + "");
        CommonFunction.SetIcon(mono.heroIcon, curRefHero.heroIcon);
        // heroTranslate shows whenever either source has the hero.
        CommonFunction.SetObjActive(mono.heroTranslate, curHeroInfo != null);

        // Only the host window that is showing is compared, with WndHeroEdit checked first. If
        // neither window is showing, Tog_Select keeps its previous state.
        if (WndHeroEdit.Instance.IsShow)
        {
            CommonFunction.SetObjActive(mono.Tog_Select, curRefHero.heroId == WndHeroEdit.Instance.curHeroInfo.heroId);
        }
        else if (WndRobotMatch.Instance.IsShow)
        {
            CommonFunction.SetObjActive(mono.Tog_Select, curRefHero.heroId == WndRobotMatch.Instance.curHeroInfo.heroId);
        }

        // Both badges are reset first so a reused entry drops the previous hero's badges. The
        // outcomes are: in neither source shows objNoHave; only in MgrRandomHeroAndSkill shows
        // Obj_Free; in both sources shows Obj_Free except for skin entries; only in MgrHero shows
        // no badge.
        CommonFunction.SetObjActive(mono.objNoHave, false);
        CommonFunction.SetObjActive(mono.Obj_Free, false);
        HeroInfo heroInfo = MgrHero.Instance.GetHeroInfo(_info.heroId);
        if (heroInfo == null)
        {
            heroInfo = MgrRandomHeroAndSkill.Instance.GetHeroInfo(_info.heroId);
            if (heroInfo == null)
            {
                CommonFunction.SetObjActive(mono.objNoHave, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.Obj_Free, true);
            }
        }
        else
        {
            heroInfo = MgrRandomHeroAndSkill.Instance.GetHeroInfo(_info.heroId);
            if (heroInfo != null)
            {
                if (_heroType != HeroType.SKIN)
                {
                    CommonFunction.SetObjActive(mono.Obj_Free, true);
                }
            }
        }

        // An entry whose heroId equals its heroAppoint is the base look of that hero. In the skin
        // list its name is replaced by the fixed label.
        if (_info.heroId == _info.heroAppoint)
        {
            if (_heroType == HeroType.SKIN)
            {
                CommonFunction.SetText(mono.heroName, "经典");
            }
        }
    }

    void OnClick(GameObject obj)
    {
        if (WndHeroEdit.Instance.IsShow)
        {
            if (curRefHero != null)
            {
                // The lookup uses curRefHero, so a click on an entry for a hero that is
                // neither owned nor free refreshes the window instead.
                HeroInfo heroInfo = MgrHero.Instance.GetHeroInfo(curRefHero.heroId);
                if (heroInfo == null)
                {
                    heroInfo = MgrRandomHeroAndSkill.Instance.GetHeroInfo(curRefHero.heroId);
                    if (heroInfo == null)
                    {
                        WndHeroEdit.Instance.SetInfo();
                        return;
                    }
                }

                // For a hero entry, the combat hero changes only if it differs from the current
                // one, and the entry's own skin id is passed along with it.
                if (curHeroType == HeroType.NORMAL)
                {
                    if (curHeroInfo.heroId != MgrHeroCombatConfig.Instance.curHero.heroId)
                    {
                        MgrHeroCombatConfig.Instance.UpdateCombatHeroId(curHeroInfo.heroId, curHeroInfo.heroSkinId);
                    }
                }
                else if (curHeroType == HeroType.SKIN)
                {
                    // This check ignores MgrRandomHeroAndSkill, so a skin found only there sends
                    // no request. A request is sent only when the skin differs from the one
                    // currently worn.
                    HeroInfo info = MgrHero.Instance.GetHeroInfo(curRefHero.heroId);
                    if (info != null)
                    {
                        if (curRefHero.heroId != MgrHeroCombatConfig.Instance.curHero.heroSkinId)
                        {
                            MgrHero.Instance.ReqHeroUpdateSkin(curRefHero.heroId);
                        }
                    }
                }
            }
        }
        else if (WndRobotMatch.Instance.IsShow)
        {
            // This branch mirrors the WndHeroEdit branch above. Its fallback refreshes
            // WndRobotMatch instead.
            if (curRefHero != null)
            {
                HeroInfo heroInfo = MgrHero.Instance.GetHeroInfo(curRefHero.heroId);
                if (heroInfo == null)
                {
                    heroInfo = MgrRandomHeroAndSkill.Instance.GetHeroInfo(curRefHero.heroId);
                    if (heroInfo == null)
                    {
                        WndRobotMatch.Instance.SetInfo();
                        return;
                    }
                }

                if (curHeroType == HeroType.NORMAL)
                {
                    if (curHeroInfo.heroId != MgrHeroCombatConfig.Instance.curHero.heroId)
                    {
                        MgrHeroCombatConfig.Instance.UpdateCombatHeroId(curHeroInfo.heroId, curHeroInfo.heroSkinId);
                    }
                }
                else if (curHeroType == HeroType.SKIN)
                {
                    HeroInfo info = MgrHero.Instance.GetHeroInfo(curRefHero.heroId);
                    if (info != null)
                    {
                        if (curRefHero.heroId != MgrHeroCombatConfig.Instance.curHero.heroSkinId)
                        {
                            MgrHero.Instance.ReqHeroUpdateSkin(curRefHero.heroId);
                        }
                    }
                }
            }
        }
    }

    void OnClickBuy(GameObject obj)
    {
        // Only skin entries that have a RefSkinTradeList record open the purchase window. OnOpen
        // runs before SetData fills it.
        if (curHeroType == HeroType.SKIN)
        {
            RefSkinTrade item = BaseRefDataSingleton<RefSkinTradeList>.Instance.GetRefSkinTradeById(curRefHero.heroId);
            if (item != null)
            {
                SubWndHeroSkinBuy.Instance.OnOpen();
                SubWndHeroSkinBuy.Instance.SetData(curRefHero.heroId);
            }
        }
    }
}
