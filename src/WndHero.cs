/*
 * Hero collection window that shows one SubWndHeroItem for each entry in RefHeroList's sorted
 * list. OnOpen subscribes to the hero-info broadcast and to a repeating one-second timer, and
 * OnClose removes both. The broadcast rebuilds the list, and the timer forwards RefreshCountDown
 * to every item. Items are pooled: existing ones are reused by index, and when the list shrinks
 * they are hidden rather than destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;

public class WndHero : BaseWndSingleton<WndHero, WndHeroMono>
{
    /// <summary>
    /// Tab whose toggle and image SetHeroList highlights. All other tabs are dimmed.
    /// </summary>
    HeroToggleType _currType;
    public List<RefHero> sortList;
    /// <summary>
    /// Pooled item views. This list only ever grows, and spare items are hidden.
    /// </summary>
    List<SubWndHeroItem> list;

    public override void OnInit(GameObject _wnd)
    {
        this.isAddUiStack = false;
        base.OnInit(_wnd);

        list = new List<SubWndHeroItem>();
    }

    public override void OnOpen()
    {
        base.OnOpen();

        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshHeroInfo, RefreshInfo);
        MgrTimeDelegate.Instance.OnReginTimeDelegate(TimeDelegateType.UIFreeHeroTime, RefreshCountDown, 1f, true);

        SetHeroList();
    }

    public override void OnClose()
    {
        base.OnClose();

        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshHeroInfo);
        MgrTimeDelegate.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.UIFreeHeroTime);
    }

    public void SetHeroList()
    {
        for (int i = 0; i < mono.toggleList.Count; ++i)
        {
            heroToggleInfo info = mono.toggleList[i];
            // Empty slots in the mono's toggle list are skipped rather than treated as errors.
            if (info == null || info.Obj == null)
                continue;

            if (info.heroType == _currType)
            {
                CommonFunction.SetObjActive(info.toggleObj, true);
                CommonFunction.SetObjActive(info.toggleImg, true);
            }
            else
            {
                CommonFunction.SetObjActive(info.toggleObj, false);
                CommonFunction.SetObjActive(info.toggleImg, false);
            }
        }

        sortList = BaseRefDataSingleton<RefHeroList>.Instance.GetSortList();
        int newCount = sortList.Count;
        int oldCount = list.Count;
        // With 5 pooled items and 7 heroes, indexes 0 to 4 are reused and 5 to 6 are created. With
        // 7 items and 5 heroes, items 5 and 6 are hidden by the loop below.
        for (int i = 0; i < newCount; ++i)
        {
            if (i > oldCount - 1)
            {
                GameObject obj = CommonFunction.GetItemWnd(mono.grid.gameObject, mono.prefab.gameObject);
                SubWndHeroItem item = new SubWndHeroItem();
                item.Init(obj);
                item.SetData(sortList[i], i);
                item.Show();
                list.Add(item);
            }
            else
            {
                list[i].Show();
                list[i].SetData(sortList[i], i);
            }
        }

        for (int i = newCount; i < oldCount; ++i)
        {
            list[i].Hide();
        }
    }

    void RefreshInfo(params object[] _obj)
    {
        SetHeroList();
    }

    void RefreshCountDown()
    {
        // Runs every second while the window is open. Hidden pooled items are refreshed as well.
        for(int i=0; i< list.Count; ++i)
        {
            list[i].RefreshCountDown();
        }
    }
}
