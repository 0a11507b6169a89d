/*
 * Holds the tip panel's references: name and description labels and the same kinds of icon panels
 * as the day entry.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives straight from MonoBehaviour, so Unity serializes these public fields.
/// </summary>
public class WndEvent8dayItemTipsMono : MonoBehaviour {
	public GameObject objClose;

	public Text txtItemName;


	public Text txtHeroName;

	public Text txtSkillName;

	public Text txtSkinName;

	public Text txtItemDes;

	public GameObject objPanelHero;

	public Image imgHeroIcon;

	public GameObject objPanelSkill;

	public Image imgSkillIcon;

	public GameObject objPanelPieceHero;

	public Image imgPieceHeroIcon;

	public GameObject objPanelPieceSkill;

	public Image imgPieceSkillIcon;
	public GameObject Obj_AllPanel;
	public Image Img_Icon;

	public Image imgFaceIcon;

	public Image imgSkinIcon;

	public GameObject objPanelCurrency;
	public Image imgCurrency;
}
