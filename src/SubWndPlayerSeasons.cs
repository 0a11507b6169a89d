/*
 * Lists the season entries held in MgrRank.mySeasonList every time the panel is shown. ShowData
 * first hides both the grid and the empty-state object, then shows either the grid, filled from a
 * pool of SubSeasonItemMono items, or objNone when the list is empty.
 */
using System.Collections.Generic;

public class SubWndPlayerSeasons : BaseSubWndItem<SubMySeasonsMono>
{
    /// <summary>
    /// Pool of season items; it grows to the largest list seen and never shrinks.
    /// </summary>
    private List<SubSeasonItemMono> itemList;
    public override void Init(UnityEngine.GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        itemList = new List<SubSeasonItemMono>();
    }

    public override void Show()
    {
        base.Show();
        // Data is re-read on every Show, so the list reflects MgrRank at that moment.
        ShowData();
    }
    public override void Hide()
    {
        base.Hide();
    }

    private void ShowData()
    {
        List<SeasonInfo> mySeasonList = BaseMgrSingleton<MgrRank>.Instance.mySeasonList;
        CommonFunction.SetObjActive(mono.objNone, false);
        CommonFunction.SetObjActive(mono.Grid.gameObject, false);
        if (mySeasonList.Count > 0)
        {
            CommonFunction.SetObjActive(mono.Grid.gameObject, true);
            var preCout = itemList.Count;
            var maxCount = mySeasonList.Count;
            for (int i = 0; i < maxCount; i++)
            {
                SeasonInfo cur = mySeasonList[i];

                // Indices beyond the pool clone ItemPrefab under the grid; earlier indices reuse
                // existing items.
                if (i > preCout - 1)
                {
                    UnityEngine.GameObject go = CommonFunction.GetItemWnd(mono.Grid.gameObject, mono.ItemPrefab.gameObject);
                    go.gameObject.SetActive(true);
                    SubSeasonItemMono item = go.GetComponent<SubSeasonItemMono>();
                    item.InitData(cur);
                    itemList.Add(item);
                }
                else
                {
                    itemList[i].gameObject.SetActive(true);
                    itemList[i].InitData(cur);
                }
            }

            // Surplus items from a longer earlier list are hidden.
            for (int i = maxCount; i < preCout; i++)
            {
                itemList[i].Hide();
            }
        }
        else
        {
            // With no seasons, the grid stays hidden and its pooled items are left untouched.
            CommonFunction.SetObjActive(mono.objNone, true);
        }
    }
}
