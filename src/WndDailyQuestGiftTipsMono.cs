/*
 * Holds an icon, a count label, a close button and an object list; no methods.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class WndDailyQuestGiftTipsMono : BaseMono {
	public Image Img_Icon;

	public Text Txt_Count;

	public GameObject Btn_Close;

	public List<GameObject> List_Obj;
}
