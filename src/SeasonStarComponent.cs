/*
 * Shows a star count by toggling the first child of each transform in Stars: the child is active
 * when its index is below count, so count 3 lights stars 0–2 and count 0 or less lights none.
 */
using UnityEngine;

/// <summary>
/// 排位星星父节点
/// </summary>
public class SeasonStarComponent:MonoBehaviour
{
    /// <summary>
    /// 所有星星
    /// </summary>
    public Transform[] Stars;

    /// <summary>
    /// 星星总数
    /// </summary>
    public int StarCount;

    /// <summary>
    /// 根据数量切换
    /// </summary>
    public void SetStarToggle(int count)
    {
        int length = Stars.Length;
        for (int i = 0; i < length; i++)
        {
            if (i < count)
            {
                Stars[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                Stars[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
