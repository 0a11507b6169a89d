/*
 * Holds one skill list row's name, icon, toggle, and markers for obtained, in use and free.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndSkillListItemMono : BaseMono
{
    public Text Txt_Name;
    public Image Img_Icon;

    public GameObject Obj_HadGet;
    public GameObject Obj_HadWorking;
    public GameObject Obj_Tog;
    public GameObject Obj_Free;
}
