/*
 * Shows the level reward config as a row of cells, one per non-null record. The first row uses a
 * start prefab, the last an end prefab and the rest a middle prefab. Rows are built once and
 * reused on later Show calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SubWndEventRewardLvlNew : BaseSubWndItem<WndEventLevelRewardNewMono>
{

    List<WndEventLevelRewardItNewMono> itemList;

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        itemList = new List<WndEventLevelRewardItNewMono>();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Show()
    {
        base.Show();

        RefreshData();
    }

    private void RefreshData()
    {
        List<RefLevel> records = BaseRefDataSingleton<RefLevelList>.Instance.RefList;

        // count is the number of non-null records, which equals the number of rows. It decides
        // which row is the end row and how many pooled rows stay visible.
        int count = records.FindAll(r => r != null).Count;
        int curCount = itemList.Count;
        int row = 0;
        for (int i = 0; i < records.Count; i++)
        {
            RefLevel item = records[i];
            // Null entries are skipped and get no row; rows are indexed separately from the
            // config list.
            if (item == null) continue;

            if (row > curCount - 1)
            {
                GameObject go;
                // With only one row both conditions hold, and the start prefab wins.
                if (row + 1 == 1)
                {
                    go = CommonFunction.GetItemWnd(mono.Grid.gameObject, mono.startPrefab.gameObject);
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector2(337, 0);
                }
                else if (row + 1 == count)
                {
                    go = CommonFunction.GetItemWnd(mono.Grid.gameObject, mono.endPrefab.gameObject);
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-337, -1);
                }
                else
                {
                    go = CommonFunction.GetItemWnd(mono.Grid.gameObject, mono.middlePrefab.gameObject);
                }

                WndEventLevelRewardItNewMono itemMono = go.GetComponent<WndEventLevelRewardItNewMono>();
                itemMono.Init(go);
                itemMono.Show();
                itemMono.SetData(item);
                itemList.Add(itemMono);
            }
            else
            {
                // A reused row keeps the prefab chosen when it was created, even if the record
                // count has changed since then.
                itemList[row].Show();
                itemList[row].SetData(item);
            }
            row++;
        }

        // Pooled rows at position count and above are hidden. Example: with 6 rows built and 4
        // non-null records, rows 4 and 5 are hidden.
        for (int i = count; i < curCount; i++)
        {
            itemList[i].Hide();
        }
    }


}
