/*
 * Shows the mailbox list. WndMail.OnOpen asks MgrMail for the mail list, and RefreshInfo draws
 * MgrMail's list into a pool of SubWndMailItem rows, showing a no-mail marker when the list is
 * empty. Clicking a row, once the window's animation allows it, opens WndMailDetail for that row's
 * MailInfo. SubWndMailDetailItem renders one ItemInfo, either as a whole hero or skill or as a
 * stack of pieces.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubWndMailDetailItem : BaseSubWndItem<WndMailDetailItemMono>
{
    public SubWndMailDetailItem()
    { }

    #region Interface

    #region Base Method

    /// <summary>
    /// 子窗口初始化
    /// </summary>
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
    }

    /// <summary>
    /// 子窗口打开执行方法
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 子窗口隐藏执行方法
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
    #endregion

    /// <summary>
    /// refItem must be set on _item, since its fields are read directly.
    /// </summary>
    public void SetData(ItemInfo _item)
    {
        CommonFunction.SetText(mono.Txt_Count,_item.count.ToString());
        CommonFunction.SetIcon(mono.Img_ChipIcon, _item.refItem.itemIcon);
        CommonFunction.SetIcon(mono.Img_NotChipIcon, _item.refItem.itemIcon);
        CommonFunction.SetObjActive(mono.Obj_HeroFrame, false);
        CommonFunction.SetObjActive(mono.Obj_SkillFrame, false);
        CommonFunction.SetText(mono.Txt_Name, _item.refItem.itemName);
        bool IsAll = true;
        // Item ids 1 and 2 skip the conversion check and use the whole-item panel. Other ids below
        // 10000 are resolved as skills, and the rest as heroes, in both cases through
        // itemCompoundId.
        if (_item.refItem.itemId != 1 && _item.refItem.itemId != 2)
        {
            if (_item.refItem.itemId < 10000)
            {
                RefSkill _refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(_item.refItem.itemCompoundId);
                // Only an exact match to the exchange cost shows the entry as one whole skill. For
                // example, with skillExchangeCost 30, a count of 30 shows "1" with the skill frame
                // and name. A count of 10 or 60 stays on the piece panel with its own count.
                if (_item.count == _refSkill.skillExchangeCost)
                {
                    CommonFunction.SetText(mono.Txt_Count, "1");
                    CommonFunction.SetObjActive(mono.Obj_SkillFrame, true);
                    CommonFunction.SetText(mono.Txt_Name, _refSkill.skillName);
                }
                else
                {
                    IsAll = false;
                }
            }
            else
            {
                RefHero _refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_item.refItem.itemCompoundId);
                // Heroes follow the same exact-match rule using heroExchangeCost.
                if (_item.count == _refHero.heroExchangeCost)
                {
                    CommonFunction.SetText(mono.Txt_Count, "1");
                    CommonFunction.SetObjActive(mono.Obj_HeroFrame, true);
                    CommonFunction.SetText(mono.Txt_Name, _refHero.heroName);
                }
                else
                {
                    IsAll = false;
                }
            }
            
        }
        // IsAll switches between the two panels, so exactly one of Obj_AllPanel and Obj_ChipPanel
        // is active.
        CommonFunction.SetObjActive(mono.Obj_AllPanel, IsAll);
        CommonFunction.SetObjActive(mono.Obj_ChipPanel , !IsAll);
    }




    #endregion
}

public class SubWndMailItem : BaseSubWndItem<WndMailItemMono>
{
    public SubWndMailItem() { }

    /// <summary>
    /// SetData stores this value and the click reads it, so the detail window gets the mail this
    /// row last displayed.
    /// </summary>
    private MailInfo mailInfo;

    #region Interface

    #region Base Method

    /// <summary>
    /// 子窗口初始化
    /// </summary>
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        GameObject wndObj = _baseWnd;
        // Existing listeners on the row's Button are cleared, so a click runs only this handler.
        wndObj.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        wndObj.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            // Clicks pass only when layer 0 of WndMail's Animator has normalizedTime past 1 or is
            // in the state named "New State". This reads WndMail.Anim, which WndMail.OnInit sets.
            AnimatorStateInfo stateInfo = BaseWndSingleton<WndMail, WndMailMono>.Instance.Anim.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.normalizedTime > 1f || stateInfo.IsName("New State"))
            {
                MgrMusic.Instance.SoundPlayShot(3, 1.0f);
                OpenDetailWnd(_baseWnd);
            }
        });

    }

    /// <summary>
    /// 子窗口打开执行方法
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 子窗口隐藏执行方法
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }

    public override void Discard()
    {
        base.Discard();
    }
    #endregion

    public void SetData(MailInfo _mailInfo)
    {
        mailInfo = _mailInfo;

        CommonFunction.SetText(mono.Txt_Sender, _mailInfo.senderName);
        CommonFunction.SetText(mono.Txt_Title, _mailInfo.title);
        CommonFunction.SetText(mono.Txt_Time, CommonFunction.GetDateTime(_mailInfo.time, true));
        // The read and unread markers are set to opposite states, so exactly one shows.
        CommonFunction.SetObjActive(mono.Obj_HadReadMail.gameObject, _mailInfo.hasRead);
        CommonFunction.SetObjActive(mono.Obj_NewMail.gameObject, !_mailInfo.hasRead);
    }

    private void OpenDetailWnd(GameObject obj)
    {
        BaseWndSingleton<WndMailDetail, WndMailDetailMono>.Instance.OnOpenDetailWnd(mailInfo);
    }
    #endregion
}

/// <summary>
/// 邮箱窗口
/// </summary>
public class WndMail : BaseWndSingleton<WndMail, WndMailMono>
{
    public WndMail()
    { }

    #region Define

    /// <summary>
    /// 邮件列表
    /// </summary>
    private List<SubWndMailItem> list;

    /// <summary>
    /// Animator on the mail window root. PlayAnim plays its "Open" state, and rows check its state
    /// before reacting to clicks.
    /// </summary>
    public Animator Anim;

    #endregion Define
    #region Base Method

    /// <summary>
    /// 窗口初始化
    /// </summary>
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        list = new List<SubWndMailItem>();

        // The row template stays hidden, and rows are obtained from it through GetItemWnd.
        CommonFunction.SetObjActive(mono.Obj_MailItem.gameObject, false);

        CommonFunction.SetButtonClick(
        mono.Btn_Return,
        (GameObject go) =>
        {
            OnClose();
        });

        CommonFunction.SetButtonClick(
            mono.Btn_DelectAll,
            (GameObject go) =>
            {
                BaseMgrSingleton<MgrMail>.Instance.SendDeleteAll();
            }
            );

        Anim = mono.gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// 窗口打开方法
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();

        // OnOpen only sends the request. Rows are drawn when RefreshInfo runs against MgrMail's
        // list.
        BaseMgrSingleton<MgrMail>.Instance.ReqMailList();
    }

    /// <summary>
    /// 窗口关闭方法
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
    }
    #endregion Base Method

    #region
    public void PlayAnim()
    {
        Anim.Play("Open");
    }
    public void RefreshInfo()
    {
        // Rows use index pooling: rows up to the mail count are refilled or created, and leftover
        // rows are hidden, never removed. With zero mails, every existing row is hidden and
        // NoMailObj is shown.
        int count = BaseMgrSingleton<MgrMail>.Instance.list.Count;
        int itemCount = list.Count;
        if(count > 0)
        {
            mono.NoMailObj.SetActive(false);
        }
        else
        {
            mono.NoMailObj.SetActive(true);
        }
        for (int i = 0; i < count; i++)
        {
            if (i > itemCount - 1)
            {
                GameObject _go = CommonFunction.GetItemWnd(mono.Grid_Parent.gameObject, mono.Obj_MailItem.gameObject);

                SubWndMailItem _item = new SubWndMailItem();
                _item.Init(_go);
                _item.SetData(BaseMgrSingleton<MgrMail>.Instance.list[i]);
                _item.Show();

                list.Add(_item);
            }
            else
            {
                list[i].Show();
                list[i].SetData(BaseMgrSingleton<MgrMail>.Instance.list[i]);
            }
        }
        for (int i = count; i < itemCount; i++)
        {
            list[i].Hide();
        }
    }
    #endregion

}
