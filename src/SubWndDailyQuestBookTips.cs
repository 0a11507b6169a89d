/*
 * Shows a closable panel listing reward items and reuses item views across calls. SetReward splits
 * a semicolon-separated reward list and fills one pooled view per entry. It instantiates new views
 * from the prefab only when the pool is too small, and hides the views left over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubWndDailyQuestBookTips : BaseSubWndItem<WndDailyQuestBookTipsMono>
{
    /// <summary>
    /// The pool only grows. View i always shows entry i of the latest SetReward call.
    /// </summary>
    List<WndSummonBookRewardItemMono> itemRewardList;
    #region initdata

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        itemRewardList = new List<WndSummonBookRewardItemMono>();
        CommonFunction.SetButtonClick(mono.Btn_Close, (GameObject obj) => { Hide(); });
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
    #endregion

    public void SetReward(string showRewardList)
    {
        // An empty string still splits into one empty entry, so one view is filled with "".
        string[] _itemStrArr = showRewardList.Split(';');
        int itemCount = _itemStrArr.Length;
        int listCount = itemRewardList.Count;

        for(int i=0; i < itemCount; i++)
        {
            string itemStr = _itemStrArr[i];
            // Example: with 3 pooled views and 5 entries, views 0 to 2 are reused and 2 new ones
            // are created. With 2 entries, the view at index 2 is hidden by the loop below.
            if (  i> listCount - 1)
            {
                var go = CommonFunction.GetItemWnd(mono.itemGrid, mono.itemPrefab.gameObject);
                WndSummonBookRewardItemMono rewardItemMono = go.GetComponent<WndSummonBookRewardItemMono>();
                CommonFunction.SetObjActive(rewardItemMono.gameObject, true);
                rewardItemMono.SetData(itemStr);
                itemRewardList.Add(rewardItemMono);
            }
            else
            {
                CommonFunction.SetObjActive(itemRewardList[i].gameObject, true);
                itemRewardList[i].SetData(itemStr);
            }
        }

        // Hides views beyond the current entry count so leftovers from a longer earlier list do
        // not stay visible.
        for(int i = itemCount; i < listCount ; i++)
        {
            itemRewardList[i].Hide();
        }


    }
}
