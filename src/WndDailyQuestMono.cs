/*
 * Holds the window's references, including its child item, task, gift-tip and book-tip components
 * and a list linking book ids to prefabs; no methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WndDailyQuestMono : BaseMono {
	public GameObject Btn_Close;

	public GridLayoutGroup Obj_Grid;

	public Slider Sld_Slider;

	public GameObject Btn_Open;

	public GameObject Btn_Disable;

	public GameObject Obj_SilderReference;

	public GameObject Btn_Tips;

	public Text Txt_CurBoxScore;

	public Text Txt_TagetBoxScore;

	public Text Txt_Time;

	public Text Txt_BoxName;

	public WndDailyQuestItemMono Obj_Item;

	public WndDailyTaskItemMono Obj_DayTaskMono;

	public WndDailyQuestGiftTipsMono Obj_GiftTips;

	public WndDailyQuestBookTipsMono Obj_BookTips;

	public List<BookTypeInfo2> Obj_BookIconList;
}

/// <summary>
/// Serializable so Unity can store a list of these inside the component, each pairing a string id
/// with a prefab.
/// </summary>
[System.Serializable]
public class BookTypeInfo2
{
	public string bookId;
	public GameObject bookPrefab;
}
