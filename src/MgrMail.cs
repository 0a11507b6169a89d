/*
 * Keeps the client's mailbox as one list and keeps it in step with the server. Request methods
 * build a JsonValue and send it under the MyMails operation, with a sub-code for list, add, update
 * or delete. The matching result methods change the list and then refresh WndMail or the detail
 * window. Unread mails are kept at the front and read mails at the back, both when a list result
 * is merged and when a read reply moves a mail. Init has to run first, since list stays null until
 * then.
 */
using System.Collections.Generic;
using UnityEngine;
using IO.Operations;

/// <summary>
/// 邮件管理器
/// </summary>
public class MgrMail : BaseMgrSingleton<MgrMail>
{
    /// <summary>
    /// 存储列表
    /// </summary>
    public List<MailInfo> list;

    /// <summary>
    /// Creates the list before asking the server for it, so the list is ready whenever a reply
    /// touches it; calling Init again replaces the list and drops any mails already held.
    /// </summary>
    public void Init()
    {
        list = new List<MailInfo>();
        ReqMailList();
    }

    /// <summary>
    /// Empties the list but keeps the same object, unlike Init, which builds a new one.
    /// </summary>
    public void InitLogout()
    {
        list.Clear();
    }

    /// <summary>
    /// 请求邮箱列表
    /// </summary>
    public void ReqMailList()
    {
        JsonValue jsv = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyMails, MySubOperationCode.GetList, jsv);
    }

    /// <summary>
    /// Sends a fixed test mail under the AddItem sub-code, with a fixed title, content, reward
    /// string, sender name, icon and a MailSendToId of "0".
    /// </summary>
    public void SendMail()
    {
        JsonValue jsv = new JsonValue();
        jsv.Add("MailTitle", "gmtest1");
        jsv.Add("MailContent", "i am gm");
        string strSkill = string.Empty;
        // Joins every ready active skill as id:cost pairs ending in semicolons: skills 5 (cost 10)
        // and 7 (cost 20) give "5:10;7:20;", and the Remove below trims the last semicolon to
        // leave "5:10;7:20".
        for (int i = 0; i < BaseRefDataSingleton<RefSkillList>.Instance.refList.Count; i++)
        {
            if (BaseRefDataSingleton<RefSkillList>.Instance.refList[i].skillIsReady 
                && BaseRefDataSingleton<RefSkillList>.Instance.refList[i].skillType == MySkillType.ACTIVE)
            {
                strSkill += BaseRefDataSingleton<RefSkillList>.Instance.refList[i].skillId + ":" + BaseRefDataSingleton<RefSkillList>.Instance.refList[i].skillExchangeCost + ";";
            }
        }
        strSkill = strSkill.Remove(strSkill.Length - 1);
        jsv.Add("MailRewardString", "2:100");
        jsv.Add("MailSenderName", "gm");
        jsv.Add("MailSenderIcon", "Avatar_1");
        jsv.Add("MailSendToId", "0");
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyMails, MySubOperationCode.AddItem, jsv);
    }

    /// <summary>
    /// 通过邮件Id获取本地邮件信息.
    /// </summary>
    /// <param name="_mailId"></param>
    /// <returns></returns>
    public MailInfo GetMailInfoByMailId(int _mailId)
    {
        // Linear search that skips null slots and returns the first mail with the id, or null when
        // none matches.
        for (int i = 0; i < list.Count; i++)
        {
            MailInfo mailInfo = list[i];
            if (mailInfo != null && mailInfo.id == _mailId)
            {
                return mailInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// 请求邮箱列表返回
    /// </summary>
    /// <param name="_jsonData"></param>
    public void GetMailListResult(JsonValue jsonData, bool isUpdate = false)
    {
        // Without isUpdate the reply replaces the whole list; with isUpdate it is merged into the
        // mails already held.
        if (!isUpdate)
        {
            for (int i = 0; i < list.Count; i++)
                list[i] = null;
            list.Clear();
        }

        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue jsv = jsonData.Get(i);
            //is no null
            if (!jsv.IsNull())
            {
                int id = jsv.Get("Id").GetInt();
                // A mail already held is updated in place and keeps its slot; only unknown ids are
                // built and placed.
                MailInfo info = GetMailInfo(id);

                if (info == null)
                {
                    info = CommomJsonToObj.GetMailInfo(jsv);
                    // Unread mails go to the front and read ones to the back. Because each unread
                    // mail is inserted at index 0, new unread U1 then U2 end up as [U2, U1, ...],
                    // and a list [A(read)] that receives unread B and read C becomes [B, A, C].
                    if (!info.hasRead)
                    {
                        list.Insert(0, info);
                    }
                    else
                    {
                        list.Add(info);
                    }
                }
                else
                {
                    info.ReSetInfo(jsv);
                }
            }
        }
        // The mail window is refreshed once, after the whole reply is applied, even when the reply
        // held no entries.
        BaseWndSingleton<WndMail, WndMailMono>.Instance.RefreshInfo();
    }

    /// <summary>
    /// Unlike GetMailInfoByMailId, this lookup does not skip null slots; the reply handlers below
    /// use it.
    /// </summary>
    private MailInfo GetMailInfo(int _id)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (_id == list[i].id)
            {
                return list[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Sends one UpdateItem request for each mail held, read or not, so each mail gets its own
    /// reply.
    /// </summary>
    public void SendReadAll()
    {
        string[] idList = new string[list.Count];
        //遍历一键读取
        for (int i = 0; i < list.Count; i++)
        {
            SendReadMail(list[i].id);
        }
    }

    //一键删除
    public void SendDeleteAll()
    {
        SendDeleteAllReadMail();
    }

    /// <summary>
    /// 读取
    /// </summary>
    /// <param name="_id"></param>
    public void SendReadMail(int id)
    {
        JsonValue jsv = new JsonValue();
        jsv.Add("Id", id);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyMails, MySubOperationCode.UpdateItem, jsv);
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="_id"></param>
    public void SendDeleteMail(int id)
    {
        // IsALL 0 marks a delete of the single given Id; SendDeleteAllReadMail sends IsALL 1 with
        // no Id under the same sub-code.
        JsonValue jsv = new JsonValue();
        jsv.Add("Id", id);
        jsv.Add("IsALL", 0);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyMails, MySubOperationCode.DeleteItem, jsv);
    }
    //全部删除已读邮件
    public void SendDeleteAllReadMail()
    {
        JsonValue jsv = new JsonValue();
        jsv.Add("IsALL", 1);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyMails, MySubOperationCode.DeleteItem, jsv);
    }
    /// <summary>
    /// 删除返回
    /// </summary>
    /// <param name="_value"></param>
    public void DeleteMailSuccess(JsonValue _value)
    {
        if (!_value.Get(0).IsNull())
        {
            int delID = _value.Get(0).Get("Id").GetInt();
            if (delID == -1)//一键删除 批量删除
            {
                // i steps back after each removal so the mail that slid into slot i is checked
                // too: for [R1, R2, U], both read mails go and [U] stays.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].hasRead)
                    {
                        list.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (delID == list[i].id)
                    {
                        list.RemoveAt(i);
                    }
                }
            }
        }

        // Listeners and the mail window are refreshed even when the reply's first element is null
        // and nothing was removed.
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshMailDetailInfo);
        BaseWndSingleton<WndMail, WndMailMono>.Instance.RefreshInfo();
    }

    /// <summary>
    /// 读取返回
    /// </summary>
    /// <param name="jsonData"></param>
    public void ReadMailSuccess(JsonValue value)
    {
        JsonValue jsonData = value.Get(0);
        if (!jsonData.IsNull())
        {
            int reslut = jsonData.Get("result").GetInt();

            // A result of 1 means success; any other value shows the server's errorMsg as a hint.
            if (reslut == 1)
            {
                // The reward popup and item updates below run even when this mail id is not in the
                // local list.
                int mailId = jsonData.Get("MailId").GetInt();

                MailInfo mailInfo = GetMailInfo(mailId);
                if (mailInfo != null)
                {
                    // Removing and re-adding moves the mail to the end, which keeps read mails
                    // behind unread ones.
                    list.Remove(mailInfo);
                    mailInfo.hasRead = true;
                    list.Add(mailInfo);
                }

                //弹出奖励
                BaseWndSingleton<WndEvent, WndEventMono>.Instance.eventRewardLvlNew.Show();
                //添加我的池子数据
                BaseMgrSingleton<MgrItem>.Instance.GetRewardListForMy(jsonData.Get("RewardList"), true);
                // Besides the call that adds the rewards to the player's own pool, the same
                // RewardList is handed over a second time for display.
                BaseMgrSingleton<MgrItem>.Instance.GetRewardListForShow(jsonData.Get("RewardList"));
            }
            else
            {
                string msg = jsonData.Get("errorMsg").GetString();
                CommonFunction.ShowHint(msg);
            }
        }

        //读取刷新详情界面
        if (BaseWndSingleton<WndMailDetail, WndMailDetailMono>.Instance.isOpen)
        {
            // If the detail window is open, it is refreshed after every reply, whether the read
            // succeeded, failed or came back null.
            BaseWndSingleton<WndMailDetail, WndMailDetailMono>.Instance.OnOpenUpdateDetailInfo();
        }
    }

    /// <summary>
    /// Returns true at the first unread mail found; an empty list gives false.
    /// </summary>
    public bool isHadUnReadMail()
    {
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i];
            if (item.hasRead==false)
            {
                return true;
            }
        }
        return false;
    }
}
