/*
 * Holds a secret trade entry and resolves its RefItem from the id inside the reward string.
 */
using UnityEngine;


public class SecretTradeInfo
{
    public int SecretTradeId;
    public string SecretTradeItemReward;
    public string SecretTradePrice;
    public RefItem RefItem;

    public SecretTradeInfo(int _SecretTradeId, string _SecretTradeItemReward, string _SecretTradePrice)
    {
        this.SecretTradeId = _SecretTradeId;
        this.SecretTradeItemReward = _SecretTradeItemReward;
        this.SecretTradePrice = _SecretTradePrice;
        // The second ':'-separated part is parsed as the item id, so "2:1001:1" gives 1001. A
        // string with fewer parts or a non-numeric second part throws.
        this.RefItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(SecretTradeItemReward.Split(':')[1].ToString()));
    }
}
