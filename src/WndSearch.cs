/*
 * Shows user search results taken from MgrUser's current search list. Exactly one user goes to the
 * accurate item view. Zero or several users hide that view and hand the whole list to the vague
 * view. Both views are hidden on init and on close.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class WndSearch : BaseWndSingleton<WndSearch, WndSearchMono>
{
    public SubWndSearchAccurateItem AccurateItem;
    public SubWndSearchVagueItem VagueItem;
    public List<UserInfo> list;
    public override void OnInit(UnityEngine.GameObject _wnd)
    {
        base.OnInit(_wnd);
        AccurateItem = new SubWndSearchAccurateItem();
        AccurateItem.Init(mono.accurateMono.gameObject);
        VagueItem = new SubWndSearchVagueItem();
        VagueItem.Init(mono.VagueMono.gameObject);
        AccurateItem.Hide();
        VagueItem.Hide();
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();
        AccurateItem.Hide();
        VagueItem.Hide();
    }

    public void ShowResult()
    {
        OnOpen();
        // The list is read from MgrUser when ShowResult runs, so the search request must fill
        // curSearchUserInfoList before this is called.
        list = BaseMgrSingleton<MgrUser>.Instance.curSearchUserInfoList;
        // An empty result also takes the else branch, so the vague view opens with an empty list.
        if (list.Count == 1)
        {
            AccurateItem.SetInfoAndOpen(list[0]);
        }
        else
        {
            AccurateItem.Hide();
            VagueItem.SetInfoAndOpen(list);
        }
    }
}
