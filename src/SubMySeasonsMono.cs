using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// objNone is shown when there are no season records.
/// </summary>
public class SubMySeasonsMono : BaseMono
{
    /// <summary>
    /// 父节点
    /// </summary>
    public GridLayoutGroup Grid;
    /// <summary>
    /// 子节点预置体
    /// </summary>
    public SubSeasonItemMono ItemPrefab;
    /// <summary>
    /// 没有赛季记录
    /// </summary>
    public GameObject objNone;
}
