using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rank point rows are created under Grid_Parents from obj_Prefabs.
/// </summary>
public class SubSubPlayerHistoryMatchMono : BaseMono
{
    /// <summary>
    /// 父节点
    /// </summary>
    public GridLayoutGroup Grid_Parents;
    /// <summary>
    /// 子节点预置体
    /// </summary>
    public SubRankPointMono obj_Prefabs;
}
