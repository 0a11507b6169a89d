/*
 * Holds an icon, level labels, a toggle object and an integer index; no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndEventLvlItem : BaseMono {
	public Image ImageIcon;

	public Text LevelTxt;

	public Text LevelName;

	public int Index;

	public GameObject ObjToggle;

	public Text ToggleLevelName;

	public Text ToggleLevelTxt;
}
