/*
 * Holds one day entry's references: title and description labels, several icon panels with their
 * images, a currency panel and a mask; no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndEvent8dayItemMono : BaseMono
{
	/// <summary>
	/// Desc is the only plain data field here; every other field is a UI reference.
	/// </summary>
	public string Desc;

	public Text Txt_Title;

	public Text Txt_Discription;

    public Text txtHeroName;
    public Text txtSkillName;
    public Text txtSkinName;

	public GameObject Obj_Mask;

	public Transform ToggleRoot;

	public GameObject ObjPanelHero;
	public Image imgHeroIcon;
	public GameObject ObjPanelSkill;
	public Image imgSkillIcon;
	public GameObject ObjPanelPieceHero;
	public Image imgPieceHeroIcon;
	public GameObject ObjPanelPieceSkill;
	public Image imgPieceSkillIcon;
	public GameObject Obj_AllPanel;
	public Image Img_Icon;

	public GameObject objPanelCurrency;
	public Image imgCurrencyType;
	public Text txtCurrencyValue;

	public Image imgFace;
	public Image imgSkin;
	public Image ImgType;
}
