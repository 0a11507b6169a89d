/*
 * Holds a close button, a grid object and an item prefab; no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndDailyQuestBookTipsMono : BaseMono {
	public GameObject Btn_Close;	
    public GameObject itemGrid;
    public WndSummonBookRewardItemMono itemPrefab;
}
