/*
 * Fills one hero list cell with the name, icon, an ownership mask, and either fragment progress or
 * the owned marker, and opens the detail window for its hero when clicked. Init wires the click
 * once. SetData must run before a click, since the handler passes the row stored there to
 * SubWndHeroDetail.SetData after opening that window.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWndHeroItem : BaseSubWndItem<WndHeroItemMono>
{
    /// <summary>
    /// Taken from the row's id field rather than heroId, and exposed through GetId.
    /// </summary>
    private int _Id;
    public int GetId { get { return _Id; } }

    private RefHero _refBaseItem;

    int index = 0;

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        // Existing listeners are removed first, so a reused cell does not stack click handlers.
        _baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        _baseWnd.GetComponent<Button>().onClick.AddListener(() =>
        {
            MgrMusic.Instance.SoundPlayShot(3L, 1f);
            _onClickExchange(_baseWnd);
        });
    }

    public void SetData(RefHero _refItem, int _index)
    {
        this._refBaseItem = _refItem;
        _Id = _refItem.id;
        index = _index;
        HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_refItem.heroId);
        CommonFunction.SetText(mono.heroName, _refItem.heroName.ToString().Trim());
        CommonFunction.SetIcon(mono.heroIcon, _refItem.heroIcon);
        CommonFunction.SetObjActive(mono.heroTranslate, false);
        CommonFunction.SetObjActive(mono.heroFragSymbol, false);
        // The mask covers the cell while the hero is not owned.
        CommonFunction.SetObjActive(mono.Obj_Mask, heroInfo == null);
        if (heroInfo == null)
        {
            CommonFunction.SetObjActive(mono.heroFragSymbol, true);
            ItemInfo item = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_refItem.costItemId);
            int curCount = 0; //现有的数量
            if (item != null)
            {
                curCount = item.count;
            }
            else
            {
                curCount = 0;
            }
            CommonFunction.SetText(mono.heroCurCount, curCount.ToString());
            CommonFunction.SetText(mono.heroMaxCount, _refItem.heroExchangeCost.ToString());
            CommonFunction.SetObjActive(mono.heroSlider.gameObject, true);
            CommonFunction.SetObjActive(mono.heroObjCombine, false);
            mono.heroSlider.value = curCount / float.Parse(_refItem.heroExchangeCost.ToString());
            // Below the cost, only progress is shown. heroInfo is null in this branch, so Obj_Get
            // stays hidden and the countdown text is shown; the free and not-free markers follow
            // isFreeHero.
            if (curCount < _refItem.heroExchangeCost)
            {
                CommonFunction.SetObjActive(mono.Obj_Get, heroInfo != null);
                CommonFunction.SetObjActive(mono.objCombine, false);
                //限时英雄
                CommonFunction.SetObjActive(mono.Text_FreeCountDownTime.gameObject, heroInfo == null);
                CommonFunction.SetObjActive(mono.Obj_Free, BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeHero(_refItem.heroId));
                CommonFunction.SetObjActive(mono.Obj_NotFree, !BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeHero(_refItem.heroId));
            }
            else
            {
                CommonFunction.SetObjActive(mono.Obj_Get, heroInfo != null);
                CommonFunction.SetObjActive(mono.Text_FreeCountDownTime.gameObject, false);
                // At or above the cost, a free hero shows objCombine; otherwise the slider is
                // replaced by heroObjCombine.
                if (BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeHero(_refItem.heroId))
                {
                    CommonFunction.SetObjActive(mono.Obj_Free, true);
                    CommonFunction.SetObjActive(mono.Obj_NotFree, false);
                    CommonFunction.SetObjActive(mono.objCombine, true);
                }
                else
                {
                    CommonFunction.SetObjActive(mono.Obj_Free, false);
                    CommonFunction.SetObjActive(mono.Obj_NotFree, true);
                    CommonFunction.SetObjActive(mono.objCombine, false);

                    CommonFunction.SetObjActive(mono.heroSlider.gameObject, false);
                    CommonFunction.SetObjActive(mono.heroObjCombine, true);
                }
            }
        }
        else
        {
            // For an owned hero, heroInfo is non-null here, so Obj_Get is shown and the countdown
            // text is hidden.
            CommonFunction.SetObjActive(mono.heroTranslate, true);
            CommonFunction.SetObjActive(mono.heroSlider.gameObject, false);
            CommonFunction.SetObjActive(mono.objCombine, false);
            CommonFunction.SetObjActive(mono.Obj_Get, heroInfo != null);
            //限时英雄
            CommonFunction.SetObjActive(mono.Text_FreeCountDownTime.gameObject, heroInfo == null);
            CommonFunction.SetObjActive(mono.Obj_Free, BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeHero(_refItem.heroId));
            CommonFunction.SetObjActive(mono.Obj_NotFree, !BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeHero(_refItem.heroId));
        }
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Discard()
    {
        base.Discard();
    }

    #region  UI操作

    private void _onClickExchange(GameObject go)
    {
        // Opening comes first because OnOpen clears the cached models and ring list that SetData
        // then rebuilds.
        BaseWndSingleton<SubWndHeroDetail, WndHeroDetailMono>.Instance.OnOpen();
        BaseWndSingleton<SubWndHeroDetail, WndHeroDetailMono>.Instance.SetData(_refBaseItem);
    }

    public void RefreshCountDown()
    {
        // Writes the countdown only while the free marker is visible.
        if (mono.Obj_Free.activeSelf)
            CommonFunction.SetText(mono.Text_FreeCountDownTime, CommonFunction.GetNextDayCountTime(1));
    }
    #endregion
}
