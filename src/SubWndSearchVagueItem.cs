/*
 * Shows a list of searched users in one panel and keeps SubWndList as a pool of row items. Init
 * must run first because it creates the pool. SetInfoAndOpen refills existing rows, creates rows
 * only when the result list is longer than the pool, and hides surplus rows instead of removing
 * them.
 */
using IO.Operations;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubWndSearchVagueItem : BaseSubWndItem<WndSearchVagueMono>
{
    private List<SubSubWndSearchVagueItem> SubWndList;
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        SubWndList = new List<SubSubWndSearchVagueItem>();

        CommonFunction.SetButtonClick(mono.Btn_Close, (GameObject obj) =>
        {
            WndSearch.Instance.OnClose();
        });
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SetInfoAndOpen(List<UserInfo> userList)
    {
        Show();
        int listNum = userList.Count;
        int itemNum = SubWndList.Count;
        // Example: with 3 pooled rows and 5 users, rows 0 to 2 are refilled and 2 rows are
        // created; with 5 rows and 2 users, rows 2 to 4 are hidden.
        for (int i = 0; i < listNum; i++)
        {
            if (i > itemNum - 1)
            {
                GameObject obj = CommonFunction.GetItemWnd(mono.Grid_Parents.gameObject, mono.Obj_Item.gameObject);
                SubSubWndSearchVagueItem item = new SubSubWndSearchVagueItem();
                item.Init(obj);
                item.SetData(userList[i]);
                item.Show();
                SubWndList.Add(item);
            }
            else
            {
                SubWndList[i].SetData(userList[i]);
                SubWndList[i].Show();
            }
        }

        for (int i = listNum; i < itemNum; i++)
        {
            SubWndList[i].Hide();
        }
    }
}
