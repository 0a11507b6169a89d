/*
 * Holds one task row's references: count labels, a time label and slider, a get button, two item
 * icons with counts, and overlay objects; no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndDailyTaskItemMono : BaseMono {
	public Text Txt_CurCount;

	public Text Txt_AllCount;

	public GameObject Obj_TimeText;

	public Text Txt_Time;

	public GameObject Obj_GetText;

	public Slider Sld_Time;

	public GameObject Btn_Get;

	public GameObject Obj_AllHadGet;

	public Image Img_ItemIcon;

	public Image Img_Item2Icon;

	public Text Txt_ItemCount;

	public Text Txt_Item2Count;

	public GameObject Btn_TipsShow;
}
