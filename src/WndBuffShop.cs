/*
 * Builds the buff shop's item list and keeps the gold and experience buff countdown labels
 * current. Start creates one BuffShopItem per RefBuffTradeList entry under Grid and stores it in
 * _list, which RefreshData and GetBuffShopItemByItemId then walk. Update calls RefreshTime every
 * frame, but the two labels are recomputed only about once per second.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class WndBuffShop : BaseMono
{
    public Transform Grid;
    public GameObject ItemPrefab;
    public List<BuffShopItem> _list;
    public Text GoldRemainingTime;
    public Text ExpRemainingTime;

    private string _tmpGoldRemainingTime;
    private string _tmpExpRemainingTime;
    /// <summary>
    /// Starts at 1 so the first RefreshTime call fills both labels at once instead of waiting a
    /// second.
    /// </summary>
    private float _intervalTime = 1f;

    void Start()
    {
        var count = BaseRefDataSingleton<RefBuffTradeList>.Instance.refList.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(ItemPrefab, Grid) as GameObject;
            go.SetActive(true);
            BuffShopItem item = go.GetComponent<BuffShopItem>();
            item.Init(BaseRefDataSingleton<RefBuffTradeList>.Instance.refList[i]);
            item.RefreshData();
            _list.Add(item);
        }
    }

    public void RefreshData()
    {
        var cnt = _list.Count;
        for (int i = 0; i < cnt; i++)
        {
            _list[i].RefreshData();
        }
    }

    void Update()
    {
        RefreshTime();
    }

    void RefreshTime()
    {
        // Throttle: after a refresh the counter resets to 0 and grows by Time.deltaTime each
        // frame, so at 60 fps the next refresh comes about 60 frames later.
        if (_intervalTime >= 1f)
        {
            _tmpGoldRemainingTime = CommonFunction.GetBuffTime(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldBuffTime);
            // The label is assigned only when the formatted string has changed.
            if (!GoldRemainingTime.text.Equals(_tmpGoldRemainingTime))
            {
                GoldRemainingTime.text = _tmpGoldRemainingTime;
            }
            _tmpExpRemainingTime = CommonFunction.GetBuffTime(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ExpBuffTime);
            if (!ExpRemainingTime.text.Equals(_tmpExpRemainingTime))
            {
                ExpRemainingTime.text = _tmpExpRemainingTime;
            }

            _intervalTime = 0f;
        }
        _intervalTime += Time.deltaTime;
    }

    /// <summary>
    /// Linear search over _list. Null entries are skipped, and the first item whose _dt.ItemId
    /// matches is returned, or null when none does.
    /// </summary>
    public BuffShopItem GetBuffShopItemByItemId(int ItemId)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            BuffShopItem item = _list[i];
            if (item == null)
            {
                continue;
            }
            if (item._dt.ItemId == ItemId)
            {
                return item;
            }
        }
        return null;
    }
}
