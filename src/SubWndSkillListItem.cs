/*
 * One selectable row in the WndSkillList picker. SetData draws the skill and marks the row when
 * its skillId equals the one passed in. A click hands the row's skill to the list window, and that
 * window calls SetTog on every row so only the chosen one stays marked.
 */
using UnityEngine;
using UnityEngine.UI;
public class SubWndSkillListItem : BaseSubWndItem<WndSkillListItemMono>
{
    private RefSkill curRefSkill;
    private SkillInfo curSkillInfo;
    #region [Method]

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        _baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        _baseWnd.GetComponent<Button>().onClick.AddListener(() =>
        {
            MgrMusic.Instance.SoundPlay(3, 1);
            OnClick(_baseWnd);
        });
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// _info is read directly, so a null argument fails on the next line. Obj_HadWorking and
    /// Obj_Free follow the combat config and free-skill managers.
    /// </summary>
    public void SetData(SkillInfo _info,int _userSkillId)
    {
        curSkillInfo = _info;
        curRefSkill = curSkillInfo.refSkill;
        CommonFunction.SetObjActive(mono.Obj_Tog, _userSkillId == curRefSkill.skillId);
        CommonFunction.SetText(mono.Txt_Name, curRefSkill.skillName.ToString().Trim());
        CommonFunction.SetIcon(mono.Img_Icon, curRefSkill.skillIcon);
        CommonFunction.SetObjActive(mono.Obj_HadGet, curSkillInfo != null);
        CommonFunction.SetObjActive(mono.Obj_HadWorking, BaseMgrSingleton<MgrHeroCombatConfig>.Instance.SkillHadWorking(_info.skillId));
        CommonFunction.SetObjActive(mono.Obj_Free, BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeSkill(_info.skillId));
    }

    #endregion
    #region [Event]

    private void OnClick(GameObject obj)
    {
        // Only reports the choice to the window. Nothing is saved until the window's save button
        // is pressed.
        BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.SetCurRefSkillInfo(curRefSkill, curSkillInfo);
    }
    public void SetTog(int _skillId)
    {
        CommonFunction.SetObjActive(mono.Obj_Tog, _skillId == this.curRefSkill.skillId);
    }
    #endregion
}
