/*
 * One skill tile in a collection grid. It shows name, icon, fragment progress, a lock mask and
 * free-skill markers, and a click opens the SubWndSkillDetail popup for that skill. SetData picks
 * one of three states: owned, unowned without enough fragments, or unowned with enough. Free
 * status comes from MgrRandomHeroAndSkill. RefreshCountDown updates the countdown text only while
 * the free marker is visible.
 */
using UnityEngine.UI;
using IO.Operations;

public class SubWndSkillItem : BaseSubWndItem<WndSkillItemMono>
{
    /// <summary>
    /// Table id of the skill entry, readable through GetId. This is not the skillId used for
    /// lookups.
    /// </summary>
    private int _Id;
    public int GetId { get { return _Id; } }
    private RefSkill _refBaseItem;
    #region [Basic]
    public override void Init(UnityEngine.GameObject _baseWnd)
    {
		base.Init(_baseWnd);
        // Old listeners are cleared first, so running Init again on the same object does not stack
        // click handlers.
        _baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        _baseWnd.GetComponent<Button>().onClick.AddListener( ()=>{
              MgrMusic.Instance.SoundPlayShot(3,1);
             _onClickExchange(_baseWnd);
            });
    }
    #endregion
    #region [Method]

    public void SetData(RefSkill _refItem)
    {
        _refBaseItem = _refItem;
        _Id = _refItem.id;
        SkillInfo info = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_refItem.skillId);
        CommonFunction.SetText(mono.skillName, _refItem.skillName.ToString().Trim());
        CommonFunction.SetIcon(mono.skillIcon, _refItem.skillIcon);
        CommonFunction.SetObjActive(mono.skillTranslate, false);
        CommonFunction.SetObjActive(mono.skillFragSymbol, false);
        // The mask marks a skill the player does not own yet.
        CommonFunction.SetObjActive(mono.Obj_Mask, info == null);
        if (info == null)
        {
            CommonFunction.SetObjActive(mono.skillFragSymbol, true);
            ItemInfo info1 = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_refItem.costItemId);
            int curCount = 0;
            if (info1 != null)
            {
                curCount = info1.count;
            }
            CommonFunction.SetText(mono.skillCurCount, curCount.ToString());
            CommonFunction.SetText(mono.skillMaxCount,_refItem.skillExchangeCost.ToString());
            CommonFunction.SetObjActive(mono.skillSlider.gameObject, true);
            CommonFunction.SetObjActive(mono.skillObjCombine, false);
            // The cost is converted to float so the result is a fraction. For example, 8 of 20
            // fragments gives 0.4.
            mono.skillSlider.value = curCount / float.Parse(_refItem.skillExchangeCost.ToString());
            //如果没有合成
            if (curCount < _refItem.skillExchangeCost)
            {
                // Inside this branch info is always null, so the get marker stays hidden and the
                // free countdown is shown.
                CommonFunction.SetObjActive(mono.Obj_Get, info != null);
                CommonFunction.SetObjActive(mono.objCombine, false);
                CommonFunction.SetObjActive(mono.Text_FreeCountDownTime.gameObject, info == null);//没获得才显示免费倒计时
                CommonFunction.SetObjActive(mono.Obj_Free, BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeSkill(_refItem.skillId));
                CommonFunction.SetObjActive(mono.Obj_NotFree, !BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeSkill(_refItem.skillId));
            }
            //如果已经合成
            else
            {
                CommonFunction.SetObjActive(mono.Obj_Get, info != null);
                CommonFunction.SetObjActive(mono.Text_FreeCountDownTime.gameObject,false);//已合成不显示免费倒计时
                //如果这个技能免费，则优先进入免费
                if (BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeSkill(_refItem.skillId))
                {
                    CommonFunction.SetObjActive(mono.Obj_Free, true);
                    CommonFunction.SetObjActive(mono.Obj_NotFree, false);
                    CommonFunction.SetObjActive(mono.objCombine, true);
                }
                else
                {
                    CommonFunction.SetObjActive(mono.Obj_Free, false);
                    CommonFunction.SetObjActive(mono.Obj_NotFree, true);
                    CommonFunction.SetObjActive(mono.objCombine, false);
                    CommonFunction.SetObjActive(mono.skillSlider.gameObject, false);
                    CommonFunction.SetObjActive(mono.skillObjCombine, true);
                }
            }
        }
        else
        {
            // Owned skill: the translate object is shown, the progress bar is hidden, and the free
            // markers still follow the free status.
            CommonFunction.SetObjActive(mono.skillTranslate, true);
            CommonFunction.SetObjActive(mono.skillSlider.gameObject, false);
            CommonFunction.SetObjActive(mono.objCombine, false);
            CommonFunction.SetObjActive(mono.Obj_Get, info != null);
            CommonFunction.SetObjActive(mono.Text_FreeCountDownTime.gameObject, info == null);
            CommonFunction.SetObjActive(mono.Obj_Free, BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeSkill(_refItem.skillId));
            CommonFunction.SetObjActive(mono.Obj_NotFree, !BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeSkill(_refItem.skillId));
        }
    }

    public override void Show()
    {
		base.Show();
    }

    public override void Hide()
    {
		base.Hide();
    }

    public override void Discard()
    {
		base.Discard();
    }

    #endregion
    #region [Event]
    /// <summary>
    /// The popup is opened first and then filled with this tile's skill.
    /// </summary>
    void _onClickExchange(UnityEngine.GameObject go)
    {
        BaseWndSingleton<SubWndSkillDetail, WndSkillDetailMono>.Instance.OnOpen();
        BaseWndSingleton<SubWndSkillDetail, WndSkillDetailMono>.Instance.SetData(_refBaseItem);
    }
    /// <summary>
    /// Meant to be called repeatedly from outside. Tiles whose free marker is hidden are skipped.
    /// </summary>
    public void RefreshCountDown()
    {
        if(mono.Obj_Free.activeSelf)
            CommonFunction.SetText(mono.Text_FreeCountDownTime, CommonFunction.GetNextDayCountTime(1));
    }
    #endregion
}
