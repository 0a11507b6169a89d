/*
 * Holds one shop tab's toggle, selection marker, red dot and the panel it belongs to. Unlike the
 * other shop views, it derives from MonoBehaviour directly rather than BaseMono.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主商店的item.
/// </summary>
public class WndShopTabItemMono : MonoBehaviour
{
    //选中
    public GameObject Obj_Select;
    public GameObject Obj_RedDot;
    public GameObject Obj_MonoPanel;
    public Toggle Tog;
}
