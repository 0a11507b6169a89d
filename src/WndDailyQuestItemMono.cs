/*
 * Holds one row's references: a description label, current and max count labels, a slider, two
 * item icons with counts, and several buttons and overlays; no methods.
 */
using UnityEngine;
using UnityEngine.UI;


public class WndDailyQuestItemMono : BaseMono {
	public Text Txt_Des;

	public Text Txt_CurCount;

	public Text Txt_MaxCount;

	public GameObject Obj_GetText;

	public GameObject Btn_Get;

	public GameObject Btn_Refresh;

	public GameObject Obj_Mask;

	public Slider Sld_Slider;

	public Image Img_ItemIcon;

	public Image Img_Item2Icon;

	public Text Txt_ItemCount;

	public Text Txt_Item2Count;

	public GameObject Btn_TipsShow;
}
