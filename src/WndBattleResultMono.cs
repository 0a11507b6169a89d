/*
 * Holds the fields for the battle result list window: a return button, a grid with a row prefab
 * and the player's own row, gold and exp buff buttons with their hold panels, and reward and exp
 * texts with their buff parts.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndBattleResultMono : BaseMono
{
    public GameObject returnBtn;
    public GameObject itemGrid;
    /// <summary>
    /// Typed as WndBattleResultItemMono, so each instance made from it comes with its row fields
    /// already wired.
    /// </summary>
    public WndBattleResultItemMono itemPrefab;

    public WndBattleResultItemMono selfItem;

    public GameObject Panel_Gold;
    public GameObject Panel_Exp;
    public GameObject GoldBuffBtn;
    public GameObject ExpBuffBtn;
    public GameObject Group_Coin;

    public GameObject Text_noreward_Obj;
    public Text Txt_BaseExp;
    public GameObject objBuffExp;
    public Text Txt_BuffExp;

    public Text Txt_RewardCount;
    public Text Txt_BuffReward;
    public GameObject objBuffReward;

    public Text Txt_GoldBuffTime;
    public Text Txt_ExpBuffTime;
}
