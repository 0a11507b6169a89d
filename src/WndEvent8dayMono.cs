/*
 * Holds a day-entry prefab, its grid, a highlight transform, the tips component and get and
 * disabled buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndEvent8dayMono : BaseMono
{
	public WndEvent8dayItemMono prefab;

	public GridLayoutGroup Grid;

	public Transform HighLightSprite;

	public WndEvent8dayItemTipsMono Tips;

	public Text ToggleText;

	public GameObject btnGet;

	public GameObject btnDisable;
}
