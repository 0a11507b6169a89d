using System;

/// <summary>
/// One reward entry: item ID, type and count.
/// </summary>
public struct RewardStruct
{
    /// <summary>
    /// 奖励ID:银币,金币
    /// </summary>
    public int ID;
    /// <summary>
    /// 奖励类型: 1是基础,2是装备
    /// </summary> 
    public int Type;
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int Count;

    public RewardStruct(int iD, int type, int count)
    {
        ID = iD;
        Type = type;
        Count = count;
    }
}
