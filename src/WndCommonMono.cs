/*
 * Groups public references to Text, Image, Toggle and GameObject elements in one component with no
 * methods of its own, so code holding this component reaches them through these fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WndCommonMono : BaseMono {
	public Text Txt_Name;

	public Text Txt_Rank;

	public Text Txt_Crystal;

	public Text Txt_Gold;

	public Text Txt_Lvl;

	public Image Img_Icon;

	public Image Img_Exp;

	public Text txtCurExp;

	public Text txtMaxExp;

	public List<Toggle> toggleList;

	public GameObject Btn_Player;

	public GameObject Btn_Diamond;

	public GameObject Btn_Gold;
    public GameObject heroDotObj;
    public GameObject skillDotObj;
    public GameObject summonDotObj;

    public GameObject btnNotice;
}
