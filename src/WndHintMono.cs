using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示界面
/// </summary>
public class WndHintMono : BaseMono
{
    /// <summary>
    /// 提示文本
    /// </summary>
    public Text Txt_HintContent;
}
