/*
 * Detail popup for one skill. It is filled by SetData and has close, background and get buttons.
 * SetData turns every optional part off, then shows one of two layouts. An owned skill gets the
 * translate object. An unowned skill gets a fragment counter and progress bar, plus the get button
 * once enough fragments are held. The get handler runs the same ownership and count checks again
 * before it sends the exchange request, and the popup closes after any get click.
 */
using UnityEngine;
using IO.Operations;

public class SubWndSkillDetail : BaseWndSingleton<SubWndSkillDetail, WndSkillDetailMono>
{
    /// <summary>
    /// The skill last passed to SetData. The get handler reads it, so SetData has to run before the
    /// button is used.
    /// </summary>
    private RefSkill _refBaseItem;
    #region [Override]

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        CommonFunction.SetButtonClick(mono.btnClose, OnCloseClick);
        CommonFunction.SetButtonClick(mono.btnBgClose, OnCloseClick);

        CommonFunction.SetButtonClick(mono.btnGet, OnGetClick);
    }

    /// <summary>
    /// Opening and closing go through the base class's OnMidOpen and OnMidClose variants, not the
    /// plain ones.
    /// </summary>
    public override void OnOpen()
    {
        base.OnMidOpen();
    }

    public override void OnClose()
    {
        base.OnMidClose();
    }

    #endregion
    #region [Event]

    private void OnCloseClick(GameObject obj)
    {
        OnClose();
    }

    /// <summary>
    /// The request goes out only if the skill is still not owned and the fragment count still meets
    /// the cost. A missing item entry counts as zero fragments. In every case the popup closes.
    /// </summary>
    void OnGetClick(GameObject obj)
    {
        SkillInfo info = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_refBaseItem.skillId);
        if (info == null)
        {
            ItemInfo info1 = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_refBaseItem.costItemId);
            int curCount = 0;
            if (info1 != null)
            {
                curCount = info1.count;
            }
            if (curCount >= _refBaseItem.skillExchangeCost)
            {
                BaseMgrSingleton<MgrSkill>.Instance.ReqSkillAddItem(_refBaseItem.skillId);
            }
        }
        OnClose();
    }
    
    #endregion
    #region [Method]

    public void SetData(RefSkill _refItem)
    {
        _refBaseItem = _refItem;
        SkillInfo info = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_refItem.skillId);
        CommonFunction.SetText(mono.skillName, _refItem.skillName.ToString().Trim());
        CommonFunction.SetIcon(mono.skillIcon, _refItem.skillIcon);
        CommonFunction.SetText(mono.skillDes, _refItem.skillDescribe.Trim());
        CommonFunction.SetObjActive(mono.translateObj, false);
        CommonFunction.SetObjActive(mono.symbolFragObj,false);
        CommonFunction.SetObjActive(mono.fragSlider.gameObject, false);
        CommonFunction.SetObjActive(mono.btnGet, false);
        CommonFunction.SetObjActive(mono.btnClose, false);

        // Each tag marker is shown when the skill's tag string contains that tag's name. Null
        // entries in the list are skipped.
        foreach (skillTagInfo wndInfo in mono._skillTagList)
        {
            if (wndInfo == null) continue;

            if (_refItem.tag.Contains(wndInfo.skillTag.ToString()))
            {
                CommonFunction.SetObjActive(wndInfo.skillTagObj, true);
            }
            else
            {
                CommonFunction.SetObjActive(wndInfo.skillTagObj, false);
            }
        }

        if (info == null)
        {
            // Unowned layout: show the fragment counter against the exchange cost.
            CommonFunction.SetObjActive(mono.symbolFragObj, true);
            CommonFunction.SetObjActive(mono.fragSlider.gameObject, true);
            ItemInfo info1 = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_refItem.costItemId);
            int curCount = 0;
            if (info1 != null)
            {
                curCount = info1.count;
            }
            else
            {
                curCount = 0;
            }
            CommonFunction.SetText(mono.currentFrag, curCount.ToString());
            CommonFunction.SetText(mono.maxFrag, _refItem.skillExchangeCost.ToString());
            // The cost is converted to float so the division gives a fraction. For example, 30
            // fragments against a cost of 60 sets the bar to 0.5.
            mono.fragSlider.value = curCount / float.Parse(_refItem.skillExchangeCost.ToString());
            // Close is shown in both cases. Get is added only when the count reaches the cost.
            if (curCount >= _refItem.skillExchangeCost)
            {
                CommonFunction.SetObjActive(mono.btnGet, true);
                CommonFunction.SetObjActive(mono.btnClose, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.btnClose, true);
            }
        }
        else
        {
            CommonFunction.SetObjActive(mono.translateObj, true);
            CommonFunction.SetObjActive(mono.btnClose, true);
        }
    }

    #endregion
}
