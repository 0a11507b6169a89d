/*
 * Holds close controls, two share-value labels, two share buttons, and a cooldown object with its
 * label.
 */
using UnityEngine.UI;
using UnityEngine;

public class WndShareMono : BaseMono {
	public GameObject btnClose;

	public GameObject objBgClose;

	public Text txtTodayShareValue;

	public Text txtShareValue;

	public GameObject btnShare;

	public GameObject btnShare_TimeLine;

	public GameObject objCooldown;

	public Text txtCooldown;
}
