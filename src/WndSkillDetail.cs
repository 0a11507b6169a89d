/*
 * Holds the skill detail popup's references. These are the name, icon, description, fragment count
 * texts and slider, close buttons, a get button, and a list pairing each SkillTag with its marker
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;

public class WndSkillDetailMono : BaseMono
{
    public Text skillName;
    public Image skillIcon;
    public Text skillDes;
    public Text currentFrag;
    public Text maxFrag;
    public Slider fragSlider;
    public GameObject translateObj;
    public GameObject symbolFragObj;

    public GameObject btnClose;
    public GameObject btnBgClose;
    public GameObject btnGet;    //技能上阵

    public List<skillTagInfo> _skillTagList;
}

/// <summary>
/// Serializable so the _skillTagList entries can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class skillTagInfo
{
    public SkillTag skillTag;
    public GameObject skillTagObj;
}
