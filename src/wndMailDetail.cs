/*
 * Shows one mail's title, sender, body and reward items, and sends read or delete requests for it.
 * OnOpenDetailWnd opens the window, stores the mail for the buttons to use, and fills the reward
 * grid by reusing pooled reward items. It creates more items from a hidden prefab when needed.
 * While the window is open, it listens for the UIRefreshMailDetailInfo broadcast and closes itself
 * when that arrives. OnClose removes the listener.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WndMailDetail : BaseWndSingleton<WndMailDetail, WndMailDetailMono>
{

    /// <summary>
    /// Mail last shown. OnRead, OnDelete and OnOpenUpdateDetailInfo read its id, so OnOpenDetailWnd
    /// must run before any of them.
    /// </summary>
    private MailInfo mailInfo;
    private List<WndEventRewardItem> list;

    #region OnInit  
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        list = new List<WndEventRewardItem>();
        // The prefab serves only as a template: it is hidden here, and each copy is made visible
        // when it is created.
        CommonFunction.SetObjActive(mono.Obj_Prefab.gameObject, false);
        CommonFunction.SetButtonClick(mono.Btn_Return, (go) => { OnClose(); });
        CommonFunction.SetButtonClick(mono.Btn_Read, (go) => { OnRead(); });
        CommonFunction.SetButtonClick(mono.Btn_Delete, (go) => { OnDelete(); });
    }
    #endregion

    #region Overridable Event Functions
    public override void OnOpen()
    {
        base.OnOpen();
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshMailDetailInfo, (they) => OnClose());
    }

    public override void OnClose()
    {
        base.OnClose();
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshMailDetailInfo);
    }

    #endregion

    #region Public Method  
    public void OnOpenUpdateDetailInfo()
    {
        // Looks up the current copy of the stored mail by id and redraws the window only if that
        // mail still exists.
        MailInfo info = BaseMgrSingleton<MgrMail>.Instance.GetMailInfoByMailId(mailInfo.id);
        if (info != null)
        {
            OnOpenDetailWnd(info);
        }

    }

    public void OnOpenDetailWnd(MailInfo _info)
    {
        OnOpen();
        mailInfo = _info;
        CommonFunction.SetText(mono.Txt_Title, _info.title);
        CommonFunction.SetText(mono.Txt_Sender, _info.senderName);
        CommonFunction.SetText(mono.Txt_Content, _info.content);

        // The read button shows only for unread mail; once the mail is read, the disabled button
        // shows in its place.
        CommonFunction.SetObjActive(mono.Btn_Read, !_info.hasRead);
        CommonFunction.SetObjActive(mono.Btn_Disable, _info.hasRead);

        int count = _info.rewardList.Count;
        int temp = list.Count;
        for (int i = 0; i < count; i++)
        {
            string rewardId = _info.rewardList[i];
            if (i > temp - 1)
            {
                GameObject pay = CommonFunction.GetItemWnd(mono.Grid_Parents.gameObject, mono.Obj_Prefab.gameObject);
                pay.gameObject.SetActive(true);
                WndEventRewardItem item = pay.GetComponent<WndEventRewardItem>();
                item.InitData(rewardId);
                list.Add(item);
            }
            else
            {
                list[i].gameObject.SetActive(true);
                list[i].InitData(rewardId);
            }
        }

        for (int j = count; j < temp; j++)
        {
            list[j].Hide();
        }
    }

    #endregion

    #region Button Response

    /// <summary>
    /// 阅读邮件
    /// </summary>
    private void OnRead()
    {
        BaseMgrSingleton<MgrMail>.Instance.SendReadMail(mailInfo.id);
    }

    /// <summary>
    /// 删除阅读邮件
    /// </summary>
    private void OnDelete()
    {
        // Deleting is refused with a hint for unread mail, so a mail must be read before it can be
        // deleted.
        if (!mailInfo.hasRead)
        {
            CommonFunction.ShowHint("NoMailHadReaded");
            return;
        }
        BaseMgrSingleton<MgrMail>.Instance.SendDeleteMail(mailInfo.id);
    }

    #endregion
}
