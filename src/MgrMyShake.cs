/*
 * Sends the shake and share requests under the MyShake operation and applies the replies. A list
 * reply becomes SearchUserInfo entries for the wndMF panel of the relation window. A share reply
 * copies the crystal and share counters into MgrLogin's UserInfo and broadcasts refreshes. Init
 * does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using IO.Operations;

/// <summary>
/// 摇一摇管理器
/// </summary>
public class MgrMyShake : BaseMgrSingleton<MgrMyShake>
{
    public void Init()
    {

    }

    /// <summary>
    /// The three requests differ only in sub-code (AddItem, GetList, UpdateItem), and each carries
    /// an empty JsonValue.
    /// </summary>
    public void RequestMyShake()
    {
        JsonValue jsv = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyShake, MySubOperationCode.AddItem, jsv);
    }

    public void RequestGetMyShareInfo()
    {
        JsonValue jsv = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyShake, MySubOperationCode.GetList, jsv);
    }

    public void RequestAddMyShareInfo()
    {
        JsonValue jsv = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyShake, MySubOperationCode.UpdateItem, jsv);
    }

    /// <summary>
    /// 解析 摇一摇列表
    /// </summary>
    public void ResponseJsonData(JsonValue json)
    {
        // An empty reply shows tip 3 in place of a list.
        if (json.GetLength() > 0)
        {
            List<SearchUserInfo> list = new List<SearchUserInfo>();
            for (int i = 0; i < json.GetLength(); i++)
            {
                JsonValue jsv = json.Get(i);
                SearchUserInfo info = new SearchUserInfo(jsv);
                list.Add(info);
            }
            BaseWndSingleton<WndRelation, WndRelationMono>.Instance.mono.wndMF.SetSearchUserInfo(list);
        }
        else
        {
            BaseWndSingleton<WndRelation, WndRelationMono>.Instance.mono.wndMF.SetTipActive(3);
        }
        // Runs after both branches, so the panel resets its shake state even when nobody was
        // found.
        BaseWndSingleton<WndRelation, WndRelationMono>.Instance.mono.wndMF.ResetShake();
    }

    /// <summary>
    /// 解析 获取水晶数量
    /// </summary>
    /// <param name="json"></param>
    public void ResponseShareInfoForMy(JsonValue json)
    {
        // Only the first element is read; an empty reply changes nothing and sends no broadcast.
        if (json.GetLength() > 0)
        {
            BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals = json.Get(0).Get("Crystals").GetInt();
            BaseMgrSingleton<MgrLogin>.Instance.UserInfo.TodayShareValue = json.Get(0).Get("TodayShareValue").GetInt();
            BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ShareValue = json.Get(0).Get("ShareValue").GetInt();
            BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ShareTime = json.Get(0).Get("ShareTime").GetInt();
            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshShareInfo);
            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPlayerInfo);
        }
    }
}
