/*
 * Holds the event window's back button, tab toggles, an input field, the sign-on and level-reward
 * panels, and two dot objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WndEventMono : BaseMono {
	public Text Txt_Transform;

	public GameObject Btn_Back;

	public List<Toggle> Tog_List;

	public InputField Ipt_Exchange;

	public WndEvent8dayMono SignOnMono;

	public WndEventLevelRewardNewMono rewardLvlNewMono;

	public GameObject objDaySignDot;

	public GameObject objMilepostDot;
}
