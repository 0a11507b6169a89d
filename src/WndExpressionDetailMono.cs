/*
 * Holds the scene references for the expression detail view: name, icon and description, a
 * fragment progress slider with its counts, and objects for the close, get, disabled, obtained and
 * spend states.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 表情详细UI
/// </summary>
public class WndExpressionDetailMono : BaseMono
{
    public GameObject objClose;

    public GameObject objBg;

    public GameObject objGet;

    public GameObject objDisable;

    public Text txtExpressionName;

    public Image imgExpressionIcon;

    public Slider sliderExpression;

    public Text txtMaxFrag;

    public Text txtCurrentFrag;

    public GameObject objHaveGet;

    public Text txtExpressionDes;

    public GameObject objSpendType;

    public Text txtExpressionSpendValue;
}
