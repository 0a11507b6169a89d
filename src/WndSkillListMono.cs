/*
 * Holds the skill list panel's close and save buttons, name and description texts, three title
 * objects, row grid and template, and its skillToggleInfo tabs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using IO.Operations;

/// <summary>
/// 技能界面List.
/// </summary>

public class WndSkillListMono : BaseMono
{
    public GameObject Btn_Close;
    public GameObject Btn_Save;

    public Text Txt_Name;
    public Text Txt_Des;

    public GameObject Obj_Title1;
    public GameObject Obj_Title2;
    public GameObject Obj_Title3;
    public GridLayoutGroup Grid_Parents;
    public WndSkillListItemMono Item_Prefabs;

    public List<skillToggleInfo> toggleList;
}
