using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the season record list.
/// </summary>
public class SubSeasonMono : BaseMono
{
    /// <summary>
    /// 枚举显示
    /// </summary>
    public Text Txt_Name;
    /// <summary>
    /// 排名
    /// </summary>
    public Text Txt_Ranking;
    /// <summary>
    /// 图片
    /// </summary>
    public Image Img_Icon;
}
