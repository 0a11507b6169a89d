/*
 * Holds the fields for WndBattleResult2. Root wraps all the content so it can be hidden until data
 * arrives, and the texts cover the name, level, exp bar, rank, kills and the rank and buff parts
 * of gold and exp.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndBattleResult2Mono : BaseMono
{
    public GameObject Root;

    public Text Txt_Name;
    public Text Txt_Rank;
    public Text Txt_Lvl;

    public Image Img_Icon;

    /// <summary>
    /// Receives the level progress fraction as its fillAmount.
    /// </summary>
    public Image Img_Exp;
    public Text CurExp;
    public Text NextExp;

    public Text RankCount;
    public Text BigRankCount;
    public Text KillCount;

    public Text GoldCount;

    public Text ExpNum;

    public Text RankGoldCount;
    public Text RankExpCount;
    public Text BuffGoldCount;
    public Text BuffExpCount;

    /// <summary>
    /// These panels are shown only while their buff button is held down.
    /// </summary>
    public GameObject Panel_Gold;
    public GameObject Panel_Exp;

    public GameObject GoldBuffBtn;
    public GameObject ExpBuffBtn;
    public Text Txt_GoldBuffTime;
    public Text Txt_ExpBuffTime;

    public GameObject ShareBtn;
    public GameObject BackBtn;
}
