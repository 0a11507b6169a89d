/*
 * Holds the skill window's tab list, row template and grid, all three read by WndSkill.
 */
using UnityEngine;
using System.Collections.Generic;
using IO.Operations;

/// <summary>
/// 技能界面.
/// </summary>
public class WndSkillMono : BaseMono
{
    public List<skillToggleInfo> toggleList;
    public WndSkillItemMono prefab;
    public GameObject grid;
}

/// <summary>
/// Serializable tab entry: skillObj is the clickable button, and toggleObj is the highlight
/// WndSkill shows while skillType is selected.
/// </summary>
[System.Serializable]
public class skillToggleInfo
{
    public SkillTag skillType;
    public GameObject skillObj;
    public GameObject toggleObj;
}
