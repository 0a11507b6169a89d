/*
 * Holds the references behind a passive-skill display button. PlayerCtrl and RefSkill are stored
 * and read back through plain setter and getter pairs with no other logic, while the button, image
 * and texts are public fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 被动技能专用按钮，功能为展示被动信息
/// 释放技能位置为BattlePanel->BattleHudTop->AnchorTopRight->leftButtonGroup->passiveSkill_Component
/// </summary>
public class SkillPassiveCompoent : MonoBehaviour
{
    [Tooltip("被动技能专用")]
    public GameObject skillButton;                              //当没有摇杆时，需要绑定一个技能按钮
    public Image skillImage;
    public Text skillLvl;             //技能等级
    public Text skillName;             //技能名称
    PlayerCtrl playerCtrl;
    RefSkill refSkill;

    public void SetPlayerCtrl(PlayerCtrl _playerCtrl)
    {
        this.playerCtrl = _playerCtrl;
    }
    public PlayerCtrl GetPlayerCtrl()
    {
        return this.playerCtrl;
    }
    public void SetRefSkill(RefSkill _refSkill)
    {
        refSkill = _refSkill;
    }
    public RefSkill GetRefSkill()
    {
        return refSkill;
    }
}
