/*
 * References for the icon picker: close and confirm buttons, an item prefab and its grid.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Icon界面
/// </summary>
public class WndIconMono : BaseMono
{
    public GameObject Btn_Close;

    public GameObject Btn_Confirm;  

    public WndIconItemMono Obj_Item;

    public GridLayoutGroup Grid_Parents;
}
