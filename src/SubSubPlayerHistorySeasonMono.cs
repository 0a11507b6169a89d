using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Season rows are created under Grid_Parent from Obj_Prefabs.
/// </summary>
public class SubSubPlayerHistorySeasonMono : BaseMono
{
    /// <summary>
    /// 父节点
    /// </summary>
    public GridLayoutGroup Grid_Parent;
    /// <summary>
    /// 子节点预置体
    /// </summary>
    public SubSeasonMono Obj_Prefabs;
}
