using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Icon item
/// </summary>
public class WndIconItemMono : BaseMono
{
    /// <summary>
    /// objLock marks an icon that is still locked.
    /// </summary>
    public Image Icon;

    public GameObject Obj_Toggle;

    public GameObject objLock;           //表情是否锁住

}
