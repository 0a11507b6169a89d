/*
 * Holds close, confirm and cancel buttons and a task-name label.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndQuestTipsMono : BaseMono {
	public GameObject Btn_Close;

	public GameObject Btn_Confirm;

	public GameObject Btn_Cancel;

	public Text Txt_TaskName;
}
