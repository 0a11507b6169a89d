using UnityEngine;

/// <summary>
/// 充值物品信息
/// </summary>
public class RechargeInfo
{
    /// <summary>
    /// 充值表ID
    /// </summary>
    public int rechargeId;

    /// <summary>
    /// Holds only the recharge table id.
    /// </summary>
    public RechargeInfo(int _rechargeId)
    {
        this.rechargeId = _rechargeId;
    }
}
