/*
 * Holds references for one expression entry: name and icon, free and paid groups, a fragment
 * slider with counts, and obtainability markers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 表情item
/// </summary>
public class WndExpressionItemMono : BaseMono {

    public Text txtExpressionName;

    public Image imageExpressionIcon;

    public GameObject objFree;

    public Text txtFreeTime;

    public GameObject objNotFree;

    public Slider objSlider;

    public Text txtMaxFrag;

    public Text txtCurrentFrag;

    public GameObject objCanGet;

    public GameObject objHaveGet;
}
