/*
 * Holds one icon Image and one description Text, which are filled by other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassiveSkillInfoMono : BaseMono
{
    public Image Img_Icon;
    public Text Txt_Des;
}
